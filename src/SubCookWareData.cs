/*
 * A ShopItemBase subclass that adds a prefabName string field.
 */
using UnityEngine;

public class SubCookWareData : ShopItemBase
{
	public string prefabName;
}
