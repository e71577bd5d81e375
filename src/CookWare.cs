/*
 * Serializable data for unlock conditions and cook ware assets. Condition holds count thresholds
 * and lists of required ids, CookWareCondition pairs an id with a level, and CookWareData links an
 * id to recipe data, a prefab name and a list of grade items.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Condition
{
	// 条件を満たしていない場合に表示するテキスト
	public string explain;

	// 調理回数条件、調理回数がこの回数を超えていたら解放される。
	public int cookingCount;

	// 図鑑登録数条件、登録数がこの回数を超えていたら解放される
	public int dictionaryCount;


	// 必須調理器具条件
	public List<CookWareCondition> needCookWare = new List<CookWareCondition> ();

	// 必須物体
	public List<int> needSubCookWare = new List<int>();
	public List<int> needCookItem = new List<int>();
}


[System.Serializable]
public class CookWareCondition
{
	public int id;
	public int level;
}


[System.Serializable]
public class CookWareData : ScriptableObject{
	public int id;
	public CookWareRecipeData recipeData;
	public string prefabName = "(読み込むプレファブ)";
	public List<ShopItemBase> grade = new List<ShopItemBase>();
}
