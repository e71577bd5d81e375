/*
 * Holds handlers that play the egg-placing sound and destroy this object.
 */
using UnityEngine;

public class FadeWhite : GMonoBehaviour
{
	void PlayPutEggSE()
	{
		globalObject.soundManager.PlaySE("put_egg", false, false);
	}
	
	void Delete()
	{
		GameObject.Destroy(gameObject);
	}
	
}
