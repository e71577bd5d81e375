/*
 * Enables this object's collider to catch clicks and forwards them to the egg table's Tap. Update
 * turns the collider off again once no mouse button or touch has been held for longer than the
 * delay set by Override.
 */
using UnityEngine;

public class HomeColliderOverride : GMonoBehaviour {


	HomeStateManagement mHomeStateManager;
	[SerializeField]
	GameEggTable gudetama;

	float mDelayTime;
	float mUntouchTime;

	HomeStateManagement homeStateManager{
		get{
			if(mHomeStateManager == null)
			{
				GameObject obj = GameObject.Find("HomeStateManagement");
				if(!obj)
				{
					return null;
				}
				mHomeStateManager = obj.GetComponent<HomeStateManagement>();
			}
			return mHomeStateManager;
		}
	}

	public bool IsOverriding()
	{
		return collider.enabled;
	}

	void OnClick(){
		if(globalObject.currentSceneName == "Home"){
			// In the Home scene, taps pass only while the home state is IDLE_RIGHT; if the state
			// manager cannot be found, taps pass anyway.
			if(homeStateManager != null && homeStateManager.GetCurrentState() != eHOME_STATE.IDLE_RIGHT)
			{
				return;
			}
		}
		gudetama.Tap ();
	}

	public void Override(float delayTime)
	{
		mUntouchTime = 0;
		mDelayTime = delayTime;
		collider.enabled = true;
	}

	void Update()
	{
		if(collider.enabled)
		{
			if(!Input.GetMouseButton(0) && Input.touchCount == 0)
			{
				// With Override(0.5f), the collider turns off after just over half a second
				// without input, and any press restarts the count.
				mUntouchTime += Time.deltaTime;
				if(mUntouchTime > mDelayTime)
				{
					collider.enabled = false;
				}
			}
			else
			{
				mUntouchTime = 0;
			}
		}
	}

	public void Reset()
	{
		collider.enabled = false;
	}

}
