using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// Holds the save data as one JSON string per store ("slot"), keeps it in a local file and syncs it
/// with the game server. The server counts the saves (revision); a save made from an older
/// revision than the server's is refused as a clash unless it is forced.
/// </summary>
public class SaveLoad : MonoBehaviour
{
	private const string ENCRYPT_KEY = "ENCRYPT_KEY_PLACEHOLDER";
	private const string FILE_NAME = "savedata.dat";

	private const string SLOT_USER_DATA = "user_data";
	private const string SLOT_USER_ITEMS_USEFUL = "user_items_useful";
	private const string SLOT_DICTIONARY = "dictionary";
	private const string SLOT_ACHIEVEMENT = "achievement";
	private const string SLOT_NEW_ICON = "new_icon";
	private const string SLOT_ANNOUNCE = "announce";
	private const string SLOT_EVENT = "event";
	private const string SLOT_COOKWARE = "cookware_";

	private class ReceiveData
	{
		public string result = "FAILED";
		public long revision;
		public bool clash;
	}

	private Dictionary<string, string> mSlots = new Dictionary<string, string>();
	// Slots changed since they were last sent to the server.
	private HashSet<string> mChanged = new HashSet<string>();
	private long mRevision = 0;

	private UInt32 mLoadGid = 0;
	private bool mIsLoading = false;
	private UInt32 mSaveGid = 0;
	private bool mIsSavePending = false;
	private bool mIsSaveForce = false;
	private bool mIsSaveAll = false;
	private List<string> mSendingSlots = null;

	public bool IsSuccessServerLoad { get; private set; }
	public bool IsClashServerLoad { get; private set; }
	public bool IsMaintenanceServerLoad { get; private set; }
	public bool IsSuccessServerSave { get; private set; }
	public bool IsClashServerSave { get; private set; }
	public bool IsMaintenanceServerSave { get; private set; }

	/// <summary>
	/// Returns the host's SaveLoad, adding it the first time; the data held stays.
	/// </summary>
	public static SaveLoad SetUp(GameObject host)
	{
		SaveLoad saveLoad = host.GetComponent<SaveLoad>();
		if (saveLoad == null) {
			saveLoad = host.AddComponent<SaveLoad>();
		}
		return saveLoad;
	}

	private string getSlot(string name)
	{
		string str;
		return mSlots.TryGetValue(name, out str) ? str : null;
	}

	private void setSlot(string name, string str)
	{
		if (getSlot(name) != str) {
			mSlots[name] = str;
			mChanged.Add(name);
		}
	}

	public string StrUserData { get { return getSlot(SLOT_USER_DATA); } set { setSlot(SLOT_USER_DATA, value); } }
	public string StrUserItemsUseful { get { return getSlot(SLOT_USER_ITEMS_USEFUL); } set { setSlot(SLOT_USER_ITEMS_USEFUL, value); } }
	public string StrDictionary { get { return getSlot(SLOT_DICTIONARY); } set { setSlot(SLOT_DICTIONARY, value); } }
	public string StrAchievement { get { return getSlot(SLOT_ACHIEVEMENT); } set { setSlot(SLOT_ACHIEVEMENT, value); } }
	public string StrNewIcon { get { return getSlot(SLOT_NEW_ICON); } set { setSlot(SLOT_NEW_ICON, value); } }
	public string StrAnnounce { get { return getSlot(SLOT_ANNOUNCE); } set { setSlot(SLOT_ANNOUNCE, value); } }

	public string GetStrUserItemsCookware(Constants.CookWareType type)
	{
		return getSlot(SLOT_COOKWARE + (int)type);
	}

	public void SetStrUserItemsCookware(Constants.CookWareType type, string str)
	{
		setSlot(SLOT_COOKWARE + (int)type, str);
	}

	//----------------------------.
	// イベント進行 (slot "event": {"<event id>":{"point","progress","gacha"}}).
	//----------------------------.
	private Dictionary<string, object> getEvent(int event_id)
	{
		Dictionary<string, object> events = Json.Deserialize(getSlot(SLOT_EVENT) ?? "{}") as Dictionary<string, object>;
		object info;
		if (events != null && events.TryGetValue(event_id.ToString(), out info) && info is Dictionary<string, object>) {
			return (Dictionary<string, object>)info;
		}
		return new Dictionary<string, object>();
	}

	private long getEventValue(int event_id, string key)
	{
		object value;
		return getEvent(event_id).TryGetValue(key, out value) ? Convert.ToInt64(value) : 0L;
	}

	/// <summary>
	/// Stores the values given (a negative one keeps the stored value); true when anything changed.
	/// </summary>
	private bool setEvent(int event_id, long point, long progress, long gacha)
	{
		Dictionary<string, object> events = Json.Deserialize(getSlot(SLOT_EVENT) ?? "{}") as Dictionary<string, object> ?? new Dictionary<string, object>();
		Dictionary<string, object> info = getEvent(event_id);
		bool changed = false;
		foreach (KeyValuePair<string, long> kv in new[] {
			new KeyValuePair<string, long>("point", point),
			new KeyValuePair<string, long>("progress", progress),
			new KeyValuePair<string, long>("gacha", gacha) }) {
			if (kv.Value >= 0 && getEventValue(event_id, kv.Key) != kv.Value) {
				info[kv.Key] = kv.Value;
				changed = true;
			}
		}
		if (changed) {
			events[event_id.ToString()] = info;
			setSlot(SLOT_EVENT, Json.Serialize(events));
		}
		return changed;
	}

	public long GetEventPoint(int event_id) { return getEventValue(event_id, "point"); }
	public int GetEventProgress(int event_id) { return (int)getEventValue(event_id, "progress"); }
	public int GetEventGachaNo(int event_id) { return (int)getEventValue(event_id, "gacha"); }
	public bool SetEventPoint(int event_id, long point) { return setEvent(event_id, point, -1, -1); }
	public bool SetEventProgress(int event_id, int progress, long point, int gacha_no) { return setEvent(event_id, point, progress, gacha_no); }

	//----------------------------.
	// ローカル.
	//----------------------------.
	private static string filePath
	{
		get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
	}

	public bool IsLocal()
	{
		return File.Exists(filePath);
	}

	/// <summary>
	/// Reads the local file into the slots; false (slots unchanged) when it is missing or damaged.
	/// </summary>
	public bool LoadLocal()
	{
		if (!IsLocal()) {
			return false;
		}
		string json = CEncrypt.DecryptString(File.ReadAllText(filePath), ENCRYPT_KEY);
		Dictionary<string, object> dic = string.IsNullOrEmpty(json) ? null : Json.Deserialize(json) as Dictionary<string, object>;
		object slots, revision;
		if (dic == null || !dic.TryGetValue("slots", out slots) || !(slots is Dictionary<string, object>) || !dic.TryGetValue("revision", out revision)) {
			return false;
		}
		setAll((Dictionary<string, object>)slots, Convert.ToInt64(revision));
		return true;
	}

	public void SaveLocal()
	{
		var dic = new Dictionary<string, object>();
		dic["revision"] = mRevision;
		dic["slots"] = mSlots;
		try {
			File.WriteAllText(filePath, CEncrypt.EncryptString(Json.Serialize(dic), ENCRYPT_KEY));
		} catch (Exception e) {
			Debug.LogWarning("SaveLoad/SaveLocal save error! e=" + e.ToString());
		}
	}

	/// <summary>
	/// Empties every slot and keeps that in the local file, so the next boot's forced save sends the
	/// empty slots over the server's.
	/// </summary>
	public void ClearLocal()
	{
		foreach (string name in new List<string>(mSlots.Keys)) {
			setSlot(name, null);
		}
		SaveLocal();
	}

	/// <summary>
	/// Deletes the local file; the revision it belonged to is forgotten too.
	/// </summary>
	public void RemoveLocal()
	{
		if (IsLocal()) {
			File.Delete(filePath);
		}
		mRevision = 0;
	}

	private void setAll(Dictionary<string, object> slots, long revision)
	{
		mSlots.Clear();
		foreach (KeyValuePair<string, object> kv in slots) {
			mSlots[kv.Key] = kv.Value as string;
		}
		mChanged.Clear();
		mRevision = revision;
	}

	private static string getGuid()
	{
		UserServer.Data data = UserServer.GetUserData();
		return data == null ? null : data.mGuid;
	}

	//----------------------------.
	// サーバー ロード.
	//----------------------------.
	/// <summary>
	/// Replaces every slot with the server's. The server refuses (clash) when this device holds a
	/// newer revision than its own.
	/// </summary>
	public void ReqServerLoad()
	{
		IsSuccessServerLoad = false;
		IsClashServerLoad = false;
		IsMaintenanceServerLoad = false;
		mIsLoading = true;
		mLoadGid = CWww.Request(Constants.SERVER_NAME + "save/load", new CWww.Param[] {
			new CWww.Param("uid", getGuid()),
			new CWww.Param("revision", mRevision.ToString()),
		}, onFinishedLoad);
	}

	public bool IsFinishedServerLoad()
	{
		return !mIsLoading;
	}

	private void onFinishedLoad()
	{
		string text = CWww.GetText(mLoadGid);
		if (ServerResult.IsSuccess(text)) {
			Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(text);
			setAll(dic["slots"] as Dictionary<string, object> ?? new Dictionary<string, object>(), Convert.ToInt64(dic["revision"]));
			IsSuccessServerLoad = true;
		} else {
			ReceiveData data = MiniJsonWrapper.ToObject<ReceiveData>(text);
			IsClashServerLoad = data != null && data.clash;
			IsMaintenanceServerLoad = ServerResult.CheckMaintaince(text);
		}
		CWww.Kill(mLoadGid);
		mLoadGid = 0;
		mIsLoading = false;
	}

	//----------------------------.
	// サーバー セーブ.
	//----------------------------.
	/// <summary>
	/// is_local_save also writes the local file first; is_force overwrites the server's data
	/// whatever its revision; is_changed_only sends only the slots changed since the last send.
	/// A request made while a save is on the way is sent after it.
	/// </summary>
	public void ReqServerSave(bool is_local_save, bool is_force, bool is_changed_only)
	{
		if (is_local_save) {
			SaveLocal();
		}
		mIsSavePending = true;
		mIsSaveForce |= is_force;
		mIsSaveAll |= !is_changed_only;
		if (mSaveGid == 0) {
			sendSave();
		}
	}

	public bool IsFinishedServerSave()
	{
		return mSaveGid == 0 && !mIsSavePending;
	}

	private void sendSave()
	{
		IsSuccessServerSave = false;
		IsClashServerSave = false;
		IsMaintenanceServerSave = false;

		mSendingSlots = new List<string>(mIsSaveAll ? mSlots.Keys : mChanged);
		var send = new Dictionary<string, object>();
		foreach (string name in mSendingSlots) {
			send[name] = mSlots[name];
		}
		mChanged.ExceptWith(mSendingSlots);

		mSaveGid = CWww.Request(Constants.SERVER_NAME + "save/save", new CWww.Param[] {
			new CWww.Param("uid", getGuid()),
			new CWww.Param("revision", mRevision.ToString()),
			new CWww.Param("force", mIsSaveForce ? "1" : "0"),
			new CWww.Param("save_data", Json.Serialize(send)),
		}, onFinishedSave);
		mIsSavePending = false;
		mIsSaveForce = false;
		mIsSaveAll = false;
	}

	private void onFinishedSave()
	{
		string text = CWww.GetText(mSaveGid);
		ReceiveData data = MiniJsonWrapper.ToObject<ReceiveData>(text);
		if (ServerResult.IsSuccess(text)) {
			mRevision = data.revision;
			IsSuccessServerSave = true;
		} else {
			// Not stored on the server: sent again with the next save.
			mChanged.UnionWith(mSendingSlots);
			IsClashServerSave = data != null && data.clash;
			IsMaintenanceServerSave = ServerResult.CheckMaintaince(text);
		}
		CWww.Kill(mSaveGid);
		mSaveGid = 0;
		if (mIsSavePending) {
			sendSave();
		}
	}
}
