using System;
using UnityEngine;

/// <summary>
/// Sends the pending cooking log (UserLogs) to the game server at the end of a cook. The server
/// adds the logged egg shells to the user, turns every full set into a gold egg and answers with
/// the user record and both counts; the sent log is then deleted. Results are polled through
/// shared static state, so only one request at a time is tracked.
/// </summary>
public class CookingServer
{
	private class ReceiveData
	{
		public string result = "FAILED";
		public string user_data;
		public int server_time;
		public int egg_spall_count;
		public int gold_egg_count;
	}

	/// <summary>
	/// Zero means no request is outstanding.
	/// </summary>
	private static UInt32 mWwwGid = 0;
	private static bool mIsSuccess = false;
	private static bool mIsMaintaince = false;
	private static string mErrorMessage = null;
	private static int mEggSpallCount = 0;
	private static int mGoldEggCount = 0;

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
	/// Egg shells the last request added.
	/// </summary>
	public static int GetEggSpallCount()
	{
		return mEggSpallCount;
	}

	/// <summary>
	/// Gold eggs the last request made from full sets of shells.
	/// </summary>
	public static int GetGoldEggCount()
	{
		return mGoldEggCount;
	}

	public static void Request(string guid, ServerResult.OnFinished _onfinished)
	{
		if (string.IsNullOrEmpty(guid))
			return;

		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;
		mEggSpallCount = 0;
		mGoldEggCount = 0;

		CWww.Param[] param = new CWww.Param[]{
			new CWww.Param("uid", guid),
			new CWww.Param("user_log", UserLogs.GetDataFileString())	// 送っていない調理ログ
		};
		mWwwGid = CWww.Request(Constants.SERVER_NAME + "cooking/send_log", param, OnResponse);
		if (_onfinished != null)
		{
			ServerResult.AddOnFinished(mWwwGid, _onfinished);
		}
	}

	/// <summary>
	/// True once the answer has been handled or when nothing was requested; check IsSuccess then.
	/// </summary>
	public static bool IsFinishRequest()
	{
		return mWwwGid == 0;
	}

	private static void OnResponse()
	{
		if (mWwwGid == 0 || !CWww.IsFinished(mWwwGid))
			return;

		string resultText = CWww.GetText(mWwwGid);

		if (ServerResult.IsSuccess(resultText)) {
			ReceiveData resultData = MiniJsonWrapper.ToObject<ReceiveData>(resultText);
			UserServer.SetUserData(resultData.user_data, resultData.server_time);
			mEggSpallCount = resultData.egg_spall_count;
			mGoldEggCount = resultData.gold_egg_count;
			// The server holds the log now.
			UserLogs.DeleteUserLogtFile();
			mIsSuccess = true;
		} else {
			if (ServerResult.CheckMaintaince(resultText)) {
				mIsMaintaince = true;
			}
			mErrorMessage = ServerResult.GetErrorMessage(resultText);
		}

		ServerResult.ExecutionOnFinish(mWwwGid);
		ServerResult.RemoveOnFinished(mWwwGid);
		CWww.Kill(mWwwGid);
		mWwwGid = 0;
	}
}
