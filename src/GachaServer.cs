using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gets the gacha courses and a course's prize list, and draws on the game server. One request is
/// tracked at a time; its callback runs when the answer has been read.
/// </summary>
public class GachaServer
{
	private class ReceiveInfoData
	{
		public string result = "FAILED";
		public string gacha_info;
	}

	private class ReceiveItemsData
	{
		public string result = "FAILED";
		public string[] course_items;
	}

	private class ReceiveExecuteData
	{
		public string result = "FAILED";
		public string gacha_info;
		public string gacha_result;
		public string user_data;
		public int server_time;
	}

	private static GachaTypes.GachaInfo mGachaInfo = null;
	private static List<GachaTypes.CourseItemData> mCourseItems = new List<GachaTypes.CourseItemData>();
	private static GachaTypes.GachaResultData mResult = null;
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

	/// <summary>
	/// The courses open now with the player's remaining free and GP counts (last info or draw answer).
	/// </summary>
	public static GachaTypes.GachaInfo GetGachaInfo()
	{
		return mGachaInfo;
	}

	public static List<GachaTypes.CourseItemData> GetCourseItems()
	{
		return mCourseItems;
	}

	/// <summary>
	/// The last draw's result; the player's gold on the server is already charged.
	/// </summary>
	public static GachaTypes.GachaResultData GetResult()
	{
		return mResult;
	}

	public static void RequestGachaInfo(string guid, ServerResult.OnFinished _onfinished)
	{
		request("gacha/get_info", new CWww.Param[] { new CWww.Param("uid", guid) }, IsFinishGachaInfoResServer, _onfinished);
	}

	public static void RequestCourseItems(string guid, int course_id, ServerResult.OnFinished _onfinished)
	{
		request("gacha/get_course_items", new CWww.Param[] {
			new CWww.Param("uid", guid),
			new CWww.Param("course_id", course_id.ToString())
		}, IsFinishCourseItemsResServer, _onfinished);
	}

	/// <summary>
	/// Draws once on a course. price_value is what the player pays (GP is paid on the device, gold on
	/// the server).
	/// </summary>
	public static void RequestExecute(string guid, int course_id, GachaTypes.eGachaPriceType price_type, int price_value, ServerResult.OnFinished _onfinished)
	{
		request("gacha/execute", new CWww.Param[] {
			new CWww.Param("uid", guid),
			new CWww.Param("course_id", course_id.ToString()),
			new CWww.Param("price_type", ((int)price_type).ToString()),
			new CWww.Param("price_value", price_value.ToString())
		}, IsFinishExecuteResServer, _onfinished);
	}

	private static void request(string api, CWww.Param[] param, ServerResult.OnFinished onAnswer, ServerResult.OnFinished _onfinished)
	{
		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;
		mWwwGid = CWww.Request(Constants.SERVER_NAME + api, param, onAnswer);
		if (_onfinished != null) {
			ServerResult.AddOnFinished(mWwwGid, _onfinished);
		}
	}

	private static void IsFinishGachaInfoResServer()
	{
		string text;
		if (!readAnswer(out text)) {
			return;
		}
		if (mIsSuccess) {
			mGachaInfo = MiniJsonWrapper.ToObject<GachaTypes.GachaInfo>(MiniJsonWrapper.ToObject<ReceiveInfoData>(text).gacha_info);
		}
		finish();
	}

	private static void IsFinishCourseItemsResServer()
	{
		string text;
		if (!readAnswer(out text)) {
			return;
		}
		if (mIsSuccess) {
			mCourseItems = new List<GachaTypes.CourseItemData>();
			foreach (string item in MiniJsonWrapper.ToObject<ReceiveItemsData>(text).course_items ?? new string[0]) {
				mCourseItems.Add(MiniJsonWrapper.ToObject<GachaTypes.CourseItemData>(item));
			}
		}
		finish();
	}

	private static void IsFinishExecuteResServer()
	{
		string text;
		if (!readAnswer(out text)) {
			return;
		}
		if (mIsSuccess) {
			ReceiveExecuteData data = MiniJsonWrapper.ToObject<ReceiveExecuteData>(text);
			mGachaInfo = MiniJsonWrapper.ToObject<GachaTypes.GachaInfo>(data.gacha_info);
			mResult = MiniJsonWrapper.ToObject<GachaTypes.GachaResultData>(data.gacha_result);
			UserServer.SetUserData(data.user_data, data.server_time);
		}
		finish();
	}

	/// <summary>
	/// False while the request is still running; otherwise the answer text, with the result flags set.
	/// </summary>
	private static bool readAnswer(out string text)
	{
		text = null;
		if (mWwwGid == 0 || !CWww.IsFinished(mWwwGid)) {
			return false;
		}
		text = CWww.GetText(mWwwGid);
		if (ServerResult.IsSuccess(text)) {
			mIsSuccess = true;
		} else {
			mIsMaintaince = ServerResult.CheckMaintaince(text);
			mErrorMessage = ServerResult.GetErrorMessage(text);
		}
		return true;
	}

	private static void finish()
	{
		UInt32 gid = mWwwGid;
		mWwwGid = 0;
		ServerResult.ExecutionOnFinish(gid);
		ServerResult.RemoveOnFinished(gid);
		CWww.Kill(gid);
	}
}
