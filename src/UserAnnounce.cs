/*
 * Keeps per-user queues of pending announcement popups and decides which one to open next. Init
 * restores integer id lists from the JSON string held by globalObject.saveLoad, or builds empty
 * ones. Save writes them back and asks for a server save only when the text changed.
 * ReserveAnnounce enqueues an id per category; CheckPopupAnnounce later dequeues at most one id,
 * picking the list by a fixed priority that differs between HOME and DISCOVER, and opens the
 * matching popup prefab. SetAnnounceItems separately scans the static shop table for newly
 * unlocked items and queues them as shop announcements.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class UserAnnounce : GMonoBehaviour
{
	/// <summary>
	/// Local file names joined under Application.persistentDataPath by the lazily cached path
	/// properties below; in this class they are read only by DeleteSaveFile, while loading and
	/// saving go through the saveLoad string.
	/// </summary>
	private string announceFileName = "announce.dat";
	private string bkannounceFileName = "announce_bk.dat";
	private string encryptAnnounceFileName = "announce_en.dat";

	private string mFilePath;

	private string filePath
	{
		get
        {
            if (string.IsNullOrEmpty(mFilePath))
            {
                mFilePath = string.Format("{0}/{1}", Application.persistentDataPath, announceFileName);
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
                mBkFilePath = string.Format("{0}/{1}", Application.persistentDataPath, bkannounceFileName);
            }
            return mBkFilePath;
        }
	}

	private string mEncryptFilePath;

	private string encryptFilePath
	{
		get
        {
            if (string.IsNullOrEmpty(mEncryptFilePath))
            {
                mEncryptFilePath = string.Format("{0}/{1}", Application.persistentDataPath, encryptAnnounceFileName);
            }
            return mEncryptFilePath;
        }
	}

	/// <summary>
	/// Set by Init so repeated calls do not reload and overwrite the in-memory lists; cleared by
	/// ClearIsLoaded, and by DeleteSaveFile when a file existed, so the next Init re-reads the
	/// stored string.
	/// </summary>
	private bool isLoaded = false;

	/// <summary>
	/// When false, Save and SetAnnounceItems return at once, so queue changes stay in memory only.
	/// </summary>
	public bool isSave = true;


	/// <summary>
	/// Where a popup check runs; CheckPopupAnnounce serves HOME and DISCOVER and returns false for
	/// UNKNOWN, which PopupAnnounceItem passes to the shop popup.
	/// </summary>
	public enum eAnnouncePlace
	{
		HOME,
		DISCOVER,
		UNKNOWN,
	}

	public void ClearIsLoaded()
	{
		isLoaded = false;
	}

	/// <summary>
	/// In-memory queue of shop announcements filled by SetAnnounceItems and consumed from the
	/// front; Save does not write it, so Init never restores it.
	/// </summary>
	private List<AnnounceShop> mAnnounceItemList;

	[SerializeField]
	public List<AnnounceShop> announceItemList
	{
		get
		{
			if (mAnnounceItemList == null)
			{
				mAnnounceItemList       = new List<AnnounceShop>();
			}
			return (mAnnounceItemList);
		}
	}

	/// <summary>
	/// Each list below is saved under its own JSON key, and the keys do not follow the field names,
	/// e.g. reserveAnnounceCookWareIds is stored as "announcedCookWare"; Load and Save must use the
	/// same key per list. announcedCookItemIds is a permanent record of shop ids already queued,
	/// not a queue that gets popped.
	/// </summary>
	[SerializeField]
	private List<int> announcedCookItemIds;		// おすすめガイドに一回表示した道具のid
	[SerializeField]
	private List<int> reserveAnnounceCookWareIds;	// おすすめガイドの予約リスト
	[SerializeField]
	private List<int> reserveAnnounceGetRecipeIds;	// おすすめガイドの予約リスト
	[SerializeField]
	private List<int> reserveAnnounceSecretEggIds;	// おすすめガイドの予約リスト
	[SerializeField]
	private List<int> reserveAnnounceGetItemIds;	// おすすめガイドの予約リスト
	[SerializeField]
	private List<int> reserveAnnounceGetLunchBoxIds;	// おすすめガイドの予約リスト
	[SerializeField]
	private List<int> reserveAnnounceSystemOpenIds;	// おすすめガイドの予約リスト
	[SerializeField]
	private List<int> reserveAnnounceLevelup;	// おすすめガイドの予約リスト
	[SerializeField]
	private List<int> reserveAnnounceSilverComplete;	// おすすめガイドの予約リスト
	[SerializeField]
	private List<int> reserveAnnounceGoldComplete;	// おすすめガイドの予約リスト
	[SerializeField]
	private List<int> reserveAnnounceAchievementClear;	// おすすめガイドの予約リスト
	[SerializeField]
	private List<int> reserveAnnounceSilverEggExchange;	// おすすめガイドの予約リスト

	/// <summary>
	/// True while a popup opened by a place check is showing; read through IsAnnounce. Set by the
	/// OpenPopup helpers and the shop branches, cleared when a check finds nothing and by Init.
	/// </summary>
	private bool isAnnounceOpen = false;

	public void Init()
	{
		// isLoaded is set before reading, so a second Init does nothing even when the first one
		// fell back to CreateNew.
		if (isLoaded)
		{
			return;
		}
		isLoaded = true;

		string announceData = globalObject.saveLoad.StrAnnounce;
		if (string.IsNullOrEmpty(announceData))
		{
			CreateNew();
		}
		else
		{
			// The stored text must decode to a JSON object; any other JSON value gives null here
			// and falls back to fresh empty lists.
			object json = MiniJSON.Json.Deserialize(announceData);
			IDictionary announceDictionary = json as IDictionary;
			if (announceDictionary != null)
			{
				Load(announceDictionary);
			}
			else
			{
				CreateNew();
			}
		}

		isAnnounceOpen = false;
	}

	public void Load(IDictionary data)
	{
		// Each value in data is itself a JSON-encoded array string, decoded again by
		// LoadAnnounceList; a missing key yields an empty list.
		announcedCookItemIds    = LoadAnnounceList(data, "announcedCookItem");
		reserveAnnounceCookWareIds       = LoadAnnounceList(data, "announcedCookWare");
		reserveAnnounceGetRecipeIds      = LoadAnnounceList(data, "announcedRecipe");
		reserveAnnounceSecretEggIds      = LoadAnnounceList(data, "announcedSecretEgg");
		reserveAnnounceGetItemIds      = LoadAnnounceList(data, "announcedGetItem");
		reserveAnnounceGetLunchBoxIds = LoadAnnounceList(data, "announcedLunchBoxObject");
		reserveAnnounceSystemOpenIds = LoadAnnounceList(data, "announcedSystemOpen");
		reserveAnnounceLevelup = LoadAnnounceList(data, "announcedLevelup");
		reserveAnnounceSilverComplete = LoadAnnounceList(data, "announcedSilverComplete");
		reserveAnnounceGoldComplete = LoadAnnounceList(data, "announcedGoldComplete");
		reserveAnnounceAchievementClear = LoadAnnounceList(data, "announceAchievementClear");
		reserveAnnounceSilverEggExchange = LoadAnnounceList(data, "announceSilverEggExchange");
	}

	/// <summary>
	/// Double decoding: data[dicKey] holds text such as "[3,7]", which is parsed into an IList and
	/// each element converted through ToString and int.Parse, giving [3, 7]. A missing key or a
	/// value that is not a JSON array gives an empty list; a non-integer element makes int.Parse
	/// throw.
	/// </summary>
	private List<int> LoadAnnounceList(IDictionary data, string dicKey)
	{
		IList PerseList = null;
		List<int> AnnounceList = new List<int>();
		if (data.Contains(dicKey))
		{
			PerseList      = MiniJSON.Json.Deserialize(data[dicKey].ToString()) as IList;
			if (PerseList != null)
			{
				for (int i = 0; i < PerseList.Count; i++)
				{
					AnnounceList.Add(int.Parse(PerseList[i].ToString()));
				}
			}
		}

		return AnnounceList;
	}

	public void CreateNew()
	{
		// Builds the same two-level shape that Save writes, with every list empty, and routes it
		// through Load so fresh and restored state share one path. The silver egg exchange key has
		// no entry here, and LoadAnnounceList returns an empty list for it. Nothing is saved; the
		// empty state reaches the saveLoad string on the next Save.
		Dictionary<string, string> m = new Dictionary<string, string>();
		List<int> emptyList = new List<int>();
		m["announcedCookItem"]     = MiniJSON.Json.Serialize(emptyList);
		m["announcedCookWare"]     = MiniJSON.Json.Serialize(emptyList);
		m["announcedRecipe"]       = MiniJSON.Json.Serialize(emptyList);
		m["announcedSecretEgg"]    = MiniJSON.Json.Serialize(emptyList);
		m["announcedGetItem"]      = MiniJSON.Json.Serialize(emptyList);
		m["announcedSystemOpen"]   = MiniJSON.Json.Serialize(emptyList);
		m["announcedLevelup"]   = MiniJSON.Json.Serialize(emptyList);
		m["announcedSilverComplete"]   = MiniJSON.Json.Serialize(emptyList);
		m["announcedGoldComplete"]   = MiniJSON.Json.Serialize(emptyList);
		m["announcedLunchBoxObject"]   = MiniJSON.Json.Serialize(emptyList);
		m["announceAchievementClear"]   = MiniJSON.Json.Serialize(emptyList);
		string json = MiniJSON.Json.Serialize(m);
		Load(MiniJSON.Json.Deserialize(json) as IDictionary);
	}

	public void Save(bool is_bk_save = true)
	{
		if (!isSave) {
						return;
				}
		// Every list is encoded as its own JSON string and the map of strings is encoded again,
		// the shape Load expects.
		Dictionary<string, string> m = new Dictionary<string, string>();
		m["announcedCookItem"]     = MiniJSON.Json.Serialize(announcedCookItemIds);
		m["announcedCookWare"]     = MiniJSON.Json.Serialize(reserveAnnounceCookWareIds);
		m["announcedRecipe"]       = MiniJSON.Json.Serialize(reserveAnnounceGetRecipeIds);
		m["announcedSecretEgg"]    = MiniJSON.Json.Serialize(reserveAnnounceSecretEggIds);
		m["announcedGetItem"]      = MiniJSON.Json.Serialize(reserveAnnounceGetItemIds);
		m["announcedLunchBoxObject"]      = MiniJSON.Json.Serialize(reserveAnnounceGetLunchBoxIds);
		m["announcedSystemOpen"]   = MiniJSON.Json.Serialize(reserveAnnounceSystemOpenIds);
		m["announcedLevelup"]   = MiniJSON.Json.Serialize(reserveAnnounceLevelup);
		m["announcedSilverComplete"]   = MiniJSON.Json.Serialize(reserveAnnounceSilverComplete);
		m["announcedGoldComplete"]   = MiniJSON.Json.Serialize(reserveAnnounceGoldComplete);
		m["announceAchievementClear"]   = MiniJSON.Json.Serialize(reserveAnnounceAchievementClear);
		m["announceSilverEggExchange"]   = MiniJSON.Json.Serialize(reserveAnnounceSilverEggExchange);
		string json = MiniJSON.Json.Serialize(m);
		// The server save is requested only when the new text differs from the stored one, so
		// calls that change nothing, such as AnouncePop on an empty list, cost no request.
		if (globalObject.saveLoad.StrAnnounce != json)
		{
			globalObject.saveLoad.StrAnnounce = json;
			globalObject.saveLoad.ReqServerSave(true, false, true);
		}
	}

	/// <summary>
	/// Each of the three files is checked before deleting, and isLoaded is cleared only if at least
	/// one existed. An IO exception is logged as a warning and skips the remaining deletions.
	/// </summary>
	public void DeleteSaveFile() {
		try {
			if (File.Exists(filePath))
			{
				File.Delete(filePath);
				isLoaded = false;
			}
			if (File.Exists(bkfilePath))
			{
				File.Delete(bkfilePath);
				isLoaded = false;
			}
			if (File.Exists(encryptFilePath))
			{
				File.Delete(encryptFilePath);
				isLoaded = false;
			}
		} catch(System.Exception e) {
			Debug.LogWarning("UserAnnounce/DeleteSaveFile delete error! e=" + e.ToString());
		}
	}

	//広告ガイド用のレコードを作成してリストにためる
	public void SetAnnounceItems()
	{
		if (!isSave) {
						return;
				}

		// Walks the whole static shop table on each call; ids already in announcedCookItemIds are
		// skipped, so each shop id is queued at most once for the life of the saved data.
		s_shop_list.Record[] shopData = StaticDataLoader.s_ShopList.records;
		foreach (s_shop_list.Record data in shopData)
		{
			//開放対象じゃない
			if ((data.open_id == 0))
			{
				continue;
			}

			if (this.announcedCookItemIds.Contains(data.id))
			{
				continue;
			}

			// Unlock rules differ by category: tool and level-up shop items are checked by
			// globalObject.user, side dish and lunch box items by globalObject.userAchievement,
			// and other categories are never queued. A passing item is queued, recorded as
			// announced and flagged with a new icon.
			switch ((Constants.SHOP_CATEGORY)data.category)
			{
				case Constants.SHOP_CATEGORY.KitchenWare:	// 0, 道具ショップ
				case Constants.SHOP_CATEGORY.CookWareLevelUp:	// 1, レベルアップショップ
					if(!globalObject.user.IsConditionCheck(data)){
						continue;
					}
					this.announceItemList.Add(CreateAnnounceInfo(data));
					this.announcedCookItemIds.Add(data.id);
					globalObject.userNewIcon.AddCookItem(data.id);
					break;
				case Constants.SHOP_CATEGORY.Okazu:	// 2, おかずショップ
				case Constants.SHOP_CATEGORY.LunchBox:	// 3, お弁当ショップ
					if(!globalObject.userAchievement.IsConditionCheck(data)){
						continue;
					}
					this.announceItemList.Add(CreateAnnounceInfo(data));
					this.announcedCookItemIds.Add(data.id);
					globalObject.userNewIcon.AddCookItem(data.id);
					break;
				default:
					break;
			}
		}
		// Persists the user and new-icon data; the updated announcedCookItemIds list reaches the
		// announce string on the next Save call of this object.
		globalObject.user.Save(false, false);
		globalObject.userNewIcon.Save(true);
	}

	//広告ガイドを出す
	public bool PopupAnnounceItem()
	{
		// Shows only the front shop item, at the UNKNOWN place, and drops it from the queue; with
		// an empty queue it opens nothing and returns false.
		if (this.announceItemList.Count == 0)
		{
			return false;
		}

		GameObject win = Resources.Load<PopupAnnounceShop>("Panels/PopupAnnounceShop")
			.OpenByChildAndGetInstance();

        win.GetComponent<PopupAnnounceShop>().Init(announceItemList[0], eAnnouncePlace.UNKNOWN);
		announceItemList.RemoveAt(0);

		return true;
	}

	//おすすめガイドの情報を作成
	private AnnounceShop CreateAnnounceInfo(s_shop_list.Record shop_data)
	{
		AnnounceShop announce    = CreateAnnounceInfoCommon(shop_data);

		// The first switch picks the message appended to the item name: side dish and lunch box
		// records whose lunch box open_type is ACHIEVEMENT_CLEAR_SHOP_PURCHASE use the purchase
		// message, the rest of those two categories use the get message, and every other category
		// uses the purchase message.
		switch ((Constants.SHOP_CATEGORY)shop_data.category)
		{
		case Constants.SHOP_CATEGORY.Okazu:    // 2, おかずショップ
		case Constants.SHOP_CATEGORY.LunchBox: // 3, お弁当ショップ
			s_lunchbox_objects.Record lunchData = StaticDataLoader.GetLunchboxDataByID(shop_data.id);
			if (lunchData.open_type == (int)Constants.eLunchBoxObjectType.ACHIEVEMENT_CLEAR_SHOP_PURCHASE) {
				announce.explain   = StaticDataLoader.GetShopContentsName((Constants.SHOP_CATEGORY)shop_data.category, shop_data.id) + StaticDataLoader.GetCommonTextByKey("purchase_announce_msg");
			} else {
				announce.explain   = StaticDataLoader.GetShopContentsName((Constants.SHOP_CATEGORY)shop_data.category, shop_data.id) + StaticDataLoader.GetCommonTextByKey("get_announce_msg");
			}
			break;
		default:
			announce.explain   = StaticDataLoader.GetShopContentsName((Constants.SHOP_CATEGORY)shop_data.category, shop_data.id) + StaticDataLoader.GetCommonTextByKey("purchase_announce_msg");
			break;
		}

		// The second switch builds the sprite name from image_id with zero padding: image_id 7
		// gives "Itemkitchen07" for tool shops, and 12 gives "ItemBento0012" for side dish and
		// lunch box shops. Any other category logs an error and leaves spriteName null.
		switch ((Constants.SHOP_CATEGORY)shop_data.category)
		{
			case Constants.SHOP_CATEGORY.KitchenWare:	// 0, 道具ショップ
			case Constants.SHOP_CATEGORY.CookWareLevelUp:	// 1, レベルアップショップ
				announce.spriteName    = string.Format("Itemkitchen{0:D2}", shop_data.image_id);
				break;
			case Constants.SHOP_CATEGORY.Okazu:	// 2, おかずショップ
			case Constants.SHOP_CATEGORY.LunchBox:	// 3, お弁当ショップ
				announce.spriteName    = string.Format("ItemBento{0:D4}", shop_data.image_id);
				break;
			default:
				Debug.LogError("おかしなカテゴリー来た category = " + (Constants.SHOP_CATEGORY)shop_data.category);
				break;
		}
		return announce;
	}

	private AnnounceShop CreateAnnounceInfoCommon(s_shop_list.Record shop_data)
	{
		// Fills the fields shared by all categories: a fixed "NEW!" title, the price and the pay
		// type cast to PRICE_TYPE; the caller sets explain and spriteName.
		AnnounceShop record   = new AnnounceShop();
		record.name      = "NEW!";
		record.gp        = shop_data.price;
		record.priceType = (PRICE_TYPE)shop_data.pay_type;

		return record;
	}


	/// <summary>
	/// Adds id to the queue for the category unless it is already there, then saves. A category
	/// without a case queues nothing but still reaches Save, which makes no request when the text
	/// is unchanged.
	/// </summary>
	public void ReserveAnnounce(Constants.eAnnounceCategory category, int id = 0)
	{
		switch (category) {
		case Constants.eAnnounceCategory.COOKWARE_OPEN:
			AnouncePush(reserveAnnounceCookWareIds, id);
			break;
		case Constants.eAnnounceCategory.RECIPE_OPEN:
			AnouncePush(reserveAnnounceGetRecipeIds, id);
			break;
		case Constants.eAnnounceCategory.SECRET_EGG_OPEN:
			AnouncePush(reserveAnnounceSecretEggIds, id);
			break;
		case Constants.eAnnounceCategory.GET_ITEM:
			AnouncePush(reserveAnnounceGetItemIds, id);
			break;
		case Constants.eAnnounceCategory.GET_LUNCHBOX_OBJECT:
			AnouncePush(reserveAnnounceGetLunchBoxIds, id);
			break;
		case Constants.eAnnounceCategory.SYSTEM_OPEN:
			AnouncePush(reserveAnnounceSystemOpenIds, id);
			break;
		case Constants.eAnnounceCategory.LEVEL_UP:
			AnouncePush(reserveAnnounceLevelup, id);
			break;
		case Constants.eAnnounceCategory.RECIPE_COMPLETE_SILVER:
			AnouncePush(reserveAnnounceSilverComplete, id);
			break;
		case Constants.eAnnounceCategory.RECIPE_COMPLETE_GOLD:
			AnouncePush(reserveAnnounceGoldComplete, id);
			break;
		case Constants.eAnnounceCategory.CLEAR_ACHIEVEMENT:
			AnouncePush(reserveAnnounceAchievementClear, id);
			break;
		case Constants.eAnnounceCategory.SILVER_EGG_EXCHANGE:	// 銀卵交換アナウンス
			AnouncePush(reserveAnnounceSilverEggExchange, id);
			break;
		}

		Save ();
	}

	//先頭を返して、Listからも削除
	private int AnouncePop(List<int> list)
	{
		// -1 is the empty sentinel, and callers treat any negative result as no announcement, so
		// queued ids are expected to be zero or more. Save runs even when nothing was removed.
		int id = -1;
		if (list.Count >= 1)
		{
			id = list[0];
			list.RemoveAt(0);
		}

		Save ();

		return (id);
	}

	//Listに追加
	private void AnouncePush(List<int> list, int value)
	{
		// Duplicates are dropped, so each id appears at most once per list; AnouncePopDelete
		// relies on this and removes only the first match.
		if (!list.Contains(value))
		{
			list.Add (value);
		}
	}

	public bool IsAnnounce()
	{
		return isAnnounceOpen;
	}

	/// <summary>
	/// Whether the clear of this achievement still waits to be announced (its reward unclaimed).
	/// </summary>
	public bool IsReserveAchievementClear(int achievement_id)
	{
		return reserveAnnounceAchievementClear.Contains(achievement_id);
	}

	/// <summary>
	/// Opens at most one popup per call, taking the first non-empty queue in this order: level up,
	/// silver complete, gold complete, cookware, recipe, system open, secret egg, lunch box object,
	/// achievement clear, then the shop queue. The silver egg exchange queue is not served at this
	/// place. Each pop removes and saves the id before its popup opens, so a shown announcement is
	/// not offered again after a reload.
	/// </summary>
	private bool CheckPopupAnnounceDiscover(eAnnouncePlace place)
	{
		int id = -1;

		id = AnouncePop(reserveAnnounceLevelup);
		if (id >= 0)
		{
			OpenPopupAnnounce(Constants.eAnnounceCategory.LEVEL_UP, id, place);
			return true;
		}

		id = AnouncePop(reserveAnnounceSilverComplete);
		if (id >= 0)
		{
			OpenPopupAnnounce(Constants.eAnnounceCategory.RECIPE_COMPLETE_SILVER, id, place);
			return true;
		}

		id = AnouncePop(reserveAnnounceGoldComplete);
		if (id >= 0)
		{
			OpenPopupAnnounce(Constants.eAnnounceCategory.RECIPE_COMPLETE_GOLD, id, place);
			return true;
		}

		id = AnouncePop(reserveAnnounceCookWareIds);
		if (id >= 0)
		{
			OpenPopupAnnounce(Constants.eAnnounceCategory.COOKWARE_OPEN, id, place);
			return true;
		}

		id = AnouncePop(reserveAnnounceGetRecipeIds);
		if (id >= 0)
		{
			OpenPopupAnnounce(Constants.eAnnounceCategory.RECIPE_OPEN, id, place);
			return true;
		}

		id = AnouncePop(reserveAnnounceSystemOpenIds);
		if (id >= 0)
		{
			OpenPopupAnnounce(Constants.eAnnounceCategory.SYSTEM_OPEN, id, place);
			return true;
		}

		id = AnouncePop(reserveAnnounceSecretEggIds);
		if (id >= 0)
		{
			OpenPopupAnnounce(Constants.eAnnounceCategory.SECRET_EGG_OPEN, id, place);
			return true;
		}

		id = AnouncePop(reserveAnnounceGetLunchBoxIds);
		if (id >= 0)
		{
			OpenPopupAnnounceGet(Constants.eAnnounceCategory.GET_LUNCHBOX_OBJECT, id, place);
			return true;
		}

		id = AnouncePop(reserveAnnounceAchievementClear);
		if (id >= 0)
		{
			OpenPopupAnnounceAchievement(Constants.eAnnounceCategory.CLEAR_ACHIEVEMENT, id, place);
			return true;
		}

		//レアイベント取得等のアナウンスは順番を後回しにしているので移植して、いちばんこの下に書かれていること！
		if (this.announceItemList.Count > 0)
		{
			GameObject win = Resources.Load<PopupAnnounceShop>("Panels/PopupAnnounceShop")
                .OpenByChildAndGetInstance();

            win.GetComponent<PopupAnnounceShop>().Init(announceItemList[0], place);
			announceItemList.RemoveAt(0);
			isAnnounceOpen = true;
			return true;
		}

		isAnnounceOpen = false;
		return false;
	}

	/// <summary>
	/// Home uses its own order: system open, lunch box object, cookware, recipe, secret egg,
	/// achievement clear, the shop queue, and silver egg exchange last. Level up and recipe
	/// complete queues are served only by the DISCOVER check.
	/// </summary>
	private bool CheckPopupAnnounceHome(eAnnouncePlace place)
	{
		int id = -1;

		id = AnouncePop(reserveAnnounceSystemOpenIds);
		if (id >= 0)
		{
			OpenPopupAnnounce(Constants.eAnnounceCategory.SYSTEM_OPEN, id, place);
			return true;
		}

		id = AnouncePop(reserveAnnounceGetLunchBoxIds);
		if (id >= 0)
		{
			OpenPopupAnnounceGet(Constants.eAnnounceCategory.GET_LUNCHBOX_OBJECT, id, place);
			return true;
		}

		id = AnouncePop(reserveAnnounceCookWareIds);
		if (id >= 0)
		{
			OpenPopupAnnounce(Constants.eAnnounceCategory.COOKWARE_OPEN, id, place);
			return true;
		}

		id = AnouncePop(reserveAnnounceGetRecipeIds);
		if (id >= 0)
		{
			OpenPopupAnnounce(Constants.eAnnounceCategory.RECIPE_OPEN, id, place);
			return true;
		}

		id = AnouncePop(reserveAnnounceSecretEggIds);
		if (id >= 0)
		{
			OpenPopupAnnounce(Constants.eAnnounceCategory.SECRET_EGG_OPEN, id, place);
			return true;
		}

		id = AnouncePop(reserveAnnounceAchievementClear);
		if (id >= 0)
		{
			OpenPopupAnnounceAchievement(Constants.eAnnounceCategory.CLEAR_ACHIEVEMENT, id, place);
			return true;
		}

		//レアイベント取得等のアナウンスは順番を後回しにしているので移植して、いちばんこの下に書かれていること！
		if (this.announceItemList.Count > 0)
		{
			GameObject win = Resources.Load<PopupAnnounceShop>("Panels/PopupAnnounceShop")
                .OpenByChildAndGetInstance();

            win.GetComponent<PopupAnnounceShop>().Init(announceItemList[0], place);
			announceItemList.RemoveAt(0);
			isAnnounceOpen = true;
			Save();
			return true;
		}

		// Silver egg exchange is reached only once the shop queue is empty, so each pending shop
		// item delays it by one call.
		id = AnouncePop(reserveAnnounceSilverEggExchange);
		if (id >= 0)
		{
			OpenPopupAnnounce(Constants.eAnnounceCategory.SILVER_EGG_EXCHANGE, id, place);
			return true;
		}

		isAnnounceOpen = false;
		return false;
	}

	/// <summary>
	/// All these popups take one AnnounceData holding category and id; SILVER_EGG_EXCHANGE gets a
	/// dedicated panel, and every other category gets the generic PopupAnnounce panel.
	/// </summary>
	private void OpenPopupAnnounce(Constants.eAnnounceCategory category, int id, eAnnouncePlace place)
	{
		isAnnounceOpen = true;
		AnnounceData info = new AnnounceData();
		info.id			  = id;
		info.category	  = category;

		if (category == Constants.eAnnounceCategory.SILVER_EGG_EXCHANGE) {
			GameObject win = Resources.Load<PopupAnnounceSilverEggExchange>("Panels/PopupAnnounceSilverEggExchange").OpenByChildAndGetInstance();

			win.GetComponent<PopupAnnounceSilverEggExchange>().Init(info, place);
		} else {
			GameObject win = Resources.Load<PopupAnnounce>("Panels/PopupAnnounce")
				.OpenByChildAndGetInstance();
			win.GetComponent<PopupAnnounce>().Init(info, place);
		}

	}

	private void OpenPopupAnnounceGet(Constants.eAnnounceCategory category, int id, eAnnouncePlace place)
	{
		isAnnounceOpen = true;
		AnnounceData info = new AnnounceData();
		info.id			  = id;
		info.category	  = category;

		GameObject win = Resources.Load<PopupAnnounceGetLunchBoxObject>("Panels/PopupAnnounceGetLunchBoxObject")
			.OpenByChildAndGetInstance();
		win.GetComponent<PopupAnnounceGetLunchBoxObject>().Init(info, place);
	}

	private void OpenPopupAnnounceAchievement(Constants.eAnnounceCategory category, int id, eAnnouncePlace place)
	{
		isAnnounceOpen = true;
		AnnounceData info = new AnnounceData();
		info.id			  = id;
		info.category	  = category;

		// The prefab is loaded through its PopupController component, and the
		// PopupAnnounceAchievement component is then taken from the opened instance.
		GameObject win = Resources.Load<PopupController>("Panels/PopupAnnounceAchievement")
			.OpenByChildAndGetInstance();
		win.GetComponent<PopupAnnounceAchievement>().Init(info, place);
	}

	/// <summary>
	/// Entry point for place-based popups; returns true when a popup was opened. UNKNOWN opens
	/// nothing and leaves isAnnounceOpen unchanged.
	/// </summary>
	public bool CheckPopupAnnounce(eAnnouncePlace place)
	{
		switch (place) {
		case eAnnouncePlace.DISCOVER:
			return CheckPopupAnnounceDiscover (place);
		case eAnnouncePlace.HOME:
			return CheckPopupAnnounceHome(place);
		default:
			break;
		}
		return false;
	}

	//Listから削除
	public void DeleteAnnounce(Constants.eAnnounceCategory category, int id)
	{
		switch (category) {
		case Constants.eAnnounceCategory.CLEAR_ACHIEVEMENT:
			AnouncePopDelete(reserveAnnounceAchievementClear, id);
			break;
		default:
			break;
		}
	}

	//指定のIDを削除
	private void AnouncePopDelete(List<int> list, int id)
	{
		// Returns without saving when id is absent; otherwise removes the first match and saves
		// once.
		if (!list.Contains(id))
		{
			return;
		}

		for ( int i = 0; i < list.Count; i++)
		{
			if (list[i] != id)
			{
				continue;
			}
			list.RemoveAt(i);
			Save ();
			break;
		}
	}
}
