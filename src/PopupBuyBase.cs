/*
 * Base for shop buy popups, holding the shop record and the optional list button that opened it.
 * The state objects and name label under TransformObject are found once and cached. SubmitPurchase
 * grants the item by category, charges GP or reloads server data, plays the button's purchased
 * animation, reserves and saves announcements, and closes through the back-button stack. When
 * destroyed, the popup refreshes another popup that was registered with SetRefreshTargetPopup.
 */
using UnityEngine;

public class PopupBuyBase : PopupController
{
	protected s_shop_list.Record shop_data;
	/// <summary>
	/// The list button that opened this popup, or null; used to refresh its count and play its
	/// purchased animation.
	/// </summary>
	protected ButtonShopItem itemPlayer = null;

	private GameObject mStateLockObject;
	private GameObject mStatePurchaseableObject;
	private GameObject mStatePurchasedObject;
	private UILabel mNameLabel;

	/// <summary>
	/// Each state object is looked up once under TransformObject and cached.
	/// </summary>
	protected GameObject stateLockObject
	{
		get
		{
			if( mStateLockObject == null )
			{
				mStateLockObject = transform.FindChild("TransformObject/Lock").gameObject;
			}
			return mStateLockObject;
		}
	}
	protected GameObject statePurchaseableObject
	{
		get
		{
			if( mStatePurchaseableObject == null )
			{
				mStatePurchaseableObject = transform.FindChild("TransformObject/Purchaseable").gameObject;
			}
			return mStatePurchaseableObject;
		}
	}
	protected GameObject statePurchasedObject
	{
		get
		{
			if( mStatePurchasedObject == null )
			{
				mStatePurchasedObject = transform.FindChild("TransformObject/Purchased").gameObject;
			}
			return mStatePurchasedObject;
		}
	}
	protected UILabel nameLabel
	{
		get
		{
			if( mNameLabel == null )
			{
				mNameLabel = transform.FindChild("TransformObject/LabelName").GetComponent<UILabel>();
			}
			return mNameLabel;
		}
	}

	protected void SetLockText()
	{
		// The lock text comes from the record's open_explain id.
		string str = StaticDataLoader.GetShopOpenExplainById( shop_data.open_explain );

		stateLockObject.transform.FindChild("LabelCondition").GetComponent<UILabel>().text = str;
	}

	public bool IsHave()
	{
		bool isHave = false;

		// Kitchen and lunch box categories count as owned when their id is in the user's lists;
		// the other listed categories always report not owned, and unknown ones log an error and
		// return false.
		switch( ( Constants.SHOP_CATEGORY )shop_data.category )
		{
			case Constants.SHOP_CATEGORY.KitchenWare:
			case Constants.SHOP_CATEGORY.CookWareLevelUp:
				isHave = globalObject.user.cookItemIds.Contains(shop_data.id);
				break;

			case Constants.SHOP_CATEGORY.IngredientItem:
			case Constants.SHOP_CATEGORY.RateSerifRateUp:
			case Constants.SHOP_CATEGORY.LunchBoxSaveSlotOpen:
				return false;

			case Constants.SHOP_CATEGORY.Okazu:
			case Constants.SHOP_CATEGORY.LunchBox:
				isHave = globalObject.user.lunchBoxObjectIds.Contains(shop_data.id);
				break;

			default:
				Debug.LogError( "PopupBuyItem:ありえないアイテムCategory = " + shop_data.category );
				isHave = false;
				break;
		}

		return isHave;
	}

	public void SubmitPurchase()
	{
		bool isSuccessCheckUnlockRecipe = false;

		switch( ( Constants.SHOP_CATEGORY )shop_data.category )
		{
			case Constants.SHOP_CATEGORY.KitchenWare:
			case Constants.SHOP_CATEGORY.CookWareLevelUp:
				globalObject.user.cookItemIds.Add(shop_data.id);
				isSuccessCheckUnlockRecipe = true;
				break;

			case Constants.SHOP_CATEGORY.RateSerifRateUp:
				globalObject.user.SetReraSerifBoostTime( shop_data.id );
				break;

			case Constants.SHOP_CATEGORY.IngredientItem:
			case Constants.SHOP_CATEGORY.LunchBoxSaveSlotOpen:
				globalObject.user.AddItem( shop_data.id, 1, true );

				if( itemPlayer != null )
				{
					itemPlayer.UpdateHaveCount();
				}
				break;

			case Constants.SHOP_CATEGORY.Okazu:
			case Constants.SHOP_CATEGORY.LunchBox:
				globalObject.user.AddLunchBoxObjectId(shop_data.id);
				isSuccessCheckUnlockRecipe = true;
				break;

			default:
				Debug.LogError( "PopupBuyItem:ありえないアイテム種類" );
				break;
		}


		// pay_type 0 is paid with GP, so a price of 1200 calls AddGP(-1200, ...) and logs a TapJoy
		// event; any other pay type reloads user data from the server instead.
		if( shop_data.pay_type == 0 )
		{
			globalObject.user.AddGP( -shop_data.price, true, 0f, 0.3f, 35 );

			TapJoyHelper.TrackEvent( "GP", "Reduction", "Shop : " + ( Constants.SHOP_CATEGORY )shop_data.category,
								shop_data.id.ToString(),
								"GP_VALUE", shop_data.price );
		} else {
			globalObject.user.SetServerUserData();
		}


		// Only kitchen and lunch box purchases play the purchased animation, and only when the
		// popup was opened from a list button.
		if( isSuccessCheckUnlockRecipe && itemPlayer != null )
		{
			itemPlayer.PlayPurchasedIconAnimation();
		}


		ReserveAnnounce();
		globalObject.userAnnounce.SetAnnounceItems();
		globalObject.userAnnounce.Save( true );


		// Pops the top back-button handler, which for popups opened by ButtonShopItem.OnClick is
		// this popup's OnClickClose.
		BackButtonDispatcher.PopAndExecute();
	}

	private void ReserveAnnounce()
	{
		// For shop categories 5, 1 and 8 the matching item's effect id is reserved as a
		// SYSTEM_OPEN announcement unless it is UNKNOWN, OPEN_LUNCHBOX or OPEN_DICTIONARY.
		if( shop_data.category == 5 || shop_data.category == 1 || shop_data.category == 8  )
		{
			s_item_lists.Record item_data = StaticDataLoader.GetItemDataByItemId( shop_data.id );

			switch( ( Constants.eItemEffectType )item_data.effect_id )
            		{
				case Constants.eItemEffectType.UNKNOWN:
				case Constants.eItemEffectType.OPEN_LUNCHBOX:
				case Constants.eItemEffectType.OPEN_DICTIONARY:
					break;

                		default:
                    			globalObject.userAnnounce.ReserveAnnounce( Constants.eAnnounceCategory.SYSTEM_OPEN, item_data.effect_id );
                    			break;
            		}
		}

		if( shop_data.category == 8 )
		{
			// Category 8 also rechecks recipe unlocks for 1 through 4; the bound 5 is excluded.
			for( int i = 1; i < 5; i++ )
			{
				GDUtillity.CheckUnlockRecipe( i );
			}
		}
	}

	private PopupController refreshTargetPopup;
	public void SetRefreshTargetPopup( PopupController popup )
	{
		refreshTargetPopup = popup;
	}

	public override void DestroySelf()
	{
		base.DestroySelf();


		// The target is refreshed after the base teardown and then cleared, so it is refreshed
		// only once.
		if( refreshTargetPopup != null )
		{
			refreshTargetPopup.Refresh();
			refreshTargetPopup = null;
		}
	}
}
