using UnityEngine;

/// <summary>
/// The house ad shown at home start (HomeStateInitialize): the image of AdServer.GetPureAdData(),
/// an atlas from its asset bundle, opens the ad's link when tapped. Each showing counts towards the
/// user's limit (AdServer.AddPureAdReqCount). When it is gone the home goes on with its start-up
/// popups (HomeStateInitialize.IsFinshPureAdPopup).
/// </summary>
public class PopupPureAdvertisement : PopupController
{
	HomeStateInitialize mOwner;
	AdServer.PureAdData mData;

	public void Init(HomeStateInitialize owner)
	{
		mOwner = owner;
		mData = AdServer.GetPureAdData();
		AdServer.AddPureAdReqCount();

		UISprite sprite = transform.FindChild("TransformObject/Sprite").GetComponent<UISprite>();
		sprite.atlas = ABLoader.Load<UIAtlas>(mData.mAbName, mData.mAbAtlasName);
		sprite.spriteName = mData.mAbAtlasName;
		sprite.width = mData.mSizeWidth;
		sprite.height = mData.mSizeHeight;

		BackButtonDispatcher.Add(new BackButtonDispatcher.BackDelegate(Close), false);
	}

	public void OnClickAdvertisement()
	{
		Application.OpenURL(mData.mUrl);
	}

	public void OnClickClose()
	{
		BackButtonDispatcher.PopAndExecute();
	}

	public override void DestroySelf()
	{
		base.DestroySelf();
		mOwner.IsFinshPureAdPopup();
	}
}
