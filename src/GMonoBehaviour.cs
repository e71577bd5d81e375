/*
 * Gives subclasses the GlobalObject component of the scene object named Global, found on first use
 * and then cached.
 */
using UnityEngine;

public class GMonoBehaviour : MonoBehaviour
{
	private GlobalObject mGlobalObject;
	protected GlobalObject globalObject
	{
		get
		{
			if(mGlobalObject == null)
			{
				GameObject obj = GameObject.Find("Global");
				// Nothing is cached on this path, so each later read searches the scene again.
				if(!obj)
					return null;
				mGlobalObject = obj.GetComponent<GlobalObject>();
			}
			return mGlobalObject;
		}
	}
}
