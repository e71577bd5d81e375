using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievement list: one row per achievement of s_achievement that is open (no prerequisite,
/// or the prerequisite cleared), with its explanation, progress and cleared state. A cleared
/// achievement whose reward is still to be claimed shows a receive button; the claim goes through
/// AchievementServer and drops the pending clear announcement.
/// </summary>
public class AchievementManager : GMonoBehaviour
{
	private const string PATH_ITEM_PREFAB = "Scenes/Achievement/AchievementItem";
	private const string NAME_ITEM = "Achievement";

	private enum eState
	{
		STANDBY,
		REQUEST,
	}
	private eState state = eState.STANDBY;

	// 受け取り中の実績ID.
	private int mRequestAchievementId;

	private UIGrid mGrid;
	private UIGrid grid
	{
		get {
			if (mGrid == null) {
				mGrid = transform.FindChild("Grid").GetComponent<UIGrid>();
			}
			return mGrid;
		}
	}

	public void Init()
	{
		for (int i = 0; i < grid.transform.childCount; i++) {
			Destroy(grid.transform.GetChild(i).gameObject);
		}

		Object prefab = Resources.Load(PATH_ITEM_PREFAB);
		foreach (s_achievement.Record record in StaticDataLoader.GetAchievementDatas())
		{
			if (record.open_id > 0 && !globalObject.userAchievement.CheckClear(record.open_id)) {
				continue;
			}
			GameObject item = Instantiate(prefab) as GameObject;
			item.transform.parent = grid.transform;
			item.transform.localScale = Vector3.one;
			// Named by id so that the grid keeps the table order and a tap finds its record.
			item.name = NAME_ITEM + record.achievement_id.ToString("D4");
			SetItem(item.transform, record);
		}
		grid.Reposition();
		state = eState.STANDBY;
	}

	/// <summary>
	/// Progress as "count/needed", capped at needed; category achievements count every make.
	/// </summary>
	public static int GetProgress(s_achievement.Record record, UserAchievement.Achievement userAchievement)
	{
		if (userAchievement == null) {
			return 0;
		}
		int count = record.type == (int)Constants.eAchievementType.MAKE_EGG_CATEGORY_COUNT ? userAchievement.total_count : userAchievement.count;
		return Mathf.Min(count, record.count);
	}

	/// <summary>
	/// Only GP, item and gold egg rewards are claimed from the server; the others are given on
	/// clearing.
	/// </summary>
	public static bool IsServerReward(s_achievement.Record record)
	{
		switch ((Constants.eAchievementRewardType)record.reward_type) {
		case Constants.eAchievementRewardType.GET_GP:
		case Constants.eAchievementRewardType.GET_ITEM:
		case Constants.eAchievementRewardType.GET_GOLD_EGG:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// After a failed achievement request: the maintenance notice, or the failed-connection notice
	/// with the server's message.
	/// </summary>
	public static void OpenFailedPopup()
	{
		if (AchievementServer.IsMaintaince()) {
			GameObject go = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByChildAndGetInstance();
			go.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince(AchievementServer.GetErrorMessage());
		} else {
			GameObject go = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();
			go.GetComponent<PopupFailedConnectGameNotice>().Init(AchievementServer.GetErrorMessage(), false);
		}
	}

	private void SetItem(Transform item, s_achievement.Record record)
	{
		UserAchievement.Achievement userAchievement = globalObject.userAchievement.GetUserAchievement(record.achievement_id);
		bool isClear = userAchievement != null && userAchievement.is_clear;

		item.FindChild("LabelExplain").GetComponent<UILabel>().text = StaticDataLoader.GetAchievementExplainById(record.explain_id);
		item.FindChild("LabelCount").GetComponent<UILabel>().text = GetProgress(record, userAchievement) + "/" + record.count;
		item.FindChild("Clear").gameObject.SetActive(isClear);

		GameObject button = item.FindChild("ButtonReceive").gameObject;
		button.SetActive(isClear && IsServerReward(record) && globalObject.userAnnounce.IsReserveAchievementClear(record.achievement_id));
		UIEventListener.Get(button).onClick = OnClickReceive;
	}

	/// <summary>
	/// The receive button of a row: claims that achievement's reward.
	/// </summary>
	private void OnClickReceive(GameObject button)
	{
		if (state != eState.STANDBY) {
			return;
		}
		int achievement_id = int.Parse(button.transform.parent.name.Substring(NAME_ITEM.Length));
		s_achievement.Record record = StaticDataLoader.GetAchievementDataById(achievement_id);
		s_achievement_reward_datas.Record reward = StaticDataLoader.GetAchieveRewardDataByAchieveId(achievement_id);
		if (record == null || reward == null) {
			return;
		}

		mRequestAchievementId = achievement_id;
		state = eState.REQUEST;
		ConnectionPanel.PlayRequest();
		AchievementServer.ReqServer(globalObject.user.guid, achievement_id, record.reward_type, reward.reward_id);
	}

	void Update()
	{
		if (state != eState.REQUEST || !AchievementServer.IsFinishResServer()) {
			return;
		}
		ConnectionPanel.PlayFinish();
		state = eState.STANDBY;

		if (AchievementServer.IsSuccess()) {
			globalObject.user.SetServerUserData();
			globalObject.userAnnounce.DeleteAnnounce(Constants.eAnnounceCategory.CLEAR_ACHIEVEMENT, mRequestAchievementId);
			grid.transform.FindChild(NAME_ITEM + mRequestAchievementId.ToString("D4") + "/ButtonReceive").gameObject.SetActive(false);
		} else {
			AchievementManager.OpenFailedPopup();
		}
	}
}
