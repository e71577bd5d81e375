/*
 * Shows one shop list entry built from a shop_list record. Init sets the object name, price,
 * frame, a category-specific icon and atlas, the localized name, the owned count for ingredients,
 * and then the purchased, new and lock marks. Ownership is read from the user's cookItemIds for
 * kitchen categories and lunchBoxObjectIds for Okazu and LunchBox. A click clears the new mark and
 * opens the BuyPopup_Item popup with the record, the icon sprite and this button.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ButtonShopItem : BaseButtonShopItem
{
	private UISprite mItemSprite;
	private GameObject mNewIcon;
	private UILabel mGpLabel;
	private UILabel mHaveCount;

	/// <summary>
	/// Lazy lookup: the child is found on first access and cached in the field.
	/// </summary>
	protected UISprite itemSprite
	{
		get
		{
			if( mItemSprite == null )
			{
				mItemSprite = transform.FindChild("ItemImage").GetComponent<UISprite>();
			}
			return mItemSprite;
		}
	}

	protected GameObject newIcon
	{
		get
		{
			if( mNewIcon == null )
			{
				mNewIcon = transform.FindChild("NewIcon").gameObject;
			}
			return mNewIcon;
		}
	}

	protected UILabel gpLabel
	{
		get
		{
			if( mGpLabel == null )
			{
				mGpLabel = transform.FindChild("LabelGp").GetComponent<UILabel>();
			}
			return mGpLabel;
		}
	}

	protected UILabel haveCount
	{
		get
		{
			if( mHaveCount == null )
			{
				mHaveCount = transform.FindChild("ItemCount/Label").GetComponent<UILabel>();
			}
			return mHaveCount;
		}
	}

	public s_shop_list.Record shop_data = null;

	public virtual void Init( s_shop_list.Record _shop_data, ShopManager manager )
	{
		shop_data = _shop_data;
		shopCategory = ( Constants.SHOP_CATEGORY )shop_data.category;

		transform.localScale = Vector3.one;
		// For example id 7 gives "007_" followed by the category's enum name; SetIconColor later
		// adds a sort prefix.
		name = shop_data.id.ToString( "D3" ) + "_" + ( Constants.SHOP_CATEGORY )shop_data.category;

		transform.FindChild("LabelGp").GetComponent<UILabel>().text = GDUtillity.IntToCommaString(shop_data.price);

		// pay_type 1 gets the gold frame; any other value keeps the prefab's frame.
		if ( shop_data.pay_type == 1 )
		{
			transform.FindChild("Frame").GetComponent<UISprite>().spriteName = "ItemWindowGold";
		}

		UISprite iconSprite = transform.FindChild("ItemImage").GetComponent<UISprite>();

		string modelName = string.Empty;
		// Example: image_id 5 gives Itemkitchen05 for KitchenWare, Itemkitchen0005 for
		// CookWareLevelUp and ItemBento0005 for Okazu or LunchBox; a category not listed leaves
		// the format empty, so the sprite name is empty.
		switch (( Constants.SHOP_CATEGORY )shop_data.category)
		{
			case Constants.SHOP_CATEGORY.KitchenWare:
				modelName = "Itemkitchen{0:D2}";
				break;
			case Constants.SHOP_CATEGORY.IngredientItem:
			case Constants.SHOP_CATEGORY.RateSerifRateUp:
				modelName = "Itemicon{0:D3}";
				break;
			case Constants.SHOP_CATEGORY.Okazu:
			case Constants.SHOP_CATEGORY.LunchBox:
				modelName = "ItemBento{0:D4}";
				break;
			case Constants.SHOP_CATEGORY.CookWareLevelUp:
				modelName = "Itemkitchen{0:D4}";
				break;	
		}

		iconSprite.spriteName = String.Format( modelName, shop_data.image_id );
		// The atlas is chosen by the finished sprite name, so the name must be set first.
		iconSprite.atlas = manager.GetShopIconAtlas( iconSprite.spriteName );

		transform.FindChild("Name").GetComponent<UILabel>().text = StaticDataLoader.GetShopContentsName( ( Constants.SHOP_CATEGORY )shop_data.category, shop_data.id );

		// Only ingredients show an owned count; other categories hide the count's parent object.
		if( shopCategory == Constants.SHOP_CATEGORY.IngredientItem )
		{
			UpdateHaveCount();
		} else {
			haveCount.parent.gameObject.SetActive(false);
		}

		SetPurchasedIcon();
		SetNewIcon();
		SetIconColor();
	}

	public void UpdateHaveCount()
	{
		int count = 0;
		// No entry in dicUseful counts as 0, and the parent is set active each time so the count
		// shows even after being hidden.
		if( globalObject.userItems.dicUseful.ContainsKey(shop_data.id) )
		{
			count = globalObject.userItems.dicUseful[shop_data.id].count;
		}

		haveCount.parent.gameObject.SetActive(true);
		haveCount.text = count.ToString();
	}

	public virtual void OnClick()
	{
		GameObject shopManager = GameObject.Find("ShopManager");
		// When a ShopManager object exists, a click counts only if the inherited shopManager is
		// IDLE and no popup is open; it then moves to OPEN_POPUP so further clicks are ignored.
		if( shopManager != null )
		{
			if( this.shopManager.State != ShopManager.eState.IDLE )
			{
				return;
			}
			if( SceneManager.Search().sceneRoot.IsOpenPopup() )
			{
				return;
			}
			this.shopManager.SetState(ShopManager.eState.OPEN_POPUP);
		}

		// The new mark is cleared before the popup opens.
		PushNewIcon();

		PopupBuyItem prefab = Resources.Load<PopupBuyItem>("Panels/BuyPopup_Item");
		GameObject popup = prefab.GetComponent<PopupBuyItem>().OpenByChildAndGetInstance();

		PopupBuyItem buyItemPopup = popup.GetComponent<PopupBuyItem>();
		buyItemPopup.Init(shop_data, transform.FindChild("ItemImage").GetComponent<UISprite>(), this);
		// The popup's close handler goes on the back-button stack, which
		// PopupBuyBase.SubmitPurchase pops to close it.
		BackButtonDispatcher.Add(buyItemPopup.OnClickClose, false );
	}

	public void SetIconColor()
	{
		// Items failing the user's condition check are dimmed to 25% grey and show the lock.
		if( globalObject.user.IsConditionCheck( shop_data ) == false )
		{
			itemSprite.color = new Color( 0.25f, 0.25f, 0.25f );
			transform.FindChild("Lock").gameObject.SetActive(true);

			// The "00_able_" and "01_non_" prefixes make unlocked items sort before locked ones by
			// name. A prefix from an earlier call is replaced.
			name = "01_non_" + name.Replace( "00_able_", "" ).Replace( "01_non_", "" );
		} else {
			itemSprite.color = new Color( 1.0f, 1.0f, 1.0f );
			transform.FindChild("Lock").gameObject.SetActive(false);

			name = "00_able_" + name.Replace( "00_able_", "" ).Replace( "01_non_", "" );
		}
	}

	protected virtual void SetPurchasedIcon()
	{
		switch( ( Constants.SHOP_CATEGORY )shop_data.category )
		{
			case Constants.SHOP_CATEGORY.KitchenWare:
			case Constants.SHOP_CATEGORY.CookWareLevelUp:
				// Owned items show the purchased icon; this method never hides it for these
				// categories, so an icon already shown stays on.
				if( globalObject.user.cookItemIds.Contains( shop_data.id ) )
				{
					this.purchasedIcon.SetActive(true);
				}
				break;

			case Constants.SHOP_CATEGORY.IngredientItem:
			case Constants.SHOP_CATEGORY.RateSerifRateUp:
				this.purchasedIcon.SetActive(false);
				return;

			case Constants.SHOP_CATEGORY.Okazu:
			case Constants.SHOP_CATEGORY.LunchBox:
				if( globalObject.user.lunchBoxObjectIds.Contains( shop_data.id ) )
				{
					this.purchasedIcon.SetActive(true);
				}
				break;

			default:
				Debug.LogError( "そんなアイテムの種類は無い type = " + ( Constants.SHOP_CATEGORY )shop_data.category );
				break;
		}
	}

	public void SetNewIcon()
	{
		// Hidden first, the mark is shown only for an unowned cook item whose entry in
		// userNewIcon.cookitemIds is 0; a missing entry or any other value keeps it hidden, and
		// Okazu and LunchBox leave the list null.
		newIcon.SetActive( false );

		Dictionary<int, int> list = null;
		switch( ( Constants.SHOP_CATEGORY )shop_data.category )
		{
			case Constants.SHOP_CATEGORY.KitchenWare:
			case Constants.SHOP_CATEGORY.CookWareLevelUp:
				if( globalObject.user.cookItemIds.Contains( shop_data.id ) )
				{
					return;
				}

				list = globalObject.userNewIcon.cookitemIds;
				break;

			case Constants.SHOP_CATEGORY.IngredientItem:
			case Constants.SHOP_CATEGORY.RateSerifRateUp:
				this.purchasedIcon.SetActive(false);
				return;

			case Constants.SHOP_CATEGORY.Okazu:
			case Constants.SHOP_CATEGORY.LunchBox:
				break;

			default:
				Debug.LogError( "そんなアイテムの種類は無い type = " + ( Constants.SHOP_CATEGORY )shop_data.category );
				break;
		}

		if( list == null )
		{
			return;
		}
		if( list.ContainsKey( shop_data.id ) == false )
		{
			return;
		}

		if( list[shop_data.id] == 0 )
		{
			newIcon.SetActive(true);
		}
	}

	protected void PushNewIcon()
	{
		bool isResult = false;
		switch( ( Constants.SHOP_CATEGORY )shop_data.category )
		{
			case Constants.SHOP_CATEGORY.KitchenWare:
			case Constants.SHOP_CATEGORY.CookWareLevelUp:
				// Only cook categories clear a new mark; when PushNewIcon returns true the icon is
				// hidden and the manager recounts through RefreshNewIcon.
				isResult = globalObject.userNewIcon.PushNewIcon( globalObject.userNewIcon.cookitemIds, shop_data.id );
				break;

			case Constants.SHOP_CATEGORY.IngredientItem:
			case Constants.SHOP_CATEGORY.RateSerifRateUp:
				isResult = false;
				return;

			case Constants.SHOP_CATEGORY.Okazu:
			case Constants.SHOP_CATEGORY.LunchBox:
				break;

			default:
				Debug.LogError( "ButtonShopItem:アイテム種別がおかしい" );
				break;
		}

		if( isResult )
		{
			transform.FindChild("NewIcon").gameObject.SetActive(false);
			RefreshNewIcon();
		}
	}

	protected virtual void RefreshNewIcon()
	{
		shopManager.CheckNewIcon();
	}

	public virtual void FinishPurchasedIconAnimation()
	{
		// Only when PopupAnnounceItem returns true are the shop tabs unlocked and the new marks
		// recounted; the ShopManager is found by object name.
		bool isResult = globalObject.userAnnounce.PopupAnnounceItem();
		if( isResult )
		{
			ShopManager manager = GameObject.Find("ShopManager").GetComponent<ShopManager>();
			manager.UnLockTabs();
			manager.CheckNewIcon();
		}
	}

}
