/*
 * Builds the category view of the egg dictionary. For each achievement category it instantiates a
 * titled grid prefab under this object and fills it with one egg button per egg in that category.
 * It then marks the grid with a gold or silver completion sprite, or hides the mark. Init must run
 * first: it clears old children, caches the full egg table and resets mGridPos, which
 * CreateDictionaryButton moves downward block by block so each category sits below the previous
 * one. Unlock state comes from static recipe data plus the player's cook ware data, and completion
 * comes from the player's dictionary of discovered adults and heard lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DictionaryEggCategories : GMonoBehaviour
{
    //図鑑リストの初期座標
    private const float START_DISPLACE_Y_POS = 210.0f;
    /// <summary>
    /// Fixed gap added after every category block, on top of the per-row offset below.
    /// </summary>
    private const float FIRST_DISPLACE_Y_POS = -80.0f;
    //図鑑リストのタイトルからの Y 移動座標
    private const float DISPLACE_Y_POS = -160.0f;

    private const string SPR_NAME_COMP_GOLD = "DictionaryGold";
    private const string SPR_NAME_COMP_SILVER = "DictionarySilver";

    /// <summary>
    /// Full egg table cached by Init; in this class only GetEggById reads it.
    /// </summary>
    private s_egg.Record[] eggDatas;
    //現在のリストの Y 座標メンバ
    private float mGridPos;

    public void Init()
    {
        //子を消す
        DestroyGridChildren();

        eggDatas = StaticDataLoader.GetEggDatas();

        // mGridPos is reset before building so a second Init lays blocks out from the top again
        // instead of continuing below the old ones.
        mGridPos = START_DISPLACE_Y_POS;
        CreateDictionaryButton(StaticDataLoader.s_AchievementCategoryName.records);
    }

    public void ResetPosition()
    {
        // Needs a UIScrollView on this same object; it returns the scrolled list to its starting
        // position.
        this.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// カテゴリ名称から画像、名前のセットを作ってその子に図鑑用セルを作り配置
    /// </summary>
    /// <param name="categories">カテゴリ名称を含んだ配列</param>
    void CreateDictionaryButton(s_achievement_category_name.Record[] categories)
    {
        // リソースを取る為 
        UnityEngine.Object gridLoad = Resources.Load("Scenes/Dictionary/CategoryGridSet");
        // Both prefabs are loaded once per call and instantiated once per category and once per
        // egg.
        UnityEngine.Object cellLoad = Resources.Load("Scenes/Dictionary/ButtonDictionaryEgg");

        // Each pass appends one block and then lowers mGridPos by 80 plus 160 per started row of
        // three cells; for 4 eggs that is -80 + 2 × -160 = -400, so a block starting at 210 is
        // followed by one at -190.
        foreach (s_achievement_category_name.Record value in categories)
        {
            // カテゴリによってつかまれるセルのデータを用意
            s_egg.Record[] egg_data = StaticDataLoader.GetEggDatasByCategoryId(value.achievement_category_id);
            // Both flags start true and are only cleared inside the egg loop, so a category with
            // no eggs keeps both true and gets the gold mark.
            bool all_discovered = true;
            bool all_voices_heard = true;

            // セルを入れる個別のグリッドを作る
            GameObject grid = Instantiate(gridLoad) as GameObject;
            // Parenting under this object and then setting local position and unit scale places
            // the block in list space; X is fixed at -250 and Y is the running mGridPos.
            grid.transform.parent = transform;
            grid.transform.localPosition = new Vector3(-250, mGridPos, 0);
            grid.transform.localScale = Vector3.one;
            UIGrid grid_cmp = grid.transform.FindChild("Grid").GetComponent<UIGrid>();

            //カテゴリ名称を書き込むオブジェクトを取得
            UILabel name_label = grid.transform.FindChild("LabelTitle").GetComponent<UILabel>();
            //カテゴリ名称をセット
            name_label.text = value.text;

            foreach (s_egg.Record record in egg_data)
            {
                //セルをつくってグリッド化する
                GameObject button = Instantiate(cellLoad) as GameObject;
                button.transform.parent = grid_cmp.transform;

                // 解放されているか
                bool is_unlocked = false;
                // egg_mstのid == 1は該当なし
                // egg_mstのid == 0はデータなしの仕様
                // レシピ0はデータなし
                if (record.egg_id <= 1 ||
                    record.recipe_id <= 0)
                {
                    // Egg ids 0 and 1 and recipe ids of 0 or below have no recipe to check, so
                    // these cells are shown as unlocked.
                    is_unlocked = true;
                }
                else
                {
                    s_cooking_recipes.Record recipe_data = StaticDataLoader.GetRecipeDataByRecipeId(record.recipe_id);
                    // Cook ware ids map to cookWareDatas indices one lower, e.g. coock_ware 2
                    // reads cookWareDatas[1].
                    int cook_ware_index = recipe_data.coock_ware - 1;
                    if (recipe_data.is_event == 1)
                    {
                        // Event recipes count as unlocked without consulting the player's cook
                        // ware data.
                        is_unlocked = true;
                    }
                    else
                    {
                        is_unlocked = globalObject.userItems.cookWareDatas[cook_ware_index].unlock_recipe_ids.Contains(record.recipe_id);
                    }
                }
                // The cell is initialized with the record looked up again by id from
                // StaticDataLoader, not with the category's own record.
                button.GetComponent<ButtonDictionaryEgg>().Init(StaticDataLoader.GetEggDataById(record.egg_id), is_unlocked);

                // 全パーツを探す
                // 未発見が一つでもあればfalse
                if(!globalObject.userDictionary.dicAdults.ContainsKey(record.egg_id))
                {
                    all_discovered = false;
                }

                // セリフを探す
                if (!globalObject.userDictionary.dicAdults.ContainsKey(record.egg_id)
                    || !globalObject.userDictionary.IsSayIdentitySerif( record.egg_id, record.unique_voice ) || !globalObject.userDictionary.IsSayIdentitySerif( record.egg_id, record.unique_rare_voice ) )
                {
                    // Cleared when the egg is undiscovered or either its unique voice or its
                    // unique rare voice has not been said, so all_voices_heard staying true
                    // implies all_discovered is also true.
                    all_voices_heard = false;
                }

            }

            // 星マークチェック
            if ( all_discovered && all_voices_heard )
            {
                grid.transform.FindChild("RecipeComp").gameObject.SetActive(true);
                grid.transform.FindChild("RecipeComp").GetComponent<UISprite>().spriteName = SPR_NAME_COMP_GOLD;
            }
            else
            {
                // Reached only when the flags are not both true; since heard implies discovered,
                // this branch means every egg is discovered but some line is missing, which gets
                // silver.
                if ( all_discovered && !all_voices_heard )
                {
                    grid.transform.FindChild("RecipeComp").gameObject.SetActive(true);
                    grid.transform.FindChild("RecipeComp").GetComponent<UISprite>().spriteName = SPR_NAME_COMP_SILVER;
                }
                else
                {
                    // Any undiscovered egg hides the mark.
                    grid.transform.FindChild("RecipeComp").gameObject.SetActive(false);
                }
            }

            // 次リストの開始点を調整
            mGridPos += FIRST_DISPLACE_Y_POS;
            //行数分の移動量を足す
            mGridPos += Mathf.Ceil(egg_data.Length / 3.0f) * DISPLACE_Y_POS;
            //並びなおす
            grid_cmp.Reposition();
        }
    }

    /// <summary>
    /// 図鑑データから卵のデータを返却
    /// </summary>
    /// <returns>図鑑から存在しないid値が着た場合nullを返却</returns>
    s_egg.Record GetEggById(int id)
    {
        // Linear scan over the table cached by Init; the first record with a matching egg_id is
        // returned.
        for (int i = 0; i < eggDatas.Length; i++)
        {
            if (id == eggDatas[i].egg_id)
                return eggDatas[i];
        }
		// An id not in the table logs an error and returns null, so callers must handle null.
		Debug.LogError("Not_Found_Egg Need_Check_Deta");
		return null;
    }

    //子のオブジェクトを削除
    void DestroyGridChildren()
    {
        Transform gTransform = transform;

        // Destroy only takes effect at the end of the frame, so childCount does not shrink during
        // the loop and each index still names an existing child; deactivating first hides it right
        // away.
        for (int i = 0; i < gTransform.childCount; ++i)
        {//見えなくして消す
            gTransform.GetChild(i).gameObject.SetActive(false);
            Destroy(gTransform.GetChild(i).gameObject);
        }
    }


    void ChangeDictionaryTab()
    {
        // Hides this list's parent and shows the sibling named TabAll under the grandparent.
        transform.parent.gameObject.SetActive(false);
        transform.parent.parent.FindChild("TabAll").gameObject.SetActive(true);
    }
}
