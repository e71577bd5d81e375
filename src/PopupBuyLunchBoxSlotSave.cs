using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists the shop's lunch box save slot items (LunchBoxSaveSlotOpen), one ButtonBuyLunchboxSlotItem
/// each; a bought item closes this list and Reflesh refreshes the popup that opened it (the slot
/// list), so that it shows the new slot count.
/// </summary>
public class PopupBuyLunchBoxSlotSave : PopupController
{
	public GameObject buttonPrefab;

	PopupController mRefreshTarget;

	Transform mGrid;
	Transform grid { get { if( mGrid == null ) { mGrid = transform.FindChild( "TransformObject/Grid" ); } return mGrid; } }

	public void Init( PopupController refreshTarget )
	{
		mRefreshTarget = refreshTarget;
		List<UIAtlas> shopIconAtlases = Atlases.LoadAtlases( StaticDataLoader.GetABAtlasNamesById( Constants.eAssetBundleAtlas.AB_ATLAS_ID_SHOP_ICON ) );

		foreach( s_shop_list.Record record in StaticDataLoader.GetShopDatasByCategory( Constants.SHOP_CATEGORY.LunchBoxSaveSlotOpen ) )
		{
			GameObject go = ( GameObject )Instantiate( buttonPrefab );
			go.transform.parent = grid;
			go.GetComponent<ButtonBuyLunchboxSlotItem>().Init( record, StaticDataLoader.GetItemDataByItemId( record.id ), this, shopIconAtlases );
		}
		grid.GetComponent<UIGrid>().Reposition();

		BackButtonDispatcher.Add( Close, false );
	}

	public void OnClickBackButton()
	{
		BackButtonDispatcher.PopAndExecute();
	}

	public void Reflesh()
	{
		if( mRefreshTarget != null )
		{
			mRefreshTarget.Refresh();
		}
	}
}
