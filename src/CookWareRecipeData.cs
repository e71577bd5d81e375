/*
 * Recipe data edited in the Inspector. A CookWareRecipeData asset lists Recipe entries. Each entry
 * has an unlock Condition, a completion Present and an array of CreateRate rows. Each row gives an
 * egg id's draw rate, its maximum rate, a roulette attribute, a cooking time and a GP cost.
 */
using UnityEngine;
using System.Linq; // LINQ:C#用ライブラリ
using System.Collections.Generic;

[System.Serializable]
public class CreateRate{
	[Tooltip("ぐでたまID")]
	public int eggId;
	[Tooltip("使用しません")]
	public int weight;
	[Tooltip("属しているレシピのID")]
	public int recipeId;
	[Tooltip("抽選率")]
	public int rate;
	[Tooltip("最大抽選率")]
	public int maxRate;
	[Tooltip("ルーレット演出どれ使う?")]
	public eROULETTE_ATTRIBUTE attribute;
	[Tooltip("調理時間")]
	public double needSecond;
	[Tooltip("調理に必要なGP")]
	public double needGP;

}

[System.Serializable]
public class Recipe{
	[Tooltip("レシピID")]
	public int id;
	[Tooltip("レシピ名")]
	public string recipeName = "Name";
	public string EquipName = "EquipName";
	public CreateRate[] gudetama;
	public double needSecond;
	public Condition condition;

	public Present compPresent;
}


[System.Serializable]
public class CookWareRecipeData : ScriptableObject{
	public List<Recipe> recipeList;
}
