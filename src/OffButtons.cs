/*
 * A plain class, not a component, that finds and caches button sprites under the egg and adult
 * command groups of the object tagged CommandUI. Each path is resolved on first access, and all
 * getters share the one cached CommandUI lookup.
 */
using UnityEngine;

public class OffButtons
{
   private GameObject mCommandUI = null;
   /// <summary>
   /// The tag search repeats on every access for as long as it returns null.
   /// </summary>
   private GameObject commandUI
   {
   	get{
		if(mCommandUI == null)
			mCommandUI = GameObject.FindGameObjectWithTag("CommandUI");
		return mCommandUI;  	
   	}
   }

	private UISprite mEggPhotoButton = null;
	public UISprite eggPhotoButton
	{
		get{
			if(mEggPhotoButton == null)
				mEggPhotoButton = commandUI.transform.FindChild("CommandEgg/ButtonPhotoChangeAR").GetComponent<UISprite>();
			return mEggPhotoButton;
		}
	}
	
	private UISprite mAdultPhotoButton = null;
	public UISprite adultPhotoButton
	{
		get{
			if(mAdultPhotoButton == null)
				mAdultPhotoButton = commandUI.transform.FindChild("CommandAdult/ButtonPhotoChangeAR").GetComponent<UISprite>();
			return mAdultPhotoButton;
		}
	}
	
	private UISprite mEatButton = null;
	public UISprite eatButton
	{
		get{
			if(mEatButton == null)
				mEatButton = commandUI.transform.FindChild("CommandAdult/ButtonEat").GetComponent<UISprite>();
			return mEatButton;
		}
	}
	
	private UISprite mProcessingButton = null;
	public UISprite processingButton
	{
		get{
			if(mProcessingButton == null)
				mProcessingButton = commandUI.transform.FindChild("CommandEgg/ButtonProcessing").GetComponent<UISprite>();
			return mProcessingButton;
		}
	}
   
}
