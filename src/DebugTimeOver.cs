/*
 * A click sets the shared static offset to one hour in seconds; destroying the button resets it to
 * 0.
 */
using UnityEngine;

public class DebugTimeOver : GMonoBehaviour
{
	private const int HOUR_SECOND = 3600;
	
	[SerializeField] public static int DebugAddMinitTime;
	
	void OnClick()
	{
		DebugAddMinitTime = HOUR_SECOND;
		Debug.Log("DebugAddMinitTime"+DebugAddMinitTime);
	}
	
	void OnDestroy()
	{
		DebugAddMinitTime = 0;
	}
}
