using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fetches the player's unreceived presents and which of them are login bonuses, and receives one
/// present: a listed one (by its mId), the next login bonus, or the share bonus.
/// </summary>
public class PresentServer
{
	public enum eReqestType
	{
		PRESENT,		// 一覧のプレゼント(mIdで指定)
		SNS_PRESENT,	// シェアのボーナス
		LOGIN_PRESENT,	// ログインボーナス
	}

	public class Data
	{
		public int mId;				// 受け取り用のID
		public int mPresent_id;
		public string mTitle;
		public string mDelete_date;	// 受け取り期限(表示用)
		public bool mStatus;		// 受け取り済み
		public int mContent_type;	// Present.eType
		public int mContent_id;
		public int mContent_num;
		public string mDesc;
	}

	private class ReceiveData
	{
		public string result = "FAILED";
		public string[] present_list;
		public int[] login_present_ids;
	}

	private class ReceivePresentData
	{
		public string result = "FAILED";
		public string present_data;
		public string user_data;
		public int server_time;
	}

	private static List<Data> mPresentList = null;
	private static List<int> mLoginPresentIds = new List<int>();
	private static Data mPresentData = null;
	private static UInt32 mWwwGid = 0;
	private static UInt32 mReceiveGid = 0;
	private static bool mIsSuccess = false;
	private static bool mIsMaintaince = false;
	private static string mErrorMessage = null;

	public static bool IsSuccess()
	{
		return mIsSuccess;
	}

	public static bool IsMaintaince()
	{
		return mIsMaintaince;
	}

	public static string GetErrorMessage()
	{
		return mErrorMessage;
	}

	public static List<Data> GetPresentList()
	{
		return mPresentList;
	}

	public static List<int> GetLoginPresentIds()
	{
		return mLoginPresentIds;
	}

	/// <summary>
	/// The present of the last successful receive (Request, or a code through SerialCodeServer), an
	/// empty one while a Request runs or after it failed, null before one.
	/// </summary>
	public static Data GetPresentData()
	{
		return mPresentData;
	}

	public static void SetPresentData(Data present)
	{
		mPresentData = present;
	}

	public static void PresentDataRequest(string guid, ServerResult.OnFinished _onfinished)
	{
		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;
		mWwwGid = CWww.Request(Constants.SERVER_NAME + "present/get_list", new CWww.Param[] { new CWww.Param("uid", guid) }, IsFinishPresentDataResServer);
		if (_onfinished != null) {
			ServerResult.AddOnFinished(mWwwGid, _onfinished);
		}
	}

	private static void IsFinishPresentDataResServer()
	{
		if (mWwwGid == 0 || !CWww.IsFinished(mWwwGid)) {
			return;
		}
		string text = CWww.GetText(mWwwGid);
		if (ServerResult.IsSuccess(text)) {
			ReceiveData data = MiniJsonWrapper.ToObject<ReceiveData>(text);
			mPresentList = new List<Data>();
			foreach (string present in data.present_list ?? new string[0]) {
				mPresentList.Add(MiniJsonWrapper.ToObject<Data>(present));
			}
			mLoginPresentIds = new List<int>(data.login_present_ids ?? new int[0]);
			mIsSuccess = true;
		} else {
			mIsMaintaince = ServerResult.CheckMaintaince(text);
			mErrorMessage = ServerResult.GetErrorMessage(text);
		}
		ServerResult.ExecutionOnFinish(mWwwGid);
		ServerResult.RemoveOnFinished(mWwwGid);
		CWww.Kill(mWwwGid);
		mWwwGid = 0;
	}

	/// <summary>
	/// Receives one present: id is the list row's mId for PRESENT, 0 for the login and share bonuses.
	/// </summary>
	public static void Request(string guid, int id, eReqestType type, ServerResult.OnFinished _onfinished)
	{
		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;
		mPresentData = new Data();
		CWww.Param[] param = new CWww.Param[] {
			new CWww.Param("uid", guid),
			new CWww.Param("id", id.ToString()),
			new CWww.Param("type", type.ToString()),
		};
		mReceiveGid = CWww.Request(Constants.SERVER_NAME + "present/receive", param, IsFinishReceiveResServer);
		if (_onfinished != null) {
			ServerResult.AddOnFinished(mReceiveGid, _onfinished);
		}
	}

	private static void IsFinishReceiveResServer()
	{
		if (mReceiveGid == 0 || !CWww.IsFinished(mReceiveGid)) {
			return;
		}
		string text = CWww.GetText(mReceiveGid);
		if (ServerResult.IsSuccess(text)) {
			ReceivePresentData data = MiniJsonWrapper.ToObject<ReceivePresentData>(text);
			mPresentData = MiniJsonWrapper.ToObject<Data>(data.present_data);
			// The server's gold and silver counts come with the answer.
			UserServer.SetUserData(data.user_data, data.server_time);
			// A received present leaves the list of unreceived ones.
			if (mPresentList != null) {
				mPresentList.RemoveAll(p => p.mId == mPresentData.mId);
			}
			mIsSuccess = true;
		} else {
			mIsMaintaince = ServerResult.CheckMaintaince(text);
			mErrorMessage = ServerResult.GetErrorMessage(text);
		}
		ServerResult.ExecutionOnFinish(mReceiveGid);
		ServerResult.RemoveOnFinished(mReceiveGid);
		CWww.Kill(mReceiveGid);
		mReceiveGid = 0;
	}
}
