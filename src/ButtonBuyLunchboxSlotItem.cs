/*
 * A shop row for buying a lunch box save slot. Init draws the price, frame and item picture from a
 * shop record, and a tap opens the item buy popup. A successful purchase closes the parent popup,
 * shows a success message and asks the parent to refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonBuyLunchboxSlotItem : MonoBehaviour {
	public s_shop_list.Record shop_data;
	s_item_lists.Record item;
	PopupBuyLunchBoxSlotSave mParent;
	PopupBuyItem mPopupBuyItem;

	public void Init( s_shop_list.Record _shop_data, s_item_lists.Record _item, PopupBuyLunchBoxSlotSave parent, List<UIAtlas> shopIconAtlasses ) {
		mParent = parent;
		shop_data = _shop_data;
		item = _item;
		this.transform.localScale = Vector3.one;
		// The name has the form 00_id_category; for example, id 7 in KitchenWare gives
		// 00_007_KitchenWare.
		this.gameObject.name = "00_" + shop_data.id.ToString ("D3") + "_" + ( Constants.SHOP_CATEGORY )shop_data.category;
		transform.FindChild( "Frame/LabelGp" ).GetComponent<UILabel>().text = GDUtillity.IntToCommaString( shop_data.price );
		if( shop_data.pay_type == 1 ){
			transform.FindChild( "Frame").GetComponent<UISprite>().spriteName = "ItemWindowGold";
		}

		UISprite sprite = transform.FindChild( "Frame/ItemImage" ).GetComponent<UISprite>();
		string format = string.Empty;
		// The sprite name pattern depends on the category. For example, image_id 12 gives
		// Itemicon012 in IngredientItem and ItemBento0012 in LunchBox, and the atlas is then
		// looked up by that name.
		switch( ( Constants.SHOP_CATEGORY )shop_data.category ) {
		case Constants.SHOP_CATEGORY.KitchenWare:
			format = "Itemkitchen{0:D2}";
			break;
		case Constants.SHOP_CATEGORY.IngredientItem:
		case Constants.SHOP_CATEGORY.RateSerifRateUp:
		case Constants.SHOP_CATEGORY.LunchBoxSaveSlotOpen:
			format = "Itemicon{0:D3}";
			break;
		case Constants.SHOP_CATEGORY.Okazu:
		case Constants.SHOP_CATEGORY.LunchBox:
			format = "ItemBento{0:D4}";
			break;
		case Constants.SHOP_CATEGORY.CookWareLevelUp:
			format = "Itemkitchen{0:D4}";
			break;
		}
		sprite.spriteName = string.Format( format, shop_data.image_id );
		sprite.atlas = Atlases.GetAtlasBySpriteName( sprite.spriteName, shopIconAtlasses );
		sprite.MakePixelPerfect();

		transform.FindChild( "Frame/Name" ).GetComponent<UILabel>().text = StaticDataLoader.GetItemeNameByItemId( shop_data.id );
	}

	public void OnClickButton() {
		GameObject obj = Resources.Load<PopupBuyItem>( "Panels/BuyPopup_Item" ).OpenByChildAndGetInstance();

		mPopupBuyItem = obj.GetComponent<PopupBuyItem>();
		mPopupBuyItem.Init( shop_data, this.transform.FindChild( "Frame/ItemImage" ).GetComponent<UISprite>() );
		// OnBuySuccess runs only after the popup reports a finished purchase, and the back button
		// is wired to close the popup.
		mPopupBuyItem.EntryOnBuySuccess( OnBuySuccess );
		BackButtonDispatcher.Add( mPopupBuyItem.OnClickClose, false );
	}

	string GetText( string key) {
		return StaticDataLoader.GetCommonTextByKey( key );
	}

	/// <summary>
	/// Closes the parent before the success popup opens, fills the message with the item's
	/// effect_rate, then has the parent refresh.
	/// </summary>
	public void OnBuySuccess() {
		mParent.OnClickBackButton();
		PopupCommon.Open( PopupCommon.eType.OK, GetText( "popup_lunchbox_buy_slot_success_title" ), string.Format( GetText( "popup_lunchbox_buy_slot_success_text" ), item.effect_rate ) );
		mParent.Reflesh();
	}
}
