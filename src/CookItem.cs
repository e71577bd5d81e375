/*
 * Declares CookItem as a ShopItemBase subclass that adds no members of its own.
 */
using UnityEngine;

public class CookItem : ShopItemBase
{
}
