using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fetches the player's unreceived presents and which of them are login bonuses.
/// </summary>
public class PresentServer
{
	public class Data
	{
		public int mId;				// 受け取り用のID
		public int mPresent_id;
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

	private static List<Data> mPresentList = null;
	private static List<int> mLoginPresentIds = new List<int>();
	private static UInt32 mWwwGid = 0;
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
}
