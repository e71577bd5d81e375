/*
 * One row in the useful-item list. Init shows the item's name, icon and price, taking the shop
 * record from the item id, and the use button opens the confirm popup for that item. The parent
 * PopupUsefulItem's state lets only one confirm popup open at a time.
 */
using UnityEngine;

public class UsefulItem : MonoBehaviour 
{
	private s_item_lists.Record mItemData;
	private s_shop_list.Record mShopData;
	private PopupUsefulItem mPopupUsefulItem;

	UILabel mNameLabel;
	UISprite mIconSprite;
	UILabel mPayPrice;

	public void Init( s_item_lists.Record _item , PopupUsefulItem _popupUsefulItem  )
	{
		mItemData = _item;
		// The shop record is fetched with the item id, so each useful item needs a shop entry
		// under the same id.
		mShopData = StaticDataLoader.GetShopDataById( mItemData.id );
		mPopupUsefulItem = _popupUsefulItem;

		nameLabel.text = StaticDataLoader.GetItemeNameByItemId(mItemData.id);
		// image_id is padded to two digits; for example, 7 gives UsefulItemIcon07.
		iconSprite.spriteName = string.Format( "UsefulItemIcon{0:D2}" , mItemData.image_id );
		payPrice.text = string.Format ( StaticDataLoader.GetCommonTextByKey("count_title"), mShopData.price );
	}

	public UILabel nameLabel
	{
		get
		{
			if ( mNameLabel == null )
			{
				mNameLabel = this.transform.FindChild( "Name" ).GetComponent<UILabel>();
			}
			return mNameLabel;
		}
	}
	
	public UISprite iconSprite
	{
		get
		{
			if ( mIconSprite == null )
			{
				mIconSprite = this.transform.FindChild( "Icon" ).GetComponent<UISprite>();
			}
			return mIconSprite;
		}
	}
	
	public UILabel payPrice
	{
		get
		{
			if ( mPayPrice == null )
			{
				mPayPrice = this.transform.FindChild( "Pay/Price" ).GetComponent<UILabel>();
			}
			return mPayPrice;
		}
	}

	public void OnClcikUseConfirm()
	{
		if ( mPopupUsefulItem.GetState() != PopupUsefulItem.eState.IDLE )
		{
			return;
		}
		// Marked OPEN_POPUP before opening, so further clicks are ignored until the confirm
		// popup's OnDestroy resets it.
		mPopupUsefulItem.SetNewState( PopupUsefulItem.eState.OPEN_POPUP );
		GameObject go = Resources.Load<PopupController>("Panels/PopupUsefulItemConfirm").OpenByChildAndGetInstance();
		// false makes the confirm popup register its own back-button entry.
		go.GetComponent<PopupUsefulItemConfirm>().Init( mItemData , mShopData , mPopupUsefulItem ,false);
	}
}
