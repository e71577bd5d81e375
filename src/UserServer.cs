using System;
using UnityEngine;

/// <summary>
/// Creates and fetches the player's record on the game server and keeps the last one received,
/// together with the offset between the server clock and the device clock.
/// </summary>
public class UserServer
{
	/// <summary>
	/// The user record; the server sends it as a JSON string ("user_data") keyed by these names.
	/// </summary>
	public class Data
	{
		public string mGuid;
		public string mUserCode;
		public int mEggSpallCount;			// 卵排出用紙の枚数
		public int mEggSpallMax;
		public int mPresentJewel;			// 無償ゴールドGP
		public int mPurchaseJewel;			// 有償ゴールドGP
		public bool mEnableSmartBeat;
		public bool mIsEnableVungle;
		public bool mIsEnableMaio;
		public bool mIsEnableAdColony;
		public bool mIsEnableSerial;
		public bool mIsCollaboEnable;
		public int mMovieLogState;
		public int mPureAdCountMax;
		public int mPureAdWeight;
		public int mNisetamaCoolTime;
		public int mNisetamaMovieCountMax;
		public int mRouletteCoolTime;
		public int mRouletteRetryRate;
	}

	private class ReceiveData
	{
		public string result = "FAILED";
		public string user_data;
		public int server_time;
		public int game_version;
	}

	private static Data mUserData = null;
	private static TimeSpan mServerTimeOffset = TimeSpan.Zero;
	private static int mGameVersion = 0;

	private static UInt32 mWwwGid = 0;
	private static bool mIsSuccess = false;
	private static bool mIsMaintaince = false;
	private static string mErrorMessage = null;

	public static Data GetUserData()
	{
		return mUserData;
	}

	public static int GetGameVersion()
	{
		return mGameVersion;
	}

	/// <summary>
	/// The device clock corrected by the offset to the server clock of the last answer.
	/// </summary>
	public static DateTime GetNowDataTime()
	{
		return DateTime.Now + mServerTimeOffset;
	}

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
	/// True when no request is pending; a request's callback has already run by then.
	/// </summary>
	public static bool IsFinishRequest()
	{
		return mWwwGid == 0;
	}

	public static void SetUserData(string user_data)
	{
		Data data = MiniJsonWrapper.ToObject<Data>(user_data);
		if (data != null) {
			mUserData = data;
		}
	}

	/// <summary>
	/// server_time is the server's unix time in seconds.
	/// </summary>
	public static void SetUserData(string user_data, int server_time)
	{
		SetUserData(user_data);
		mServerTimeOffset = DateTimeOffset.FromUnixTimeSeconds(server_time).LocalDateTime - DateTime.Now;
	}

	public static void ReqServerCreateUser(ServerResult.OnFinished _onfinished)
	{
		// The last user's record is dropped, so a failed answer leaves none for the callbacks to apply.
		mUserData = null;
		request("user/create", new CWww.Param[0], _onfinished);
	}

	public static void ReqServerGetUser(string guid, ServerResult.OnFinished _onfinished)
	{
		request("user/get", new CWww.Param[] { new CWww.Param("uid", guid) }, _onfinished);
	}

	private static void request(string api, CWww.Param[] param, ServerResult.OnFinished _onfinished)
	{
		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;

		mWwwGid = CWww.Request(Constants.SERVER_NAME + api, param, IsFinishResServer);
		if (_onfinished != null) {
			ServerResult.AddOnFinished(mWwwGid, _onfinished);
		}
	}

	/// <summary>
	/// CWww's completion handler: takes the record, runs the callbacks, then frees the request.
	/// </summary>
	private static void IsFinishResServer()
	{
		if (mWwwGid == 0 || !CWww.IsFinished(mWwwGid)) {
			return;
		}

		string resultText = CWww.GetText(mWwwGid);
		if (ServerResult.IsSuccess(resultText)) {
			ReceiveData resultData = MiniJsonWrapper.ToObject<ReceiveData>(resultText);
			SetUserData(resultData.user_data, resultData.server_time);
			mGameVersion = resultData.game_version;
			mIsSuccess = true;
		} else {
			if (ServerResult.CheckMaintaince(resultText)) {
				mIsMaintaince = true;
			}
			mErrorMessage = ServerResult.GetErrorMessage(resultText);
		}

		UInt32 gid = mWwwGid;
		ServerResult.ExecutionOnFinish(gid);
		ServerResult.RemoveOnFinished(gid);
		CWww.Kill(gid);
		if (mWwwGid == gid) {
			mWwwGid = 0;
		}
	}
}
