using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The paid gold items on sale (list), the server's leave to start a store purchase (before), and
/// the store receipt sent to the server, which credits the paid gold GP and answers the new user
/// record.
/// </summary>
public class PurchaseServer
{
	/// <summary>
	/// One paid item: mUnbillId is the store's product id, mJuwelNum the gold it gives.
	/// </summary>
	public class Data
	{
		public int mId;
		public string mName;
		public int mPrice;
		public int mJuwelNum;
		public string mUnbillId;
	}

	private class ReceiveData
	{
		public string result = "FAILED";
		public string user_data;
		public int server_time;
		public List<Data> purchase_list;
	}

	private static List<Data> mPurchaseList = new List<Data>();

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

	public static List<Data> GetPurchaseList()
	{
		return mPurchaseList;
	}

	public static void RequestPurchaseList(string guid)
	{
		request("purchase/list", new CWww.Param[]{ new CWww.Param("uid", guid) });
	}

	public static bool IsFinishPurchaseListResServer()
	{
		return isFinishResServer();
	}

	/// <summary>
	/// Asks the server whether a store purchase of the product may start.
	/// </summary>
	public static void RequestPurchaseBefore(string guid, string product_id)
	{
		request("purchase/before", new CWww.Param[]{
			new CWww.Param("uid", guid),
			new CWww.Param("item_id", product_id),
		});
	}

	public static bool IsFinishPurchaseBeforeResServer()
	{
		return isFinishResServer();
	}

	/// <summary>
	/// is_register is true only for the first send right after the store purchase.
	/// </summary>
	public static void RequestPurchase(string guid, string item_id, string receipt, bool is_register)
	{
		CWww.Param[] param = new CWww.Param[]{
			new CWww.Param("uid", guid),
			new CWww.Param("item_id", item_id),
			new CWww.Param("receipt", receipt),
			new CWww.Param("is_register", is_register ? "1" : "0"),
		};
		request("purchase/purchase", param);
	}

	public static bool IsFinishPurchaseResServer()
	{
		return isFinishResServer();
	}

	private static void request(string api, CWww.Param[] param)
	{
		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;
		mWwwGid = CWww.Request(Constants.SERVER_NAME + api, param);
	}

	/// <summary>
	/// An answer may carry the user record and the list; each is taken when present.
	/// </summary>
	private static bool isFinishResServer()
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
			if (resultData.user_data != null) {
				UserServer.SetUserData(resultData.user_data, resultData.server_time);
			}
			if (resultData.purchase_list != null) {
				mPurchaseList = resultData.purchase_list;
			}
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
