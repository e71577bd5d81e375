/*
 * Sends achievement-reward claims and silver-egg exchange requests to the server, and keeps each
 * outcome in static state. Only one request handle, mWwwGid, is kept at a time. ReqServer starts a
 * claim, and the caller polls IsFinishResServer until it returns true, then reads IsSuccess,
 * IsMaintaince and GetErrorMessage. ReqSilverEggExchangeServer passes IsSilverEggExchange to
 * CWww.Request, and that method runs any finish handler registered for the request. On success,
 * both paths pass user_data and server_time to UserServer.SetUserData.
 */
using System;
using UnityEngine;

public class AchievementServer : MonoBehaviour
{
	// *** サーバ通信用
	private class ReceiveData
	{
		public string result = "FAILED";
		public string user_data;
		public int server_time;
	}

	private class ReceiveExchangeData
	{
		public string result = "FAILED";
		public string user_data;
		public int gold_egg_count;
		public int server_time;
	}

	/// <summary>
	/// Zero means no request is outstanding. Both request kinds share this one handle, so starting
	/// one replaces the stored handle of the other.
	/// </summary>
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

	public static void ReqServer(string guid, int achievement_id, int reward_type, int reward_data)
	{
		// An empty guid returns before the flags are reset, so the previous outcome stays
		// readable.
		if (string.IsNullOrEmpty (guid))
			return;

		// The flags are cleared before the request so that a later poll reports only this
		// request's result.
		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;

		CWww.Param[] param = new CWww.Param[]{
			new CWww.Param("uid", guid),
			new CWww.Param("achievement_id", achievement_id.ToString()), 	// 実績ID
			new CWww.Param("reward_type", reward_type.ToString()),			// 報酬種別
			new CWww.Param("reward_data", reward_data.ToString())			// 報酬の詳細データ
		};
		mWwwGid = CWww.Request (Constants.SERVER_NAME + "achievement/clear_achievement", param);
	}
	
	public static bool IsFinishResServer()
	{
		// With no request pending this reports finished at once, leaving the flags as they were.
		if (mWwwGid == 0) {
			return true;
		}

		if (!CWww.IsFinished (mWwwGid)) {	// まだ通信中
			return false;
		}
		
		string resultText = CWww.GetText (mWwwGid);	// 通信結果を文字列で取得
		
		// 通信結果が成功かどうか取得
		if (ServerResult.IsSuccess (resultText)) {
			ReceiveData resultData = MiniJsonWrapper.ToObject<ReceiveData> (resultText);

			UserServer.SetUserData(resultData.user_data, resultData.server_time);

			mIsSuccess = true;

		} else {
			if (ServerResult.CheckMaintaince (resultText)) {
				mIsMaintaince = true;
			}
			mErrorMessage = ServerResult.GetErrorMessage (resultText);
		}
		
		// The request is killed and the handle zeroed so that later polls return true without
		// reading the response again.
		CWww.Kill (mWwwGid);
		mWwwGid = 0;
		return true;
	}

	// 金の卵排出用紙から銀の卵排出用紙に変換
	public static void ReqSilverEggExchangeServer(string guid, ServerResult.OnFinished _onfinished = null)
	{
		if (string.IsNullOrEmpty (guid))
			return;

		// Goes on only once mEggSpallCount has reached mEggSpallMax; for example, max 10 with
		// count 9 returns here, and count 10 proceeds.
		if (UserServer.GetUserData().mEggSpallMax > UserServer.GetUserData().mEggSpallCount)
			return;

		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;
		
		CWww.Param[] param = new CWww.Param[]{new CWww.Param("uid", guid)};
		mWwwGid = CWww.Request (Constants.SERVER_NAME + "present/silver_egg_exchange", param, IsSilverEggExchange);
		if(_onfinished != null)
		{
			ServerResult.AddOnFinished(mWwwGid, _onfinished);
		}
	}
	
	public static void IsSilverEggExchange ()
	{
		// Returns silently while nothing is pending or the request is still running, so it can be
		// called repeatedly.
		if (mWwwGid == 0)
			return;
		
		if (!CWww.IsFinished (mWwwGid)) {	// まだ通信中
			return;
		}
		
		string resultText = CWww.GetText(mWwwGid);	// 通信結果を文字列で取得
		
		// 通信結果が成功かどうか取得
		if(ServerResult.IsSuccess(resultText)) {
			ReceiveExchangeData resultData = MiniJsonWrapper.ToObject<ReceiveExchangeData>(resultText);
			
			UserServer.SetUserData(resultData.user_data, resultData.server_time);

			mIsSuccess = true;
			
		} else {
			if(ServerResult.CheckMaintaince(resultText)) {
				mIsMaintaince = true;
			}
			mErrorMessage = ServerResult.GetErrorMessage(resultText);
		}
		
		// Finish handlers run after the flags are set, so they can read IsSuccess and
		// GetErrorMessage. They are then unregistered before the request is killed.
		ServerResult.ExecutionOnFinish (mWwwGid);
		ServerResult.RemoveOnFinished (mWwwGid);
		CWww.Kill(mWwwGid);
		
		mWwwGid = 0;
	}
}
