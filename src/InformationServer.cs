/*
 * Requests the news list for a user id and, when the answer arrives, turns each entry of
 * information_list (itself a JSON string) into a Data. Only one request is tracked, in mWwwGid; a
 * new Request overwrites it. The finish handler runs the caller's callback registered with
 * ServerResult, then releases the request.
 */
using System;
using UnityEngine;

/// <summary>
/// Fetches the news list shown from the home screen.
/// </summary>
public class InformationServer
{
	public class Data
	{
		public int mId;
		public string mTitle;
		public string mText;
	}

	private class ReceiveData
	{
		public string result = "FAILED";
		public string[] information_list;
	}

	private static Data[] mInformationData = null;
	private static UInt32 mWwwGid = 0;
	private static bool mIsSuccess = false;

	public static bool IsSuccess()
	{
		return mIsSuccess;
	}

	/// <summary>
	/// The list of the last successful request, null before one.
	/// </summary>
	public static Data[] GetInformationData()
	{
		return mInformationData;
	}

	public static void Request(string guid, ServerResult.OnFinished _onfinished)
	{
		mIsSuccess = false;
		mWwwGid = CWww.Request(Constants.SERVER_NAME + "information/get_list", new CWww.Param[] { new CWww.Param("uid", guid) }, IsFinishResServer);
		if (_onfinished != null) {
			ServerResult.AddOnFinished(mWwwGid, _onfinished);
		}
	}

	private static void IsFinishResServer()
	{
		// The handler can be called before the download completes. It waits until CWww reports the
		// request finished, and it does nothing once the id has been cleared.
		if (mWwwGid == 0 || !CWww.IsFinished(mWwwGid)) {
			return;
		}
		string text = CWww.GetText(mWwwGid);
		if (ServerResult.IsSuccess(text)) {
			ReceiveData data = MiniJsonWrapper.ToObject<ReceiveData>(text);
			string[] list = data.information_list ?? new string[0];
			mInformationData = new Data[list.Length];
			for (int i = 0; i < list.Length; i++) {
				mInformationData[i] = MiniJsonWrapper.ToObject<Data>(list[i]);
			}
			mIsSuccess = true;
		}
		// The callback runs after mInformationData and mIsSuccess are set, so it can read them. On
		// a failed answer the previous list is kept.
		ServerResult.ExecutionOnFinish(mWwwGid);
		ServerResult.RemoveOnFinished(mWwwGid);
		CWww.Kill(mWwwGid);
		mWwwGid = 0;
	}
}
