using UnityEngine;

/// <summary>
/// The grade-up button of the kitchen: shows the icon of the item that raises the given cookware
/// (1..4) to its next grade. HomeStateCooking decides whether it is shown and handles the tap.
/// </summary>
public class ButtonGradeUp : GMonoBehaviour
{
	public void Init(int cookWareIndex)
	{
		int itemId = CookWareGradeUp.GetNeedItemIdCookWare((Constants.CookWareType)cookWareIndex);
		s_shop_list.Record shop = itemId == 0 ? null : StaticDataLoader.GetShopDataById(itemId);
		UISprite icon = Common.ComponentFindChild<UISprite>(gameObject, "Icon");
		if (icon != null && shop != null)
		{
			icon.spriteName = $"Itemkitchen{shop.image_id:D4}";
		}
	}
}
