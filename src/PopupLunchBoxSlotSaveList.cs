using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ランチボックスのセーブスロット一覧: one row per slot the user has (the default number, plus
/// the slot-opening items held, up to the maximum), each with save, load and delete.
/// </summary>
public class PopupLunchBoxSlotSaveList : PopupController
{
	private const string SLOT_PREFAB_PATH = "Scenes/LunchBox/SlotSaveListItem";

	private LunchBoxManager mManager;
	private List<LunchboxSlotData> mSlots;
	private UIGrid mGrid;

	private UIGrid grid
	{
		get {
			if( mGrid == null ) {
				mGrid = transform.FindChild( "TransformObject/ScrollView/Grid" ).GetComponent<UIGrid>();
			}
			return mGrid;
		}
	}

	public void Init( LunchBoxManager manager, List<LunchboxSlotData> slots )
	{
		mManager = manager;
		mSlots = slots;
		Reflesh();
		BackButtonDispatcher.Add( Close, false );
	}

	/// <summary>
	/// The number of slots the user can use.
	/// </summary>
	public int GetSlotNum()
	{
		int num = StaticDataLoader.GetConstantById( ( int )Constants.eConstants.LUNCHBOX_SAVE_SLOT_NUM_DEFAULT );
		foreach( s_item_lists.Record item in StaticDataLoader.GetItemDatas( ( int )Constants.ITEM_CATEGORY.LunchBoxSaveSlotOpen ) ) {
			if( !globalObject.userItems.dicUseful.ContainsKey( item.id ) ) continue;
			num += globalObject.userItems.dicUseful[ item.id ].count * item.effect_rate;
		}
		return Mathf.Min( num, StaticDataLoader.GetConstantById( ( int )Constants.eConstants.LUNCHBOX_SAVE_SLOT_NUM_MAX ) );
	}

	/// <summary>
	/// Rebuilds the rows: the slot's name, or nothing for an empty slot, whose load and delete
	/// buttons are off.
	/// </summary>
	public void Reflesh()
	{
		while( grid.transform.childCount > 0 ) {
			Transform child = grid.transform.GetChild( 0 );
			child.parent = null;
			Destroy( child.gameObject );
		}

		int slotNum = GetSlotNum();
		for( int slotId = 1; slotId <= slotNum; ++slotId ) {
			GameObject row = Instantiate( Resources.Load( SLOT_PREFAB_PATH ) ) as GameObject;
			row.name = "Slot" + slotId.ToString( "D2" );
			row.transform.parent = grid.transform;
			row.transform.localScale = Vector3.one;

			LunchboxSlotData data = mManager.FindSlotDataBySlotId( slotId );
			row.transform.FindChild( "LabelName" ).GetComponent<UILabel>().text = data != null ? data.name : string.Empty;

			int id = slotId;
			UIEventListener.Get( row.transform.FindChild( "ButtonSave" ).gameObject ).onClick = go => OnClickSave( id );
			UIEventListener.Get( row.transform.FindChild( "ButtonLoad" ).gameObject ).onClick = go => OnClickLoad( id );
			UIEventListener.Get( row.transform.FindChild( "ButtonDelete" ).gameObject ).onClick = go => OnClickDelete( id );
			row.transform.FindChild( "ButtonLoad" ).GetComponent<UIButton>().isEnabled = data != null;
			row.transform.FindChild( "ButtonDelete" ).GetComponent<UIButton>().isEnabled = data != null;
		}
		grid.Reposition();
	}

	/// <summary>
	/// Saves the box as it is now into the slot.
	/// </summary>
	public void OnClickSave( int slotId )
	{
		if( popupState != ePopupState.IDLE ) return;
		mManager.SlotSave( slotId );
		Reflesh();
	}

	/// <summary>
	/// Replaces the box with the slot's and closes the list.
	/// </summary>
	public void OnClickLoad( int slotId )
	{
		if( popupState != ePopupState.IDLE ) return;
		if( mManager.FindSlotDataBySlotId( slotId ) == null ) return;
		mManager.SlotLoad( slotId );
		BackButtonDispatcher.PopAndExecute();
	}

	/// <summary>
	/// Empties the slot.
	/// </summary>
	public void OnClickDelete( int slotId )
	{
		if( popupState != ePopupState.IDLE ) return;
		LunchboxSlotData data = mManager.FindSlotDataBySlotId( slotId );
		if( data == null ) return;
		mSlots.Remove( data );
		mManager.Save();
		Reflesh();
	}

	public void OnClickClose()
	{
		if( popupState != ePopupState.IDLE ) return;
		BackButtonDispatcher.PopAndExecute();
	}

	/// <summary>
	/// Opens the shop of save slot items; a bought item refreshes this list (Refresh).
	/// </summary>
	public void OnClickBuySlot()
	{
		if( popupState != ePopupState.IDLE ) return;
		Resources.Load<PopupBuyLunchBoxSlotSave>( "Panels/PopupBuyLunchBoxSlotSave" ).OpenByChildAndGetInstance().GetComponent<PopupBuyLunchBoxSlotSave>().Init( this );
	}

	public override void Refresh()
	{
		Reflesh();
	}
}
