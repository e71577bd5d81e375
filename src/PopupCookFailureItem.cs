using UnityEngine;

/// <summary>
/// Tells of the item a cook gave instead of its egg (the failure item, already added to the user
/// by HomeStateCooking). Closing hands back to the discovery popup's follow-ups.
/// </summary>
public class PopupCookFailureItem : PopupController
{
	private PopupDiscover mPopupDiscover;

	public void Init(int itemId, PopupDiscover popupDiscover)
	{
		mPopupDiscover = popupDiscover;
		Common.GoSetLabelText(Common.GoFindChild(gameObject, "TransformObject/LabelName"), StaticDataLoader.GetItemeNameByItemId(itemId));
		s_item_lists.Record item = StaticDataLoader.GetItemDataByItemId(itemId);
		UISprite icon = Common.ComponentFindChild<UISprite>(gameObject, "TransformObject/Icon");
		if (icon != null && item != null)
		{
			icon.spriteName = $"Itemkitchen{item.image_id:D4}";
		}
		BackButtonDispatcher.Add(Close, false);
	}

	public void OnClickClose()
	{
		BackButtonDispatcher.PopAndExecute();
	}

	public override void Close()
	{
		if (popupState == ePopupState.CLOSE)
		{
			return;
		}
		mPopupDiscover.SetOpenRecipState();
		base.Close();
	}
}
