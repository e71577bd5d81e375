/*
 * Tracks which adults, keyed by egg id, the user has registered, how many times each was eaten,
 * and which identity lines each has said. Load restores the map from the JSON string in
 * globalObject.saveLoad, or CreateNew seeds it with id 1. Init rebuilds the lookup dictionary and
 * its inspector list and syncs the user level to the registered count. Each mutating call ends in
 * Save, which re-serializes the whole map and requests a server save only when the text changed.
 * Queries derive totals and a completion percentage from the map and the static egg table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

// ユーザーの博士おばちゃんの図鑑
public class UserDictionary : GMonoBehaviour
{
	/// <summary>
	/// Local file names under persistentDataPath; only DeleteSaveFile uses them, while loading and
	/// saving go through the saveLoad string.
	/// </summary>
	private string fileName = "dictionary.dat";
	private string bk_fileName = "dictionary_bk.dat";

	private string mFilePath;

	//保存先
	private string filePath
	{
		get
		{
			if (string.IsNullOrEmpty(mFilePath))
			{
				mFilePath = string.Format("{0}/{1}", Application.persistentDataPath, fileName);
			}
			return mFilePath;
		}
		
	}

	private string mBkFilePath;
	
	private string bkfilePath
	{
		get
		{
			if (string.IsNullOrEmpty(mBkFilePath))
			{
				mBkFilePath = string.Format("{0}/{1}", Application.persistentDataPath, bk_fileName);
			}
			return mBkFilePath;
		}
		
	}

	private bool isLoaded = false;

	public void ClearIsLoaded()
	{
		isLoaded = false;
	}
	

	private Dictionary<int, DictionaryData> mDicAdults;

	/// <summary>
	/// Mirror of the dictionary values in insertion order, kept in step by Init and Add; the lazy
	/// dicAdults getter creates both together.
	/// </summary>
	[SerializeField]
	private List<DictionaryData> viewDicAdults;

	//おばちゃん達のデータ
	public Dictionary<int, DictionaryData> dicAdults
	{
		get
		{
			if (mDicAdults == null)
			{
				viewDicAdults = new List<DictionaryData>();
				mDicAdults = new Dictionary<int, DictionaryData>();
			}
			return (mDicAdults);
		}
	}


	private List<int> mDiscoverList;

	//「今日はこの子」で今日発見したおばちゃんのItemIDを入れるリスト
	public List<int> discoverList
	{
		get
		{
			if (mDiscoverList == null)
			{
				mDiscoverList = new List<int>();
			}
			return (mDiscoverList);
		}
	}

	// データ読み込み
	public void Load()
	{
		if (isLoaded)
		{
			return;
		}
			string data = globalObject.saveLoad.StrDictionary;
			if (string.IsNullOrEmpty(data))
			{
				CreateNew();
			}
			else
			{
				Init(MiniJSON.Json.Deserialize(data) as Dictionary<string, object>);
			}
	}

	// データの初期化
	public void Init(Dictionary<string, object> datas)
	{
		dicAdults.Clear();
		viewDicAdults.Clear();
		foreach (string key in datas.Keys)
		{
			DictionaryData adult = new DictionaryData();
			// Each entry must be a JSON object with adultId and eatCount, while SayIdentitySerif
			// is optional. The outer key is ignored in favour of adultId, and a repeated adultId
			// makes Add throw.
			Dictionary<string, object> d = (Dictionary<string, object>)datas[key];
			adult.adultId = System.Convert.ToInt32(d["adultId"]);
			adult.eatCount = System.Convert.ToInt32(d["eatCount"]);
			adult.SayIdentitySerif = new List<int>();
			if (d.ContainsKey("SayIdentitySerif"))
			{
				IList PerseList = (IList)d["SayIdentitySerif"];
				for (int i = 0; i < PerseList.Count; i++)
				{
					adult.SayIdentitySerif.Add(int.Parse(PerseList[i].ToString()));
				}
			}
			dicAdults.Add(adult.adultId, adult);
			viewDicAdults.Add(adult);
		}

		// The user level is forced to the registered count, e.g. 12 registered with level 10 sets
		// level 12 and saves the user; the external level report runs only when the count is
		// higher.
		if (dicAdults.Count != globalObject.user.user_level)
		{
			if (dicAdults.Count > globalObject.user.user_level)
			{
				TapJoyHelper.SetUserLevel(dicAdults.Count);
			}
			globalObject.user.user_level = dicAdults.Count;
			globalObject.user.Save(false, false);
		}
		isLoaded = true;
	}

	public bool Add(int id)
	{
		if (dicAdults.ContainsKey(id))
		{
			return false;
		}

		DictionaryData adult = new DictionaryData();
		adult.adultId = id;
		adult.eatCount = 0;
		adult.SayIdentitySerif = new List<int>();
		dicAdults.Add(id, adult);
		viewDicAdults.Add(adult);
		//発見アリストに保存しておく
		discoverList.Add(id);
		CheckCompleted(id);

		Save();

		return true;
	}

	public int GetMakeCount(int egg_id)
	{
		if (dicAdults.ContainsKey(egg_id))
		{
			return dicAdults[egg_id].eatCount;
		}
		return 0;
	}

	public void AddEatCount(s_egg.Record adult, int value = 1)
	{
		if (dicAdults.ContainsKey(adult.egg_id))
		{
			dicAdults[adult.egg_id].eatCount += value;
			Save();
		}
		else
		{
			// The first eat of an unknown adult only registers it, so its eatCount stays 0 and
			// value is not added.
			this.Add(adult.egg_id);
		}
	}

	//指定のIdの回数を更新
	public void SetEatCount(int id, int value)
	{
		if (dicAdults.ContainsKey(id))
		{
			dicAdults[id].eatCount = value;
			Save();
		}
	}

	//　一度見た客んをメモろう&セリフを見たよメモ
	public void SetIsSayIdentitySerif(int egg_id, int serif_id)
	{
		// egg_id must already be registered, or the indexer throws KeyNotFoundException;
		// IsSayIdentitySerif returns false instead.
		if (dicAdults[egg_id].SayIdentitySerif.Contains(serif_id))
		{
			return;
		}

		dicAdults[egg_id].SayIdentitySerif.Add(serif_id);
		Save();
	}

	public bool IsSayIdentitySerif(int egg_id, int serif_id)
	{
		if (dicAdults.ContainsKey(egg_id) == false)
		{
			return false;
		}

		return dicAdults[egg_id].SayIdentitySerif.Contains(serif_id);
	}

	public int GetRareSerifTotalCount()
	{
		int ret = 0;
		s_egg.Record[] data = StaticDataLoader.GetEggDatas();
		foreach (var egg in data) {
			if (dicAdults.ContainsKey (egg.egg_id)) {
				ret += dicAdults [egg.egg_id].SayIdentitySerif.Count;
			}
		}
		return ret;
	}

	//登録の合計回数（いままでお会いしたおばちゃんの数）
	public int TotalEatCount()
	{
		int ret = 0;
		foreach (int id in dicAdults.Keys)
		{
			ret += dicAdults[id].eatCount;
		}
		return ret;
	}

	//登録されているアダルトの数
	public int RegistCount
	{
		get
		{
			return dicAdults.Count;
		}
	}

	//コンプリート率を出す
	public int GetCompleteRate()
	{
		// Share of static egg records registered, rounded down: 37 of 120 gives 3700 / 120 = 30.8,
		// reported as 30.
		return Mathf.FloorToInt((float)RegistCount * 100f / (float)StaticDataLoader.GetEggDatas().Length);
	}

	public int GetEatCount(int eggId)
	{
		return dicAdults[eggId].eatCount;
	}

	public int GetMakeCountByAchievementCategory(int achieve_category)
	{
		int ret = 0;
		s_egg.Record[] data = StaticDataLoader.GetEggDatasByCategoryId(achieve_category);
		foreach (var egg in data) {
			if (dicAdults.ContainsKey (egg.egg_id)) {
				ret += dicAdults [egg.egg_id].eatCount;
			}
		}
		return ret;
	}

	private void Save(bool is_bk_save = true)
	{
		string data = GetJSONString(dicAdults);

		if (globalObject.saveLoad.StrDictionary != data) {
			globalObject.saveLoad.StrDictionary = data;
			globalObject.saveLoad.ReqServerSave(true, false, true);
		}
	}

	private string GetJSONString(Dictionary<int, DictionaryData> dic)
	{
		// jsonにするのは辞書型だけなので、DictionaryDataをpublicにしなくていいようにする
		Dictionary<int, Dictionary<string, object>> d = new Dictionary<int, Dictionary<string, object>>();
		foreach (int key in dic.Keys)
		{
			// MiniJSON writes the int keys as JSON object keys, so Init later reads them as
			// strings and takes the id from adultId.
			Dictionary<string, object> attr = new Dictionary<string, object>();
			attr["adultId"] = dic[key].adultId;
			attr["eatCount"] = dic[key].eatCount;
			attr["SayIdentitySerif"] = dic[key].SayIdentitySerif;
			d.Add(key, attr);
		}
		string json = MiniJSON.Json.Serialize(d);
		return json;
	}

	// データを新規作成
	private void CreateNew()
	{
		// Seeds one registered adult with id 1, sends it through the same JSON round trip as a
		// real load, then saves it.
		Dictionary<int, DictionaryData> data = new Dictionary<int, DictionaryData>();
		DictionaryData adult = new DictionaryData();
		adult.adultId = 1;
		adult.eatCount = 0;
		adult.SayIdentitySerif = new List<int>();
		data.Add(1, adult);
		string json = GetJSONString(data);
		Init(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>);
		Save(true);
	}

	private void CheckCompleted (int eggId)
	{
	}

	// データの削除
	public void DeleteSaveFile()
	{
		isLoaded = false;
		try
		{
			File.Delete(filePath);
			File.Delete(bkfilePath);
		}
		catch (System.Exception e)
		{
			Debug.LogWarning("UserDictionary/DeleteSaveFile delete error! e=" + e.ToString());
		}
	}
}
