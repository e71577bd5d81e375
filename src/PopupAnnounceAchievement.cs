using UnityEngine;

/// <summary>
/// Announces a cleared achievement whose reward is claimed from the server (GP, item, gold egg).
/// OK claims the reward through AchievementServer; when the claim fails the announcement is queued
/// again so that the reward can still be claimed later. Closing shows the next announcement.
/// </summary>
public class PopupAnnounceAchievement : PopupController
{
	private enum eState
	{
		IDLE,
		REQUEST,
	}
	private eState state = eState.IDLE;

	private AnnounceData mAnnounceData;
	private UserAnnounce.eAnnouncePlace mPlace;

	private UILabel GetLabel(string path)
	{
		return transform.FindChild(path).GetComponent<UILabel>();
	}

	public void Init(AnnounceData data, UserAnnounce.eAnnouncePlace place)
	{
		mAnnounceData = data;
		mPlace = place;

		s_announce_text.Record text = StaticDataLoader.GetAnnounceText(StaticDataLoader.GetAnnounceTextIdByCategoryId((int)data.category));
		if (text != null) {
			GetLabel("TransformObject/LabelTitle").text = text.title;
			GetLabel("TransformObject/LabelSubTitle").text = text.sub_title;
		}
		s_achievement.Record record = StaticDataLoader.GetAchievementDataById(data.id);
		GetLabel("TransformObject/Explain/LabelExplain").text = StaticDataLoader.GetAchievementExplainById(record.explain_id);

		BackButtonDispatcher.Add(new BackButtonDispatcher.BackDelegate(Claim), false);
	}

	/// <summary>
	/// OK: pops the back entry, which claims the reward.
	/// </summary>
	public void OnClickOK()
	{
		if (state != eState.IDLE || popupState != ePopupState.IDLE) {
			return;
		}
		BackButtonDispatcher.PopAndExecute();
	}

	/// <summary>
	/// The back entry (OK and Back): claims the reward, then closes.
	/// </summary>
	private void Claim()
	{
		s_achievement.Record record = StaticDataLoader.GetAchievementDataById(mAnnounceData.id);
		s_achievement_reward_datas.Record reward = StaticDataLoader.GetAchieveRewardDataByAchieveId(mAnnounceData.id);
		if (reward == null) {
			Close();
			return;
		}
		state = eState.REQUEST;
		ConnectionPanel.PlayRequest();
		AchievementServer.ReqServer(globalObject.user.guid, mAnnounceData.id, record.reward_type, reward.reward_id);
	}

	protected override void Run()
	{
		if (state != eState.REQUEST || !AchievementServer.IsFinishResServer()) {
			return;
		}
		ConnectionPanel.PlayFinish();
		state = eState.IDLE;
		if (AchievementServer.IsSuccess()) {
			globalObject.user.SetServerUserData();
			Close();
		} else {
			// Closed without showing the next announcement: this one, queued again, waits for a later check.
			base.Close();
			globalObject.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.CLEAR_ACHIEVEMENT, mAnnounceData.id);
			AchievementManager.OpenFailedPopup();
		}
	}

	public override void Close()
	{
		base.Close();
		globalObject.userAnnounce.CheckPopupAnnounce(mPlace);
	}
}
