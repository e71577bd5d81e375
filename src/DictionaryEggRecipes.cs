/*
 * Builds the recipe view of the egg dictionary. For each cook ware type from
 * Constants.CookWareType.Min up to but not including Max, it takes that cook ware's recipes and
 * gives each recipe its own titled grid of egg buttons. Init clears earlier children, caches the
 * egg table, resets mGridPos and then calls CreateDictionaryButton once per cook ware. Because
 * mGridPos keeps moving down across all calls, the blocks of every cook ware form one continuous
 * column. Each block is titled with the cook ware name followed by the recipe name and gets a gold
 * or silver completion mark, or none, from the player's dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DictionaryEggRecipes : GMonoBehaviour
{
    //図鑑リストの初期座標
    private const float START_DISPLACE_Y_POS = 210.0f;
    /// <summary>
    /// Gap after each recipe block; unlike the category view, the row offset below is only added
    /// for rows after the first.
    /// </summary>
    private const float FIRST_DISPLACE_Y_POS = -260.0f;
    //図鑑リストのタイトルからの Y 移動座標
    private const float DISPLACE_Y_POS = -150.0f;

    private const string SPR_NAME_COMP_GOLD = "DictionaryGold";
    private const string SPR_NAME_COMP_SILVER = "DictionarySilver";

    private s_egg.Record[] eggDatas;
    //現在のリストの Y 座標メンバ
    private float mGridPos;

    public void Init()
    {
        //子を消す
        DestroyGridChildren();

        eggDatas = StaticDataLoader.GetEggDatas();

        mGridPos = START_DISPLACE_Y_POS;
        // mGridPos is not reset between iterations, so one cook ware's blocks start where the
        // previous cook ware's ended.
        for( int i = (int)Constants.CookWareType.Min; i < (int)Constants.CookWareType.Max; ++i )
        {
            CreateDictionaryButton(StaticDataLoader.GetReipeDatasByCookWareId(i, -1));            
        }
    }

	public void ResetPosition()
    {
        this.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// レシピ名称から画像、名前のセットを作ってその子に図鑑用セルを作り配置
    /// </summary>
    /// <param name="recipe_datas">画像、データを含んだ配列</param>
    void CreateDictionaryButton(s_cooking_recipes.Record[] recipe_datas)
    {
        // リソースを取る為 
        UnityEngine.Object gridLoad = Resources.Load("Scenes/Dictionary/RecipGridSet");
        // Loaded once per call, that is once per cook ware type, and instantiated once per recipe
        // and once per egg.
        UnityEngine.Object cellLoad = Resources.Load("Scenes/Dictionary/ButtonDictionaryEgg");

        foreach (s_cooking_recipes.Record recipe in recipe_datas)
        {
            // レシピ名称によってつかまれるセルのデータを用意
            s_egg.Record[] egg_data = StaticDataLoader.GetEggDatasByRecipeId(recipe.recipe_id, -1, false, false);
            // Both start true and are only cleared in the egg loop, so a recipe with no eggs keeps
            // both true and takes the gold sprite.
            bool all_discovered = true;
            bool all_voices_heard = true;

            // セルを入れる個別のグリッドを作る
            GameObject grid = Instantiate(gridLoad) as GameObject;
            grid.transform.parent = transform;
            grid.transform.localPosition = new Vector3( -250, mGridPos, 0 );
            grid.transform.localScale = Vector3.one;
            UIGrid grid_cmp = grid.transform.FindChild("Grid").GetComponent<UIGrid>();

            //レシピ名称を書き込むオブジェクトにレシピの名前をセットしておく
            UILabel name_label = grid.transform.FindChild("RecipeTitle").GetComponent<UILabel>();
            //調理器具名とレシピ名称をつなげてセット
            string recipeName = StaticDataLoader.GetCookwareNameById(recipe.coock_ware);
            // The cook ware name and the recipe name are joined with no separator.
            recipeName += StaticDataLoader.GetRecipeNameByRecipeId(recipe.recipe_id);
            name_label.text = recipeName;

            foreach (s_egg.Record record in egg_data)
            {
                //セルをつくってグリッド化する
                GameObject button = Instantiate(cellLoad) as GameObject;
                button.transform.parent = grid_cmp.transform;

                // 解放されているか
                bool is_unlocked = false;
                // Unlock here depends only on this block's recipe, so every cell in one block gets
                // the same state; egg ids 0 and 1 get no special case, unlike the category and
                // all-eggs views.
                if (recipe.is_event == 1)
                {
                    is_unlocked = true;
                }
                else
                {
                    // coock_ware ids are one higher than cookWareDatas indices, e.g. coock_ware 1
                    // reads cookWareDatas[0].
                    is_unlocked = globalObject.userItems.cookWareDatas[recipe.coock_ware - 1].unlock_recipe_ids.Contains(recipe.recipe_id);
                } 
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
                    // Cleared when the egg is undiscovered or when either of its unique voices has
                    // not been said, so this flag staying true implies all_discovered is true as
                    // well.
                    all_voices_heard = false;
                }
            }

            // 星マークチェック
            if ( all_discovered && all_voices_heard )
            {
                // Only the sprite name is set on the gold and silver paths; the mark's active
                // state stays as the prefab left it.
                grid.transform.FindChild("RecipeComp").GetComponent<UISprite>().spriteName = SPR_NAME_COMP_GOLD;
            }
            else
            {
                if ( all_discovered && !all_voices_heard )
                {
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
            // Integer division makes this the count of full rows of three, so blocks with 0 to 2
            // eggs add no row offset. For example, 3 eggs add (1 - 1) × -150 = 0, 4 eggs add 1 ×
            // -150, 6 eggs add -150 and 7 eggs add -300, which is one -150 step per row after the
            // first.
            if (Mathf.Floor(egg_data.Length / 3) >= 1)
            {
                //行数＊１行移動した量を足す
                if (egg_data.Length % 3 == 0)
                {
                    mGridPos += (Mathf.Floor(egg_data.Length / 3) - 1) * DISPLACE_Y_POS;
                }
                else
                {
                    mGridPos += Mathf.Floor(egg_data.Length / 3) * DISPLACE_Y_POS;
                }
            }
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
        // Linear scan of the table cached by Init; the first match is returned.
        for (int i = 0; i < eggDatas.Length; i++)
        {
            if (id == eggDatas[i].egg_id)
                return eggDatas[i];
        }
		// An unknown id logs an error and returns null.
		Debug.LogError("Not_Found_Egg Need_Check_Deta");
		return null;
    }

	//子のオブジェクトを削除
    void DestroyGridChildren()
    {
        Transform gTransform = transform;

        // Destroy is deferred to the end of the frame, so childCount stays fixed while looping;
        // each child is deactivated first so it vanishes at once.
        for (int i = 0; i < gTransform.childCount; ++i)
        {//見えなくして消す
            gTransform.GetChild(i).gameObject.SetActive(false);
            Destroy(gTransform.GetChild(i).gameObject);
        }
    }
    
    
    void ChangeDictionaryTab()
    {
        // Hides this list's parent and activates the TabAll sibling under the grandparent.
        transform.parent.gameObject.SetActive(false);
        transform.parent.parent.FindChild("TabAll").gameObject.SetActive(true);
    }
}
