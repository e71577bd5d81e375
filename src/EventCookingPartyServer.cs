using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cooking-party event on the game server: the player's event total with the reward ladder,
/// and the claim of every reached reward into the present box.
/// </summary>
public class EventCookingPartyServer
{
	/// <summary>
	/// One step of the ladder; the server sends it as a JSON string in these names.
	/// </summary>
	public class RewardData
	{
		public long mNeedPoint;			// 必要ポイント
		public int mContentType;		// Present.eType (0: 報酬なし)
		public int mContentId;
		public int mContentNum;
		public int mGachaCourse;		// 0: ガチャ以外、それ以外はガチャの出目
		public string mTitle;
		public string mDescription;
		public bool mIsCanRecieve;		// まだ受け取っていない
	}

	public class Data
	{
		public List<RewardData> mRewardDataList = new List<RewardData>();	// 必要ポイントの昇順
		public long mTotalPoint;
		public string mTitle;
		public string mDescription;
	}

	private class ReceiveData
	{
		public string result = "FAILED";
		public long total_point;
		public string title;
		public string description;
		public string[] reward_list;
	}

	private static Data mData = null;
	private static UInt32 mWwwGid = 0;
	private static bool mIsMaintaince = false;
	private static string mErrorMessage = null;

	public static bool IsSuccess { get; private set; }

	public static bool IsMaintaince()
	{
		return mIsMaintaince;
	}

	public static string GetErrorMessage()
	{
		return mErrorMessage;
	}

	public static Data GetData()
	{
		return mData;
	}

	public static void RequestGetData(int event_id)
	{
		request("event/cooking_party/get_data", event_id, IsFinishGetDataResServer);
	}

	public static bool IsFinishedGetData()
	{
		return mWwwGid == 0;
	}

	public static void RequestGetRewardPresent(int event_id)
	{
		request("event/cooking_party/get_reward_present", event_id, IsFinishRewardPresentResServer);
	}

	public static bool IsFinishedGetRewardPresent()
	{
		return mWwwGid == 0;
	}

	private static void request(string api, int event_id, ServerResult.OnFinished on_finished)
	{
		IsSuccess = false;
		mIsMaintaince = false;
		mErrorMessage = null;
		string guid = UserServer.GetUserData() == null ? null : UserServer.GetUserData().mGuid;
		CWww.Param[] param = {
			new CWww.Param("uid", guid),
			new CWww.Param("event_id", event_id.ToString()),
		};
		mWwwGid = CWww.Request(Constants.SERVER_NAME + api, param, on_finished);
	}

	/// <summary>
	/// Reads the result fields; true when the reply is a success.
	/// </summary>
	private static bool finish(out string text)
	{
		text = null;
		if (mWwwGid == 0 || !CWww.IsFinished(mWwwGid)) {
			return false;
		}
		text = CWww.GetText(mWwwGid);
		CWww.Kill(mWwwGid);
		mWwwGid = 0;
		if (ServerResult.IsSuccess(text)) {
			return true;
		}
		mIsMaintaince = ServerResult.CheckMaintaince(text);
		mErrorMessage = ServerResult.GetErrorMessage(text);
		return false;
	}

	private static void IsFinishGetDataResServer()
	{
		string text;
		if (finish(out text)) {
			ReceiveData received = MiniJsonWrapper.ToObject<ReceiveData>(text);
			Data data = new Data();
			data.mTotalPoint = received.total_point;
			data.mTitle = received.title;
			data.mDescription = received.description;
			foreach (string reward in received.reward_list ?? new string[0]) {
				data.mRewardDataList.Add(MiniJsonWrapper.ToObject<RewardData>(reward));
			}
			data.mRewardDataList.Sort((a, b) => a.mNeedPoint.CompareTo(b.mNeedPoint));
			mData = data;
			IsSuccess = true;
		}
	}

	private static void IsFinishRewardPresentResServer()
	{
		string text;
		if (finish(out text)) {
			IsSuccess = true;
		}
	}
}
