/*
 * Passes presses on this object to its GachaAction and turns the collider off after the first
 * release, so the machine can only be pushed once.
 */
using UnityEngine;

public class GachaActionCollider : MonoBehaviour
{
	private GachaAction mParent;
	public void Init(GachaAction parent)
	{
		mParent = parent;
		GetComponent<Collider>().enabled = true;
	}

	void OnPress(bool isPress)
	{
		mParent.OnPress(isPress);
		if(isPress == false)
		{
			GetComponent<Collider>().enabled = false;
		}
	}
}
