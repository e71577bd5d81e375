using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shop screen: lists the records of the selected tab's category (s_shop_list) as ButtonShopItem
/// entries, keeps the tabs' lock and "new" marks, and holds IDLE while no buy popup is open.
/// The Okazu and LunchBox tabs stay locked until the lunch box is opened (the item with effect
/// OPEN_LUNCHBOX is owned).
/// </summary>
public class ShopManager : GMonoBehaviour
{
	public enum eState
	{
		IDLE,
		OPEN_POPUP,
	}

	[SerializeField]
	private eState state = eState.IDLE;
	public eState State { get { return state; } }

	public GameObject shopItemPrefab;

	private Constants.SHOP_CATEGORY mCurrentCategory = Constants.SHOP_CATEGORY.UNKONWN;
	private List<UIAtlas> mShopIconAtlases;

	UIGrid mGrid;
	UIGrid grid
	{
		get
		{
			if( mGrid == null )
			{
				mGrid = transform.FindChild( "ScrollView/Grid" ).GetComponent<UIGrid>();
			}
			return mGrid;
		}
	}

	public void Init()
	{
		mShopIconAtlases = Atlases.LoadAtlases( StaticDataLoader.GetABAtlasNamesById( Constants.eAssetBundleAtlas.AB_ATLAS_ID_SHOP_ICON ) );
		state = eState.IDLE;
		UnLockTabs();
		mCurrentCategory = Constants.SHOP_CATEGORY.UNKONWN;
		ChangeTab( Constants.SHOP_CATEGORY.KitchenWare );
		CheckNewIcon();
	}

	public void SetState( eState newState )
	{
		state = newState;
	}

	/// <summary>
	/// Rebuilds the list with the records of the category; choosing the shown tab again does nothing.
	/// </summary>
	public void ChangeTab( Constants.SHOP_CATEGORY category )
	{
		if( category == mCurrentCategory || !IsOpenTab( category ) )
		{
			return;
		}
		mCurrentCategory = category;

		foreach( Transform child in grid.transform )
		{
			Destroy( child.gameObject );
		}
		grid.transform.DetachChildren();

		foreach( s_shop_list.Record record in StaticDataLoader.GetShopDatasByCategory( category ) )
		{
			GameObject go = ( GameObject )Instantiate( shopItemPrefab );
			go.transform.parent = grid.transform;
			go.GetComponent<ButtonShopItem>().Init( record, this );
		}
		grid.Reposition();
		grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}

	public UIAtlas GetShopIconAtlas( string spriteName )
	{
		return Atlases.GetAtlasBySpriteName( spriteName, mShopIconAtlases );
	}

	/// <summary>
	/// A tab shows "new" while a record of its category is marked new (value 0) and not yet owned;
	/// the listed entries refresh their own marks and lock.
	/// </summary>
	public void CheckNewIcon()
	{
		Dictionary<int, int> newIds = globalObject.userNewIcon.cookitemIds;
		foreach( ButtonShopTab tab in GetComponentsInChildren<ButtonShopTab>( true ) )
		{
			bool isNew = false;
			foreach( s_shop_list.Record record in StaticDataLoader.GetShopDatasByCategory( tab.GetShopCategory() ) )
			{
				if( newIds.ContainsKey( record.id ) && newIds[record.id] == 0 && !globalObject.user.cookItemIds.Contains( record.id ) )
				{
					isNew = true;
				}
			}
			tab.transform.FindChild( "NewIcon" ).gameObject.SetActive( isNew );
		}

		foreach( ButtonShopItem item in grid.GetComponentsInChildren<ButtonShopItem>( true ) )
		{
			item.SetNewIcon();
			item.SetIconColor();
		}
		grid.Reposition();
	}

	public void UnLockTabs()
	{
		foreach( ButtonShopTab tab in GetComponentsInChildren<ButtonShopTab>( true ) )
		{
			bool isOpen = IsOpenTab( tab.GetShopCategory() );
			tab.GetComponent<UIButton>().isEnabled = isOpen;
			tab.transform.FindChild( "Lock" ).gameObject.SetActive( !isOpen );
		}
	}

	private bool IsOpenTab( Constants.SHOP_CATEGORY category )
	{
		switch( category )
		{
		case Constants.SHOP_CATEGORY.Okazu:
		case Constants.SHOP_CATEGORY.LunchBox:
			s_item_lists.Record lunchbox = StaticDataLoader.GetItemDataByEffectId( ( int )Constants.eItemEffectType.OPEN_LUNCHBOX );
			return globalObject.user.cookItemIds.Contains( lunchbox.id );
		default:
			return true;
		}
	}
}
