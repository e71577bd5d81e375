using UnityEngine;

/// <summary>
/// Share popup for a captured image (discovered egg, gacha result, home screenshot): its SNS
/// buttons post through the GDSns below it. A share earns the bonus present only while
/// GDUtillity.IsGetBornusPhotoShareTime holds, so once per bonus period. onClose runs when it closes.
/// </summary>
public class PopupDiscoverShare : PopupController
{
	GDSns mSns;
	EventDelegate mOnClose;

	GDSns sns
	{
		get
		{
			if (mSns == null) {
				mSns = GetComponentInChildren<GDSns>();
			}
			return mSns;
		}
	}

	public void Init(string snsText, string imagePath, EventDelegate onClose, GDSns.ePlace place)
	{
		mOnClose = onClose;
		sns.Init(snsText, snsText, snsText, imagePath, place);
		BackButtonDispatcher.Add(ClosePopup);
	}

	public void OnClickTwitter()
	{
		sns.isBornusShare = GDUtillity.IsGetBornusPhotoShareTime();
		sns.ShareTwitter();
	}

	public void OnClickFacebook()
	{
		sns.isBornusShare = GDUtillity.IsGetBornusPhotoShareTime();
		sns.ShareFacebook();
	}

	public void OnClickLINE()
	{
		sns.isBornusShare = GDUtillity.IsGetBornusPhotoShareTime();
		sns.ShareLINE();
	}

	// 閉じるボタン
	public void OnClickClose()
	{
		if (popupState != ePopupState.IDLE) {
			return;
		}
		BackButtonDispatcher.PopAndExecute();
	}

	private void ClosePopup()
	{
		Close();
		if (mOnClose != null) {
			mOnClose.Execute();
		}
	}
}
