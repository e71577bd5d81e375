/*
 * A button with a serialized rest time and an empty click handler.
 */
using UnityEngine;


#pragma warning disable 219		// no used

public class DebugShortCut : GMonoBehaviour 
{
	[SerializeField] double				restTime;

	void OnClick()
	{
	}

}
