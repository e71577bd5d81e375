using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MiniJSON;

/// <summary>
/// Named int flags (tutorial steps, review done, ...), 0 when never set. Saved encrypted to its
/// file, and to the backup file on a backup save; Load reads the backup when the main file is
/// damaged or missing.
/// </summary>
public class GameFlag
{
	// SaveThreadManagerが暗号化に使う鍵と同じ
	const string FILE_KEY = "YOUR_ENCRYPT_KEY";

	readonly string filePath;
	readonly string bkFilePath;
	Dictionary<string, int> flags = new Dictionary<string, int>();
	string savedStr = string.Empty;

	public GameFlag(string path, string bkPath)
	{
		filePath = path;
		bkFilePath = bkPath;
	}

	public int this[string name]
	{
		get
		{
			int value;
			flags.TryGetValue(name, out value);
			return value;
		}
		set { flags[name] = value; }
	}

	public void Load()
	{
		flags = new Dictionary<string, int>();
		IDictionary dic = Read(filePath) ?? Read(bkFilePath);
		if (dic == null) {
			return;
		}
		foreach (DictionaryEntry entry in dic) {
			flags[(string)entry.Key] = int.Parse(entry.Value.ToString());
		}
		savedStr = Json.Serialize(flags);
	}

	static IDictionary Read(string path)
	{
		if (!File.Exists(path)) {
			return null;
		}
		string str = CEncrypt.DecryptString(File.ReadAllText(path), FILE_KEY);
		if (string.IsNullOrEmpty(str)) {
			return null;
		}
		return Json.Deserialize(str) as IDictionary;
	}

	/// <summary>
	/// Writes the flags when they changed since the last save or load, or always when is_force.
	/// threaded hands the write to SaveThreadManager. Returns whether it wrote.
	/// </summary>
	public bool Save(bool threaded, bool is_bk_save, bool is_force)
	{
		string str = Json.Serialize(flags);
		if (!is_force && str == savedStr) {
			return false;
		}
		Write(filePath, str, threaded);
		if (is_bk_save) {
			Write(bkFilePath, str, threaded);
		}
		savedStr = str;
		return true;
	}

	static void Write(string path, string str, bool threaded)
	{
		if (threaded) {
			SaveThreadManager.Instance.Save(path, str, true);
		} else {
			File.WriteAllText(path, CEncrypt.EncryptString(str, FILE_KEY));
		}
	}

	public void DeleteSaveFile()
	{
		File.Delete(filePath);
		File.Delete(bkFilePath);
		flags = new Dictionary<string, int>();
		savedStr = string.Empty;
	}
}
