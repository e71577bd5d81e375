using System;
using UnityEngine;

/// <summary>
/// Sends a store receipt to the server, which credits the paid gold GP and answers the new user
/// record. (The shop list of paid items belongs here as well.)
/// </summary>
public class PurchaseServer
{
	private class ReceiveData
	{
		public string result = "FAILED";
		public string user_data;
		public int server_time;
	}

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
	/// is_register is true only for the first send right after the store purchase.
	/// </summary>
	public static void RequestPurchase(string guid, string item_id, string receipt, bool is_register)
	{
		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;

		CWww.Param[] param = new CWww.Param[]{
			new CWww.Param("uid", guid),
			new CWww.Param("item_id", item_id),
			new CWww.Param("receipt", receipt),
			new CWww.Param("is_register", is_register ? "1" : "0"),
		};
		mWwwGid = CWww.Request(Constants.SERVER_NAME + "purchase/purchase", param);
	}

	public static bool IsFinishPurchaseResServer()
	{
		if (mWwwGid == 0) {
			return true;
		}
		if (!CWww.IsFinished(mWwwGid)) {
			return false;
		}

		string resultText = CWww.GetText(mWwwGid);
		if (ServerResult.IsSuccess(resultText)) {
			ReceiveData resultData = MiniJsonWrapper.ToObject<ReceiveData>(resultText);
			UserServer.SetUserData(resultData.user_data, resultData.server_time);
			mIsSuccess = true;
		} else {
			mIsMaintaince = ServerResult.CheckMaintaince(resultText);
			mErrorMessage = ServerResult.GetErrorMessage(resultText);
		}

		CWww.Kill(mWwwGid);
		mWwwGid = 0;
		return true;
	}
}
