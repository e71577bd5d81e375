/*
 * The base ScriptableObject for shop entries. It holds a display name, a price type and GP price,
 * an unlock condition, and GP and gold GP reward amounts.
 */
using UnityEngine;



[System.Serializable]
public class ShopItemBase : ScriptableObject {
    [HideInInspector]
    public int id;
	public string drawName = "(表示する名前)";      // 表示する名前

    public PRICE_TYPE priceType;
	public int priceGP;                                 // 値段
	public string explain;									// 未解放の場合に表示するテキスト
	public Condition condition;
	public int getGP;
	public int getGoldGP;

	/// <summary>
	/// Returns true when any condition field is set. For example, cookingCount 3 alone returns
	/// true, while all zeros and empty lists return false.
	/// </summary>
	public bool IsExistCondition()
	{
		if( condition.cookingCount > 0 )
			return true;
		if( condition.dictionaryCount > 0 )
			return true;
		if( condition.needCookWare.Count > 0 )
			return true;
		if( condition.needSubCookWare.Count > 0 )
			return true;
		if( condition.needCookItem.Count > 0 )
			return true;

		return false;
	}
}
