/*
 * Tracks ids of hidden recipes that open through achievements and are not open yet. Init collects
 * them from static recipe data. CheckPopupAnnounceIds picks the ids whose linked achievement check
 * passes, reserves an announcement for each of their eggs, and removes them, so each recipe is
 * announced only once. lockRecipeIds must be set before the check runs.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 隠しぐでたま解禁に必要な条件分のデータ保持クラス
/// </summary>
[Serializable]
public class UserLockAchieveSecretGudeRecipe
{
    /// <summary>
    /// Static cache, found by tag on first use and shared by all instances.
    /// </summary>
    private static GlobalObject mGlobalObject;
    public List<int> lockRecipeIds;

    private static GlobalObject globalObject
    {
        get
        {
            if (mGlobalObject == null)
            {
                mGlobalObject = GameObject.FindGameObjectWithTag("GlobalObject").GetComponent<GlobalObject>();
            }
            return mGlobalObject;
        }
    }

    public void Init()
    {
        lockRecipeIds = new List<int>();

        s_cooking_recipes.Record[] recipeData = StaticDataLoader.GetRecipeDatas();

        foreach (var item in recipeData)
        {
            if (item.hidden_egg_type != (int)Constants.eHiddenRecipeType.ACHIEVEMENT_OPEN)
            {
                continue;
            }

            if (GDUtillity.IsSecretOpenCheck(item.recipe_id))
            {
                continue;
            }

            lockRecipeIds.Add(item.recipe_id);
        }
    }

    /// <summary>
    /// 隠しぐでたまが出現した時にお知らせを予約する
    /// </summary>
    public void CheckPopupAnnounceIds()
    {
        // FindAll builds a separate list, so removing ids in the loop below does not change the
        // list being searched.
        List<int> openIds = lockRecipeIds.FindAll((recipe_id) =>
        {
            // The recipe's hidden_union_int is the id passed to the achievement check.
            int sub_id = StaticDataLoader.GetRecipeDataByRecipeId(recipe_id).hidden_union_int;
            return StaticDataLoader.CheckAchievementbyId(sub_id);
        });

        foreach (var id in openIds)
        {
            var data_index3 = StaticDataLoader.GetEggDatasByRecipeId(id, 3, true, true);
            for (int i = 0; i < data_index3.Length; i++)
            {
                Debug.Log("隠しぐでたまアナウンス EggId:" + data_index3[i].egg_id);
                globalObject.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.SECRET_EGG_OPEN, data_index3[i].egg_id);
            }

            lockRecipeIds.Remove(id);
        }
    }
}
