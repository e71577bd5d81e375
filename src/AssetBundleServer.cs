/*
 * Fetches the asset-bundle version list and the download base URL from the server. ReqServer
 * clears the previous status and starts the request, and the caller polls IsFinishResServer until
 * it returns true. On success, each entry of assetbundle_datas, itself a JSON string, is parsed
 * into an ABDownloadManager.ABVersion and stored for GetAssetBundleListData. aws_ab_url is handed
 * to ABLoader.SetAbDownLoadUrl.
 */
using System;
using UnityEngine;

public class AssetBundleServer : MonoBehaviour
{
	// *** サーバ通信用
	private class ReceiveData
	{
		public string result = "FAILED";
		public string test_ab_url = string.Empty;
		public string aws_dev_ab_url = string.Empty;
		public string aws_ab_url = string.Empty;
		public string[] assetbundle_datas;
	}

	/// <summary>
	/// ReqServer does not clear this, so a response with a null or empty list leaves the previous
	/// list here, or null if none was ever received.
	/// </summary>
	static private ABDownloadManager.ABVersion[] mAdData;
	static private UInt32 mWwwGid = 0;
	
	static private bool mIsSuccess = false;
	static private bool mIsMaintaince = false;
	static private string mErrorMessage = null;

	static string AB_URL = string.Empty;

	static public ABDownloadManager.ABVersion[] GetAssetBundleListData()
	{
		return mAdData;
	}
	
	static public bool IsSuccess()
	{
		return mIsSuccess;
	}
	
	static public bool IsMaintaince()
	{
		return mIsMaintaince;
	}

	static public string GetErrorMessage()
	{
		return mErrorMessage;
	}
	
	static public void ReqServer(string guid)
	{
		if(string.IsNullOrEmpty(guid))
		{
			return;
		}

		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;
		// The URL is cleared with the flags, so it is only non-empty after a successful response.
		AB_URL = string.Empty;

		CWww.Param[] param = new CWww.Param[]{new CWww.Param("uid", guid)};
		mWwwGid = CWww.Request(Constants.SERVER_NAME + "asset_bundle/get_assetbundle_datas", param);
	}

	static public bool IsFinishResServer()
	{
		if(mWwwGid == 0)
		{
			return true;
		}
		
		if(!CWww.IsFinished(mWwwGid))	// まだ通信中
		{
			return false;
		}

		string resultText = CWww.GetText(mWwwGid);	// 通信結果を文字列で取得

		// 通信結果が成功かどうか取得
		if(ServerResult.IsSuccess(resultText)) {
			ReceiveData resultData = MiniJsonWrapper.ToObject<ReceiveData>(resultText);

			// Each element is a nested JSON string and is deserialized on its own; two entries
			// give a two-element array.
			if (resultData.assetbundle_datas != null && resultData.assetbundle_datas.Length > 0) {
				mAdData = new ABDownloadManager.ABVersion[resultData.assetbundle_datas.Length];
				for (int i=0; i<resultData.assetbundle_datas.Length; ++i) {
					mAdData [i]	= MiniJsonWrapper.ToObject<ABDownloadManager.ABVersion> (resultData.assetbundle_datas [i]);
				}
			}

			// Of the three URL fields in the response, only aws_ab_url is used.
			AB_URL	= resultData.aws_ab_url;
			ABLoader.SetAbDownLoadUrl (AB_URL);
			
			mIsSuccess = true;

		} else {
			if(ServerResult.CheckMaintaince(resultText)) {
				mIsMaintaince = true;
			}
			mErrorMessage = ServerResult.GetErrorMessage(resultText);
		}
		
		CWww.Kill(mWwwGid);
		mWwwGid = 0;
		return true;
	}
}
