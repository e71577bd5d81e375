/*
 * Tracks, for five categories (cookware, sub cookware, cook items, AR frames, AR stamps), which
 * ids carry a new-icon flag: 0 means flagged and 1 means cleared. All data lives as one JSON
 * string in globalObject.saveLoad.StrNewIcon. Load parses it once per isLoaded cycle, the Add
 * methods flag ids and PushNewIcon clears a flag and saves. Save re-serializes all five maps and
 * asks for a server save only when the string has changed.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// 新アイラベ関係のセーブデータ 
/// </summary>
public class UserNewIcon : GMonoBehaviour
{
	/// <summary>
	/// These files are used only by DeleteSaveFile; loading and saving go through StrNewIcon.
	/// </summary>
	private string fileName = "new_icon.dat";
	private string bkfileName = "new_icon_bk.dat";

	private string mFilePath;
	private string mBkFilePath;
	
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

	private string bkfilePath
	{
		get
		{
			if (string.IsNullOrEmpty(mBkFilePath))
			{
				mBkFilePath = string.Format("{0}/{1}", Application.persistentDataPath, bkfileName);
			}
			return mBkFilePath;
		}
	}
	
	public Dictionary< int , int > cookwareIds; //新アイコン調理器具
	public Dictionary< int , int > subCookwareIds; //新アイコン調理器具サブ
	public Dictionary< int , int > cookitemIds; //新アイコン調理アイテム
	public Dictionary< int , int > ARFrameIds; //新アイコンARフレーム
	public Dictionary< int , int > ARStampIds; //新アイコンARスタンプ

	private bool isLoaded;

	/// <summary>
	/// The maps are left as they are; the next Load replaces them.
	/// </summary>
	public void ClearIsLoaded()
	{
		isLoaded = false;
	}
	
	/// <summary>
	/// アイテム系読込。
	/// </summary>
	public void Load()
	{
		if (isLoaded) {return;}

		string jStr = globalObject.saveLoad.StrNewIcon;
		if (string.IsNullOrEmpty (jStr))
		{
			CreateNew();
		}
		else
		{
			// Both branches end in Init, which sets isLoaded.
			Init ((IDictionary)Json.Deserialize(jStr));
		}
	}

	/// <summary>
	/// 読み出してきたデータ反映
	/// </summary>
	/// <param name="data"></param>
	private void Init(IDictionary data)
	{
		// Each category key must be present; MiniJSON returns a Dictionary, so a missing key
		// throws KeyNotFoundException and isLoaded stays false.
		cookwareIds = createNewList(data, "cookware");
		subCookwareIds = createNewList(data, "subcookware");
		cookitemIds = createNewList(data, "cookitem");
		ARFrameIds = createNewList(data, "ARFrame");
		ARStampIds = createNewList(data, "ARStamp");

		isLoaded = true;
	}

	private Dictionary< int , int > createNewList(IDictionary data, string keyString)
	{
		Dictionary< int , int > dic = new Dictionary<int, int>();
		// Each category is a nested JSON string, e.g. {"cookware":"{\"12\":0}"} gives {12: 0}.
		IDictionary tmpDic = (IDictionary)Json.Deserialize(data[keyString].ToString());
		foreach (string key in tmpDic.Keys)
		{
			int tmpKey = int.Parse(key);
			dic.Add(tmpKey, int.Parse(tmpDic[key].ToString()));
		}
		
		return dic;
	}
	
	public void Save(bool is_bk_save = true)
	{
		Dictionary< string, string > dic = new Dictionary<string, string>();
		// MiniJSON writes the int keys as string object keys, which createNewList turns back into
		// ints with int.Parse.
		dic["cookware"] = Json.Serialize(cookwareIds);
		dic["subcookware"] = Json.Serialize(subCookwareIds);
		dic["cookitem"] = Json.Serialize(cookitemIds);
		dic["ARFrame"] = Json.Serialize(ARFrameIds);
		dic["ARStamp"] = Json.Serialize(ARStampIds);
		string savestr = Json.Serialize( dic );
		if( globalObject.saveLoad.StrNewIcon != savestr )
		{
			globalObject.saveLoad.StrNewIcon = savestr;
			globalObject.saveLoad.ReqServerSave(true, false, true);
		}
	}

	/// <summary>
	/// アイテムに適当に新規作成
	/// </summary>
	public void CreateNew()
	{
		// Stores five empty categories and then goes through Init, so a new save uses the same
		// parsing path as a loaded one.
		Dictionary< string, string > dic = new Dictionary<string, string>();
		Dictionary< int , int > bdic = new Dictionary<int, int>();
		dic["cookware"] = Json.Serialize(bdic);
		dic["subcookware"] = Json.Serialize(bdic);
		dic["cookitem"] = Json.Serialize(bdic);
		dic["ARFrame"] = Json.Serialize(bdic);
		dic["ARStamp"] = Json.Serialize(bdic);
		string savestr = Json.Serialize( dic );
		globalObject.saveLoad.StrNewIcon = savestr;

		Init ((IDictionary)Json.Deserialize(savestr));
	}

	public void AddCookItem(int id)
	{
		// The check keeps the existing value, so an id whose flag was already cleared (1) is not
		// flagged again.
		if (cookitemIds.ContainsKey(id))
		{
			return;
		}
		cookitemIds.Add(id, 0);
	}

	public void AddSubCookWare(int id)
	{
		if (subCookwareIds.ContainsKey(id))
		{
			return;
		}
		subCookwareIds.Add(id, 0);
	}

	public void AddCookWare(int id)
	{
		if (cookwareIds.ContainsKey(id))
		{
			return;
		}
		cookwareIds.Add(id, 0);
	}

	public void AddARFrame(int id)
	{
		// There is no duplicate check here, so adding an id already present throws
		// ArgumentException.
		ARFrameIds.Add(id, 0);
	}

	public void AddARStamp(int id)
	{
		ARStampIds.Add(id, 0);
	}

	public bool IsExistNewItem()
	{
		if (IsExistNewCookWare())
		{
			return true;
		}
		if (IsExistNewSubCookWare())
		{
			return true;
		}

		if (IsExistNewCookItem())
		{
			return true;
		}

		if (IsExistNewARDecoration())
		{
			return true;
		}
		
		return false;
	}

	public bool IsExistNewCookWare()
	{
		return IsExistNew(cookwareIds);
	}

	public bool IsExistNewSubCookWare()
	{
		return IsExistNew(subCookwareIds);
	}

	public bool IsExistNewCookItem()
	{
		return IsExistNew(cookitemIds);
	}

	public bool IsExistNewARDecoration()
	{
		return IsExistNewARFrame() || IsExistNewARStamp();
	}

	public bool IsExistNewARFrame()
	{
		return IsExistNew(ARFrameIds);
	}
	
	public bool IsExistNewARStamp()
	{
		return IsExistNew(ARStampIds);
	}

	/// <summary>
	/// セーブファイル消し。閉じてね。
	/// </summary>
	public void DeleteSaveFile()
	{
		// StrNewIcon is not changed, so the next Load parses the same string again.
		try {
			File.Delete(filePath);
			File.Delete(bkfilePath);
		} catch (Exception e) {
			Debug.LogWarning("User/BuySaveDataDelete delete error! e=" + e.ToString());
		}
		isLoaded = false;
	}
	
	/// <summary>
	/// True when any id in the map still has the value 0.
	/// </summary>
	private bool IsExistNew( Dictionary<int , int > datas)
	{
		foreach(int key in datas.Keys )
		{
			if (datas[key] == 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true only when the id is present and still flagged; it then sets the value to 1 and
	/// saves right away. Unknown or already cleared ids return false and do not save.
	/// </summary>
	public bool PushNewIcon(Dictionary<int , int > dic, int id)
	{
		if (dic.ContainsKey(id))
		{
			if (dic[id] == 0)
			{
				dic[id] = 1;
				Save();

				return true;
			}
		}

		return false;
	}
}
