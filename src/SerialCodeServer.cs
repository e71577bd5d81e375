using System;
using UnityEngine;

/// <summary>
/// Sends a present code; the server answers with the present it grants. Poll IsFinishResServer each
/// frame after Request, then read IsSuccess.
/// </summary>
public class SerialCodeServer
{
	private class ReceiveData
	{
		public string result = "FAILED";
		public string present_data;
		public string user_data;
		public int server_time;
	}

	private static PresentServer.Data mPresentData = null;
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

	public static PresentServer.Data GetPresentData()
	{
		return mPresentData;
	}

	public static void Request(string guid, string code)
	{
		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;
		mPresentData = null;
		CWww.Param[] param = new CWww.Param[] {
			new CWww.Param("uid", guid),
			new CWww.Param("code", code),
		};
		mWwwGid = CWww.Request(Constants.SERVER_NAME + "present/serial_code", param);
	}

	/// <summary>
	/// True once the answer has been handled, or when nothing was requested.
	/// </summary>
	public static bool IsFinishResServer()
	{
		if (mWwwGid == 0) {
			return true;
		}
		if (!CWww.IsFinished(mWwwGid)) {
			return false;
		}
		string text = CWww.GetText(mWwwGid);
		if (ServerResult.IsSuccess(text)) {
			ReceiveData data = MiniJsonWrapper.ToObject<ReceiveData>(text);
			mPresentData = MiniJsonWrapper.ToObject<PresentServer.Data>(data.present_data);
			UserServer.SetUserData(data.user_data, data.server_time);
			// The granted present is the one PopupPresent gives out (Present.GiveOutPresent reads PresentServer's).
			PresentServer.SetPresentData(mPresentData);
			mIsSuccess = true;
		} else {
			mIsMaintaince = ServerResult.CheckMaintaince(text);
			mErrorMessage = ServerResult.GetErrorMessage(text);
		}
		CWww.Kill(mWwwGid);
		mWwwGid = 0;
		return true;
	}
}
