/*
 * Manages the recipe memo icons under the TransformObject child. SetActiveButtons enables or greys
 * out some or all of them; Init only logs an error.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// レシピのメモ帳
/// </summary>
public class RecipesMemo : GMonoBehaviour
{
    private const string PATH_RECIPE_ICON_PREFAB = "Scenes/Home/RecipesMemoIcon"; // プレファブ
    private const float ICON_DISTANCE_X = 180f;  // アイコン間の距離
    private const float ICON_DISTANCE_Y = -120f; // アイコン間の距離
    private const int COL_COUNT_MAX = 3; // アイコンは横３列限定

    public void Init(CookWareKitchenData cookWareKitchenData)
    {
        Debug.LogError("使わなくなった。");
    }

    public void SetActiveButtons(bool isActive, int[] targets = null)
    {
        Color color = isActive ? Color.white : Color.gray;
        // targets are child indexes under TransformObject. A null or empty array means every child
        // is affected.
        List<int> targetList = (targets != null) ? new List<int>(targets) : new List<int>();
        // 対象のアイコンの有効・無効を切り替える
        Transform transObj = transform.Find("TransformObject");
        if (transObj)
        {
            for (int i = 0; i < transObj.childCount; i++)
            {
                if ((targetList.Count > 0) && (!targetList.Contains(i)))
                {
                    continue;
                }
                var objChild = transObj.GetChild(i);
                // Only children whose name contains "RecipesMemoIcon" are changed. Disabled icons
                // lose their BoxCollider and are tinted gray; enabled ones get it back and turn
                // white.
                if (objChild.name.Contains("RecipesMemoIcon"))
                {
                    objChild.GetComponent<BoxCollider>().enabled = isActive;
                    objChild.GetComponent<UISprite>().color = color;
                }
            }
        }
    }
}
