/*
 * Holds item save data: one CookWareKitchenData per cookware type and a map from useful-item id to
 * count. Load builds these from JSON strings held by globalObject.saveLoad, creating new data when
 * a string is empty, and then runs only once until ClearIsLoaded or DeleteSaveFile resets the
 * flag. SaveUsefulData writes the counts back to that string store and asks for a server save only
 * when the string has changed. DeleteSaveFile removes the local cookware and useful-item files and
 * drops the in-memory data.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.IO;

/// <summary>
/// アイテム関係のセーブデータ 
/// </summary>
public class UserItems : GMonoBehaviour
{
	private const string UsefulItemFileName = "userfulItem.dat";
	private const string BkUsefulItemFileName = "userfulItem_bk.dat";
	
	private string mfileDirectory;
	private string mUsefulFilePath;
	private string mBkUsefulFilePath;
	
	/// <summary>
	/// Has a trailing slash so file names can be appended directly.
	/// </summary>
	private string fileDirectory
	{
		get
		{
			if (string.IsNullOrEmpty(mfileDirectory))
			{
				mfileDirectory = Application.persistentDataPath+"/"; 
			}
			return mfileDirectory;
		}
	}
	
	private string usefulFilePath
	{
		get
		{
			if (string.IsNullOrEmpty(mUsefulFilePath))
			{
				mUsefulFilePath = Application.persistentDataPath+"/"+UsefulItemFileName;
			}
			return mUsefulFilePath;
		}
	}
	
	private string bkusefulFilePath
	{
		get
		{
			if (string.IsNullOrEmpty(mBkUsefulFilePath))
			{
				mBkUsefulFilePath = Application.persistentDataPath+"/"+BkUsefulItemFileName;
			}
			return mBkUsefulFilePath;
		}
	}

	// 便利アイテム
	[SerializeField]
	private Dictionary<int, UsefulItemData> mUsefulDic;
	/// <summary>
	/// Filled alongside mUsefulDic in Load, and recreated empty whenever dicUseful lazily recreates
	/// the dictionary.
	/// </summary>
	[SerializeField]
	public List<UsefulItemData> mUsefulDicView;
	
	// 鍋やまな板
	[SerializeField]
	private List<CookWareKitchenData> mCookWareDatas;

	/// <summary>
	/// 便利アイテム保管群
	/// </summary>
	public Dictionary<int, UsefulItemData> dicUseful
	{
		get
		{
			if (mUsefulDic == null)
			{
				mUsefulDic = new Dictionary<int, UsefulItemData>();
				mUsefulDicView = new List<UsefulItemData>();
			}
			return mUsefulDic;
		}
	}
	
	/// <summary>
	/// 調理器具保管群
	/// </summary>
	public List<CookWareKitchenData> cookWareDatas
	{
		get
		{
			if (mCookWareDatas == null)
			{
				mCookWareDatas = new List<CookWareKitchenData>();
			}
			return mCookWareDatas;
		}
	}

	private bool isLoaded;

	/// <summary>
	/// Nulling the collections matters: Load appends to them, and adding an id already in dicUseful
	/// would throw ArgumentException.
	/// </summary>
	public void ClearIsLoaded()
	{
		mUsefulDic = null;
		mCookWareDatas = null;
		isLoaded = false;
	}

	/// <summary>
	/// アイテム系読込。
	/// </summary>
	public void Load()
	{
		if (isLoaded) {return;}

		// Builds one entry per type, from Min up to but not including Max.
		for (int i = (int)Constants.CookWareType.Min; i < (int)Constants.CookWareType.Max; i++) 
		{
			// These paths are passed to CookWareKitchenData; the data itself comes from the
			// saveLoad string.
			string filePath = fileDirectory +"cookware"+i+ ".dat";

			string filePathBk = fileDirectory +"cookware"+i+ "_bk.dat";

			string jsonStr = globalObject.saveLoad.GetStrUserItemsCookware((Constants.CookWareType)i);
			if (string.IsNullOrEmpty (jsonStr))
			{
				CookWareKitchenData ccData = new CookWareKitchenData(filePath,filePathBk);
				
				ccData.CreateNew(i);
				cookWareDatas.Add(ccData);
			}
			else
			{
				IDictionary dic = (IDictionary)Json.Deserialize(jsonStr);
				CookWareKitchenData ccData = new CookWareKitchenData(filePath,filePathBk);

				ccData.Init(dic);
				cookWareDatas.Add(ccData);
			}
		}

		// An empty store is first filled with an empty JSON object by CreateNewUsefulData and then
		// read back, so the parse below always gets a string.
		string jStr = globalObject.saveLoad.StrUserItemsUseful;
		if (string.IsNullOrEmpty (jStr))
		{
			CreateNewUsefulData();

			jStr = globalObject.saveLoad.StrUserItemsUseful;
		}

		
		IDictionary dicu = (IDictionary)Json.Deserialize(jStr);
		
		// Keys are ids and values are counts, e.g. {"3":"2"} gives id 3 with count 2. Non-numeric
		// text makes int.Parse throw, and nothing here catches it.
		foreach (string key in dicu.Keys)
		{
			UsefulItemData data = new UsefulItemData();
			data.id = int.Parse(key);
			data.count = int.Parse(dicu[key].ToString());
			dicUseful.Add(data.id, data);
			mUsefulDicView.Add(data);
		}
		// Reached only when a load actually runs, before isLoaded is set.
		globalObject.user.CheckBuyDataFile();
		isLoaded = true;
	}

	/// <summary>
	/// 便利アイテムの新規作成
	/// </summary>
	private void CreateNewUsefulData()
	{
		Dictionary< int, DictionaryData > savePrefsDic = new Dictionary< int, DictionaryData >();
		globalObject.saveLoad.StrUserItemsUseful = Json.Serialize( savePrefsDic );
	}
	
	/// <summary>
	///ユーザーアイテム関連セーブファイル削除
	/// </summary>
	public void DeleteSaveFile()
	{
		try {
			// Deletes cookware0.dat through cookware4.dat, and their backups in the next loop,
			// skipping any that are missing.
			for (int i = 0; i < 5; i++) 
			{
				string filePath = fileDirectory +"cookware"+i+ ".dat";

				if (!File.Exists (filePath))
				{
					continue;
				}
		
				File.Delete(filePath);
			}
			
			for (int i = 0; i < 5; i++) 
			{
				string filePath = fileDirectory +"cookware"+i+ "_bk.dat";

				if (!File.Exists (filePath))
				{
					continue;
				}
				
				File.Delete(filePath);
			}
			
			// File.Delete does not throw when the file is missing, but any other exception skips
			// the remaining deletes; the in-memory reset below still runs.
			File.Delete(usefulFilePath);
			File.Delete(bkusefulFilePath);
		} catch (Exception e) {
			Debug.LogWarning("UserItems/DeleteSaveFile delete error! e=" + e.ToString());
		}
		mUsefulDic = null;
		mCookWareDatas = null;
		isLoaded = false;
	}
	
	
	/// <summary>
	/// 便利アイテム 
	/// </summary>
	public void SaveUsefulData(bool is_bk_save = true)
	{
		// Counts are saved as strings keyed by id. Comparing with the stored string avoids a
		// server save request when nothing changed.
		Dictionary< int, string > savePrefsDic = new Dictionary< int, string >();
		foreach (int key in dicUseful.Keys)
		{
			savePrefsDic[key] = dicUseful[key].count.ToString();
		}

		string usefulStr = Json.Serialize( savePrefsDic );
		if( globalObject.saveLoad.StrUserItemsUseful != usefulStr )
		{
			globalObject.saveLoad.StrUserItemsUseful = usefulStr;
			globalObject.saveLoad.ReqServerSave(true, false, true);
		}
	}
}
