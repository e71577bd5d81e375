/*
 * Stores one purchase record, the static mPurchaseInfo, as encrypted JSON in receipt.dat under
 * Constants.DataPath. WriteReceiptFile serializes the current record and overwrites the file.
 * ReadReceiptFile replaces the record with the file's contents. Both log and return false on an
 * exception. DeleteReceiptFile removes only the file.
 */
using System.IO;
using UnityEngine;
using System;

/// <summary>
/// ユーザー購入情報（領収書）.
/// </summary>
public class UserPurchase
{
	private const string USER_PURCHASE_RECEIPT_NAME = "receipt.dat";		///< ユーザーの購入情報ファイル名（セキュリティ対策として、GameData以外のところにおく)


	/// <summary>
	/// 購入情報.
	/// </summary>
	public class PurchaseInfo
	{
		public string mPurchasableItemId;                  ///< アイテムId.
		public string mPurchasableReceipt;                 ///< 領収書.
		public int mJewelNum;                          ///< 購入した個数
		public bool mIsRegister;                       ///< 購入済みかどうか
		public string mName;                           ///< 名称.
		public string mIsoCurrencySymbol;              ///< 国
		public double mPriceInLocalCurrency;           ///< 価格.
		public string mCash;                           ///< 価格.
		public long mGetJewel;                         ///< 付与ジュエル

		public PurchaseInfo()
		{}
		public PurchaseInfo( string purchasable_item_id, 
		                    string receipt, 
		                    int jewel_num, 
		                    bool is_register,
		                    string name,
		                    string iso_currency_symbol,
		                    double price_inLocal_currency,
		                    string cash,
		                    long get_jewel)
		{
			mPurchasableItemId = purchasable_item_id;
			mPurchasableReceipt = receipt;
			mJewelNum = jewel_num;
			mIsRegister = is_register;
			mName = name;
			mIsoCurrencySymbol = iso_currency_symbol;
			mPriceInLocalCurrency = price_inLocal_currency;
			mCash = cash;
			mGetJewel = get_jewel;
		}
	}

	/// <summary>
	/// Shared by all callers; it is null until it is assigned or a read succeeds.
	/// </summary>
	public static PurchaseInfo mPurchaseInfo = null;

	//---------------------------------------------------------------
	/// <summary>
	/// 領収書が存在しているかどうか.
	/// </summary>
	//---------------------------------------------------------------
	public static bool IsReceiptFile()
	{
		if( File.Exists( GDUtillity.PathCombine(Constants.DataPath, USER_PURCHASE_RECEIPT_NAME) ) )
		{
			return true;
		}
		return false;
	}
	
	//---------------------------------------------------------------
	/// <summary>
	/// 領収書の保存.
	/// </summary>
	//---------------------------------------------------------------
	public static bool WriteReceiptFile()
	{
		// Creating the directory first keeps WriteAllText from failing on a first run.
		if ( !Directory.Exists(Constants.DataPath) ) {
			Directory.CreateDirectory( Constants.DataPath  );
		}
		
		try
		{
			// The whole record is serialized and encrypted, and the file is overwritten, not
			// appended to.
			string json = MiniJsonWrapper.ToJson(mPurchaseInfo);
			File.WriteAllText(GDUtillity.PathCombine(Constants.DataPath,USER_PURCHASE_RECEIPT_NAME), CEncrypt.EncryptString( json, "ENCRYPTION_KEY_PLACEHOLDER" ) );
			return true;
		}
		catch( Exception e )
		{
			Debug.Log("SaveLoad/WriteReceiptSaveFile/Exception=[" + e.ToString() + "]");
		}
		return false;
	}
	
	//---------------------------------------------------------------
	/// <summary>
	/// 領収書の読込.
	/// </summary>
	//---------------------------------------------------------------
	public static bool ReadReceiptFile()
	{
		if ( !IsReceiptFile() ) {
			return false;
		}
		try
		{
			//中身を取り出して解析する.
			string serialized = File.ReadAllText(GDUtillity.PathCombine(Constants.DataPath,USER_PURCHASE_RECEIPT_NAME));
			string json = CEncrypt.DecryptString( serialized, "ENCRYPTION_KEY_PLACEHOLDER" );
			// This is the last step, so a read that fails earlier leaves the previous record in
			// place.
			mPurchaseInfo = MiniJsonWrapper.ToObject<UserPurchase.PurchaseInfo>(json);
			return true;
		}
		catch( Exception e )
		{
			Debug.Log("SaveLoad/ReadReceiptFile/Exception=[" + e.ToString() + "]");
		}
		
		return false;
	}
	
	//---------------------------------------------------------------
	/// <summary>
	/// 領収書の削除.
	/// </summary>
	//---------------------------------------------------------------
	public static bool DeleteReceiptFile()
	{
		if ( !IsReceiptFile() ) {
			return false;
		}
		// Exceptions from deleting are not caught, and mPurchaseInfo keeps its value.
		File.Delete( GDUtillity.PathCombine(Constants.DataPath, USER_PURCHASE_RECEIPT_NAME) );
		return true;
	}
}
