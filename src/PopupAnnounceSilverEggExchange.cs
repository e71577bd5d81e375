using UnityEngine;

/// <summary>
/// Announces that the egg shells reached their maximum. Exchange trades them on the server for a
/// gold egg (AchievementServer.ReqSilverEggExchangeServer) and shows the new gold count; closing
/// shows the next announcement.
/// </summary>
public class PopupAnnounceSilverEggExchange : PopupController
{
	private enum eState
	{
		IDLE,
		REQUEST,
	}
	private eState state = eState.IDLE;

	private UserAnnounce.eAnnouncePlace mPlace;

	private UILabel GetLabel(string path)
	{
		return transform.FindChild(path).GetComponent<UILabel>();
	}

	public void Init(AnnounceData data, UserAnnounce.eAnnouncePlace place)
	{
		mPlace = place;

		s_announce_text.Record text = StaticDataLoader.GetAnnounceText(StaticDataLoader.GetAnnounceTextIdByCategoryId((int)data.category));
		if (text != null) {
			GetLabel("TransformObject/LabelTitle").text = text.title;
			GetLabel("TransformObject/LabelSubTitle").text = text.sub_title;
			GetLabel("TransformObject/Explain/LabelExplain").text = text.text;
		}

		BackButtonDispatcher.Add(new BackButtonDispatcher.BackDelegate(Close), false);
	}

	/// <summary>
	/// The exchange button.
	/// </summary>
	public void OnClickExchange()
	{
		if (state != eState.IDLE) {
			return;
		}
		state = eState.REQUEST;
		ConnectionPanel.PlayRequest();
		AchievementServer.ReqSilverEggExchangeServer(globalObject.user.guid, OnExchangeFinished);
	}

	private void OnExchangeFinished()
	{
		ConnectionPanel.PlayFinish();
		state = eState.IDLE;
		if (AchievementServer.IsSuccess()) {
			globalObject.user.SetServerUserData();
		} else {
			AchievementManager.OpenFailedPopup();
		}
		BackButtonDispatcher.PopAndExecute();
	}

	public void OnClickClose()
	{
		if (state != eState.IDLE) {
			return;
		}
		BackButtonDispatcher.PopAndExecute();
	}

	public override void Close()
	{
		base.Close();
		globalObject.userAnnounce.CheckPopupAnnounce(mPlace);
	}
}
