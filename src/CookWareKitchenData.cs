/*
 * Each cookware's state is kept as a flat JSON object of strings. CreateNew or Init fills the
 * fields, and Save serializes them back. Save writes to the SaveLoad slot of the cookware type
 * held in cookWareId and asks for a server save only when the text differs from what is already
 * stored. The constructor's file paths play no part in this. Finish times come from UserServer's
 * clock and are stored as DateTime ticks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// One cookware's state: its unlocked recipes, what is cooking and when it finishes, and the
/// result of the last cook. Kept as JSON in the SaveLoad slot of its cookware type.
/// </summary>
public class CookWareKitchenData
{
	/// <summary>調理していない状態 (レシピ選択に戻った状態)</summary>
	public static class PROCESS_STATE
	{
		/// <summary>
		/// This is an alias, so a state compared with NOT_COOKING or with SELECT_RECIPE is the same
		/// value.
		/// </summary>
		public const HomeStateCooking.eCOOKING_STATE NOT_COOKING = HomeStateCooking.eCOOKING_STATE.SELECT_RECIPE;
	}

	/// <summary>
	/// These keys are shared by Save and Init. Renaming one stops existing saves from loading.
	/// </summary>
	const string SAVE_NAME_COOKWARE_ID = "cookWareId";
	const string SAVE_NAME_UNLOCK_RECIPE_IDS = "unlock_recipe_ids";
	const string SAVE_NAME_COOKING_STATE = "cooking_state";
	const string SAVE_NAME_COOKING_EGG_ID = "cookingEggId";
	const string SAVE_NAME_COOKING_RECIPE_ID = "cookingRecipeId";
	const string SAVE_NAME_COMPLETE_EGG_ID = "completeEggId";
	const string SAVE_NAME_FAILURE_ITEM_ID = "failure_item_id";
	const string SAVE_NAME_COOKING_RESULT = "cooking_result";
	const string SAVE_NAME_FINISH_TIME = "finishProcessingTime";
	const string SAVE_NAME_NEW_GET = "is_new_get";
	const string SAVE_NAME_COMPLETE_FLAG = "is_complete_flag";
	const string SAVE_NAME_AD_RETRY_FLAG = "is_ad_retry_flag";

	public int cookWareId;
	public List<int> unlock_recipe_ids = new List<int>();
	public HomeStateCooking.eCOOKING_STATE cooking_state;
	public int cookingEggId;
	public int cookingRecipeId;
	/// <summary>
	/// The same -1 is restored by CreateNew.
	/// </summary>
	public int completeEggId = -1;
	public int failure_item_id;
	public eROULETTE_ATTRIBUTE cooking_result;
	public bool is_new_get;
	public bool is_complete_flag;
	public bool is_ad_retry_flag;

	/// <summary>
	/// DateTime.MinValue is saved as ticks "0", which Init turns back into MinValue.
	/// </summary>
	DateTime mFinishProcessingTime = DateTime.MinValue;
	public DateTime finishProcessingTime
	{
		get { return mFinishProcessingTime; }
		set { mFinishProcessingTime = value; }
	}

	static GlobalObject globalObject
	{
		get { return GameObject.Find("Global").GetComponent<GlobalObject>(); }
	}

	/// <summary>
	/// Both paths are ignored. Fields keep their initial values until CreateNew or Init runs.
	/// </summary>
	public CookWareKitchenData(string filePath, string bkFilePath)
	{
		// The data lives in the SaveLoad slot of its cookware (Save), not in these files.
	}

	/// <summary>調理器具(1..4)の新しいデータにする</summary>
	public void CreateNew(int cookWareType)
	{
		cookWareId = cookWareType;
		unlock_recipe_ids = new List<int>();
		cooking_state = PROCESS_STATE.NOT_COOKING;
		cookingEggId = 0;
		cookingRecipeId = 0;
		completeEggId = -1;
		failure_item_id = 0;
		cooking_result = default(eROULETTE_ATTRIBUTE);
		finishProcessingTime = DateTime.MinValue;
		is_new_get = false;
		is_complete_flag = false;
		is_ad_retry_flag = false;
	}

	/// <summary>保存データ(JSONを解いた辞書)から読み込む</summary>
	public void Init(IDictionary dic)
	{
		// Every key must be present and parsable, or Init throws partway, leaving the fields
		// assigned before the failure already changed.
		cookWareId = ToInt(dic[SAVE_NAME_COOKWARE_ID]);
		unlock_recipe_ids = new List<int>();
		// Save serializes the recipe list to its own JSON text inside the outer object, so it is
		// parsed a second time here. ToInt reads each boxed number through its text.
		foreach (object id in (IList)Json.Deserialize(dic[SAVE_NAME_UNLOCK_RECIPE_IDS].ToString())) {
			unlock_recipe_ids.Add(ToInt(id));
		}
		cooking_state = (HomeStateCooking.eCOOKING_STATE)ToInt(dic[SAVE_NAME_COOKING_STATE]);
		cookingEggId = ToInt(dic[SAVE_NAME_COOKING_EGG_ID]);
		cookingRecipeId = ToInt(dic[SAVE_NAME_COOKING_RECIPE_ID]);
		completeEggId = ToInt(dic[SAVE_NAME_COMPLETE_EGG_ID]);
		failure_item_id = ToInt(dic[SAVE_NAME_FAILURE_ITEM_ID]);
		cooking_result = (eROULETTE_ATTRIBUTE)ToInt(dic[SAVE_NAME_COOKING_RESULT]);
		// Only ticks are stored, so the DateTime comes back with an unspecified Kind.
		finishProcessingTime = new DateTime(long.Parse(dic[SAVE_NAME_FINISH_TIME].ToString()));
		// bool.Parse reads the "True" or "False" that bool.ToString wrote in Save.
		is_new_get = bool.Parse(dic[SAVE_NAME_NEW_GET].ToString());
		is_complete_flag = bool.Parse(dic[SAVE_NAME_COMPLETE_FLAG].ToString());
		is_ad_retry_flag = bool.Parse(dic[SAVE_NAME_AD_RETRY_FLAG].ToString());
	}

	static int ToInt(object value)
	{
		return int.Parse(value.ToString());
	}

	/// <summary>調理中(完了して受け取り待ちを含む)か</summary>
	public bool IsCooking()
	{
		// This depends on enum order: every state from START_GUDETAMA_EFF up to, but not
		// including, POPUP_DICSCOVER counts as cooking.
		return cooking_state >= HomeStateCooking.eCOOKING_STATE.START_GUDETAMA_EFF &&
		       cooking_state < HomeStateCooking.eCOOKING_STATE.POPUP_DICSCOVER;
	}

	/// <summary>今から seconds 秒後に調理が終わるようにする</summary>
	public void SetFinishProcessingTime(int seconds)
	{
		// For example, seconds = 90 sets the finish to the server's current time plus 1 minute 30
		// seconds.
		finishProcessingTime = UserServer.GetNowDataTime().AddSeconds(seconds);
	}

	/// <summary>内容が変わっていれば調理器具のスロットに書いてサーバーセーブを依頼する</summary>
	public void Save(bool is_bk_save = false)
	{
		// Every value is a string, so Init must parse each one back.
		var dic = new Dictionary<string, string>();
		dic[SAVE_NAME_COOKWARE_ID] = cookWareId.ToString();
		dic[SAVE_NAME_UNLOCK_RECIPE_IDS] = Json.Serialize(unlock_recipe_ids);
		dic[SAVE_NAME_COOKING_STATE] = ((int)cooking_state).ToString();
		dic[SAVE_NAME_COOKING_EGG_ID] = cookingEggId.ToString();
		dic[SAVE_NAME_COOKING_RECIPE_ID] = cookingRecipeId.ToString();
		dic[SAVE_NAME_COMPLETE_EGG_ID] = completeEggId.ToString();
		dic[SAVE_NAME_FAILURE_ITEM_ID] = failure_item_id.ToString();
		dic[SAVE_NAME_COOKING_RESULT] = ((int)cooking_result).ToString();
		dic[SAVE_NAME_FINISH_TIME] = finishProcessingTime.Ticks.ToString();
		dic[SAVE_NAME_NEW_GET] = is_new_get.ToString();
		dic[SAVE_NAME_COMPLETE_FLAG] = is_complete_flag.ToString();
		dic[SAVE_NAME_AD_RETRY_FLAG] = is_ad_retry_flag.ToString();

		string str = Json.Serialize(dic);
		SaveLoad saveLoad = globalObject.saveLoad;
		// The new text is compared with the stored text. When nothing changed, neither the slot
		// write nor the server save request happens, so repeated Save calls cost only the
		// serialization.
		if (saveLoad.GetStrUserItemsCookware((Constants.CookWareType)cookWareId) != str) {
			saveLoad.SetStrUserItemsCookware((Constants.CookWareType)cookWareId, str);
			saveLoad.ReqServerSave(true, false, true);
		}
	}
}
