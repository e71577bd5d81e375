/*
 * Holds shared static polling for server requests. Whatever starts a request stores its handle in
 * mWwwGid, and the caller polls IsFinishResServer until it returns true. The raw response text
 * then stays in mServerResString for parsing, and on failure mErrorMessage holds
 * ServerResult.GetResult of that text.
 */
using System;
using UnityEngine;
using MiniJSON;

public class BaseServerManager
{
	protected static string mServerResString = null;
	protected static bool mIsSuccess = false;
	protected static UInt32 mWwwGid = 0;

	protected static string mErrorMessage = string.Empty;
	public static string GetErrorMessage()
	{
		return mErrorMessage;
	}

	public static bool IsFinishResServer()
	{
		if(mWwwGid == 0)
		{
			return true;
		}
		
		if(!CWww.IsFinished(mWwwGid))	// まだ通信中
		{
			return false;
		}
		
		mServerResString = CWww.GetText(mWwwGid);	// 通信結果を文字列で取得
		Debug.Log(mServerResString);
		// 通信結果が成功かどうか取得
		if(ServerResult.IsSuccess(mServerResString)) 
		{
			mIsSuccess = true;
			
		} else 
		{
			// Only the failure path writes the message; success leaves the earlier text as it was.
			mErrorMessage = ServerResult.GetResult(mServerResString);
		}
		
		CWww.Kill(mWwwGid);
		mWwwGid = 0;
		return true;
	}
}
