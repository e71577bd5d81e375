using System;
using UnityEngine;

/// <summary>
/// Buys one gold-priced shop record: the server checks the user's gold against its own price,
/// charges it and answers the new user record.
/// </summary>
public class ShopServer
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
	private static bool mIsAnswered = false;
	private static string mErrorMessage = null;

	public static bool IsSuccess()
	{
		return mIsSuccess;
	}

	public static bool IsMaintaince()
	{
		return mIsMaintaince;
	}

	/// <summary>
	/// True when the server answered (a refusal too), false when no answer came.
	/// </summary>
	public static bool IsAnswered()
	{
		return mIsAnswered;
	}

	public static string GetErrorMessage()
	{
		return mErrorMessage;
	}

	public static void Request(string guid, s_shop_list.Record shop_data)
	{
		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;
		mIsAnswered = false;

		CWww.Param[] param = new CWww.Param[]{
			new CWww.Param("uid", guid),
			new CWww.Param("shop_id", shop_data.id.ToString()),
			new CWww.Param("category", shop_data.category.ToString()),
			new CWww.Param("price", shop_data.price.ToString()),
		};
		mWwwGid = CWww.Request(Constants.SERVER_NAME + "shop/buy", param);
	}

	public static bool IsFinishResServer()
	{
		if (mWwwGid == 0) {
			return true;
		}
		if (!CWww.IsFinished(mWwwGid)) {
			return false;
		}

		string resultText = CWww.GetText(mWwwGid);
		mIsAnswered = ServerResult.GetResult(resultText) != null;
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
