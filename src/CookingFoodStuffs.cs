/*
 * Builds the ingredient objects shown on a utensil. For each ingredient id of an egg, it
 * instantiates the FoodStuff prefab, places it using the utensil's static position table, and
 * starts its entry animation with a growing delay. Awake must run before Init, because Init adds
 * every object to the list that ClearFoodStuff later destroys and empties.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 食材のオブジェクトを管理するメインオブジェクトです。
/// 食材の位置は外部から取得をして表示します。
/// </summary>
public class CookingFoodStuffs : MonoBehaviour
{
	//==========================================================================
	// 変数
	//==========================================================================

	/// <summary>
	/// 食材の位置を保有しているクラスです。
	/// </summary>
	s_food_stuff_positions.Record[] cookingFoodStuffPositions;

	/// <summary>
	/// 作成した食材オブジェクト格納して置くリストです。
	/// </summary>
	List<GameObject>	foodStuffObjectList;



	void Awake()
	{
		// 各変数を初期化する。
		foodStuffObjectList	=	new	List<GameObject>();

	}

	/// <summary>
	/// 外部より食材識別コードをメソッドから受け取り、これを元に
	/// 作成と食材の割り当てを行うメソッド
	/// </summary>
	/// <param name="eggId">食材識別コード</param>
	/// <param name="cookWareId">調理器具の識別コード</param>
	/// <param name="isAlreadyCooking">調理中かどうか</param>
	public void Init( int eggId , int cookWareId , bool isAlreadyCooking )
	{
		// 食材位置情報を更新する。
		cookingFoodStuffPositions	=	StaticDataLoader.GetFoodStuffPositionByID (cookWareId);

		// 食材が落ちるタイミングを遅らせるためにインクリメントしていくモノが必要
		float secound = 0.0f;

		// 食材の生成を行ってそれをもとに割り当てをします
		UnityEngine.Object foodStuffPrefab	=	Resources.Load ("Scenes/Home/CookingUI/FoodStuff");
		// Ingredient i uses position record i, so the utensil's position table needs at least as
		// many records as the egg has ingredients, or indexing throws.
		int[] lump	=	StaticDataLoader.GetFoodStuffByEggId (eggId);
		for(int i = 0; i < lump.Length; ++i)
		{
			// 食材識別コードを取得する。
			int foodStuffId	=	lump[i];

			// 食材オブジェクトを作成する。
			GameObject foodStuffObject	=	(GameObject)Instantiate(foodStuffPrefab);
			Transform foodStuffTransform	=	foodStuffObject.transform;
			foodStuffTransform.parent	=	transform;
			foodStuffTransform.localScale	=	Vector3.one;
			// The Vector2 is converted to a Vector3 with a z of 0.
			foodStuffTransform.localPosition	=	new	Vector2 (cookingFoodStuffPositions[i].x,cookingFoodStuffPositions[i].y);

			var uiSprite	=	foodStuffTransform.GetComponentInChildren<UISprite>();
			uiSprite.depth	=	cookingFoodStuffPositions[i].depth;

			// 表示位置によってアニメーションの種類を変更
			FoodStuff.AnimeType animeType	=	FoodStuff.AnimeType.SetRight;
			// Ingredients left of the parent's centre use SetLeft and the rest use SetRight. If
			// cooking is already under way, Idle overrides both.
			if( foodStuffTransform.localPosition.x < 0.0f ) 
				animeType	=	FoodStuff.AnimeType.SetLeft;

			if( isAlreadyCooking )
				animeType	=	FoodStuff.AnimeType.Idle;

			// 食材生成
			var foodStuff	=	foodStuffObject.GetComponent<FoodStuff>();
			foodStuff.Init(foodStuffId, animeType, secound);
			// Each ingredient starts one step later than the one before: 0, then d, then 2d, where
			// d is DELAY_FOODSTUFF_ENTRY_SECOND.
			secound += Constants.DELAY_FOODSTUFF_ENTRY_SECOND;

			// 管理用リストに追加する
			foodStuffObjectList.Add(foodStuffObject);
		}
	}

	/// <summary>
	/// 生成している食材の削除を行います
	/// </summary>
	public void ClearFoodStuff()
	{
		// Init never clears the list itself, so calling Init twice without ClearFoodStuff leaves
		// both sets of objects on screen.
		foreach( var foodStuff in foodStuffObjectList )
			Destroy(foodStuff);

		foodStuffObjectList.Clear();
	}

	#region	委譲

	void Update () {
	
	}

	#endregion
}
