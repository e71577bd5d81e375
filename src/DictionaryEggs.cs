/*
 * Builds the all-eggs view of the dictionary: one egg button per record of the full egg table in a
 * single UIGrid, plus a title label and a discovered-count label that live two levels up in the
 * hierarchy. Init rebuilds everything on each call, clearing the grid before adding cells. The
 * grid and both labels are found by path on first use and cached in fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DictionaryEggs : GMonoBehaviour
{
    UIGrid mGrid;
    UIGrid grid
    {
        get
        {
            // Unity's overloaded == also reports a destroyed component as null, so the path lookup
            // reruns in that case as well.
            if (mGrid == null)
                mGrid = transform.FindChild("Grid").GetComponent<UIGrid>();
            return mGrid;
        }
    }

    UILabel mDiscoverTitleLabel;
    UILabel discoverTitleLabel
    {
        get
        {
            if (mDiscoverTitleLabel == null)
                mDiscoverTitleLabel = transform.parent.parent.FindChild("DiscoverCount/LabelTitle").GetComponent<UILabel>();
            return mDiscoverTitleLabel;
        }
    }

    UILabel mDiscoverCountLabel;
    UILabel discoverCountLabel
    {
        get
        {
            if (mDiscoverCountLabel == null)
                mDiscoverCountLabel = transform.parent.parent.FindChild("DiscoverCount/LabelDiscoverCount").GetComponent<UILabel>();
            return mDiscoverCountLabel;
        }
    }
    private s_egg.Record[] eggDatas;

    public void Init()
    {
        eggDatas = StaticDataLoader.GetEggDatas();

        CreateDictionaryButton();

        discoverTitleLabel.text = StaticDataLoader.GetCommonTextByKey("discoverTitle");
        // Shows discovered adults against all egg records; for example, 12 entries in dicAdults
        // and 40 records give "12 / 40".
        discoverCountLabel.text = globalObject.userDictionary.dicAdults.Count + " / " + eggDatas.Length;
    }

	public void ResetPosition()
    {
        this.GetComponent<UIScrollView>().ResetPosition();
    }

    void CreateDictionaryButton()
    {
        // 子表示要素を空に
        DestroyGridChildren();

        // リソースを取る為 
        UnityEngine.Object load = Resources.Load("Scenes/Dictionary/ButtonDictionaryEgg");

        foreach (s_egg.Record record in eggDatas)
        {
            // 解放されているか
            bool isClear = false;
            // egg_mstのid == 0はデータなしの仕様
            // レシピ0はデータなし
            // egg_mstのid == 1は該当なし
            if (record.egg_id <= 1
             || record.recipe_id <= 0)
            {
                // Egg ids 0 and 1 and recipe ids of 0 or below skip the recipe lookup and count as
                // unlocked.
                isClear = true;
            }
            else
            {
                s_cooking_recipes.Record recipe_data = StaticDataLoader.GetRecipeDataByRecipeId(record.recipe_id);
                // Cook ware ids are one above cookWareDatas indices.
                int cook_ware_index = recipe_data.coock_ware - 1;
                if (recipe_data.is_event == 1)
                {
                    // Event recipes are unlocked regardless of the player's cook ware data.
                    isClear = true;
                }
                else
                {
                    isClear = globalObject.userItems.cookWareDatas[cook_ware_index].unlock_recipe_ids.Contains(record.recipe_id);
                }
            }

            GameObject button = Instantiate(load) as GameObject;
            button.transform.parent = grid.transform;
            // Unlike the category view, the cell is given the table record itself.
            button.GetComponent<ButtonDictionaryEgg>().Init(record, isClear);
        }

        // Reposition runs once after all cells are added. Destroy of old cells is deferred until
        // the frame ends, so they were detached from the grid first and are not laid out.
        grid.Reposition();
    }

    void DestroyGridChildren()
    {
        // Walking from the last index down keeps the remaining indices valid while each detach
        // lowers childCount.
        for (int i = grid.transform.childCount - 1; i >= 0; --i)
        {
            Transform child = grid.transform.GetChild(i);
            child.parent = null;
            Destroy(child.gameObject);
        }
    }
    
    
    void ChangeDictionaryTab()
    {
        transform.parent.gameObject.SetActive(false);
        // Hides this list's parent and activates the TabRecipe sibling under the grandparent.
        transform.parent.parent.FindChild("TabRecipe").gameObject.SetActive(true);
    }
}
