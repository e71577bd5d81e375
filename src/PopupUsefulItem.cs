/*
 * Lists every item of the useful category as a row in a grid during cooking. Each row is a
 * UsefulItem that opens a confirm popup. The shared m_eState, read and set through GetState and
 * SetNewState, lets only one confirm popup open at a time. Closing notifies the DuringCooking
 * owner, and destruction sets it to its IDEL state.
 */
using UnityEngine;

public class PopupUsefulItem : PopupController 
{
	public enum eState
	{
		IDLE,
		OPEN_POPUP,
	}
	/// <summary>
	/// IDLE when no confirm popup is open; rows set OPEN_POPUP, and the confirm popup's OnDestroy
	/// sets it back.
	/// </summary>
	public eState m_eState;
	public GameObject usefulItemPrefab;

	UnityEngine.Transform mGrid;
	DuringCooking mDuringCooking;

	public UnityEngine.Transform grid
	{
		get
		{
			if ( mGrid == null )
			{
				mGrid = this.transform.FindChild( "TransformObject/Grid" );
			}
			return mGrid;
		}
	}

	public void Init( DuringCooking _duringCooking )
	{
		mDuringCooking = _duringCooking;

		m_eState = eState.IDLE;
		// Builds one entry per item record of category Useful (2). The entries are named
		// UsefulItem00, UsefulItem01 and so on, in list order.
		s_item_lists.Record[] items = StaticDataLoader.GetItemDatas( ( int )Constants.ITEM_CATEGORY.Useful );
		int nums = items.Length;

		for ( int i = 0; i < nums; i++ )
		{
			GameObject go = ( GameObject )Instantiate( usefulItemPrefab );
			go.transform.parent = grid;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.GetComponent<UsefulItem>().Init( items[ i ] , this );
			go.name = "UsefulItem" + i.ToString("D2");
		}
		// Repositions once, after all rows have been parented, so the grid lays them out together.
		grid.GetComponent<UIGrid>().Reposition();

		BackButtonDispatcher.Add( Close , false );
	}

	public eState GetState()
	{
		return m_eState;
	}

	public void SetNewState( eState new_state )
	{
		m_eState = new_state;
	}
	public override void Close()
	{
		mDuringCooking.PopupClose();
		base.Close();
	}

	void OnDestroy()
	{
		mDuringCooking.SetState( DuringCooking.eState.IDEL );
	}

}
