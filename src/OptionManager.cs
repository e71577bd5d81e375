/*
 * Sets up the options screen's button list. Init shows or hides the present-code and collabo-site
 * buttons from the user's flags, shows the gold egg button in every case, lays out the grid again
 * and turns on each item's collider. The grid and the three buttons are looked up on first use and
 * then reused. The state is read by callers, and PopupOption sets it back to IDLE when its popups
 * destroy themselves.
 */
using UnityEngine;

public class OptionManager : MonoBehaviour
{
	UIGrid mGrid;
	UIGrid grid { get { if( mGrid == null ) { mGrid = this.gameObject.GetComponentInChildren<UIGrid>(); } return mGrid; } }

	GameObject mButtonCollaboSite;
	GameObject buttonCollaboSite { get { if( mButtonCollaboSite == null ) { mButtonCollaboSite = Common.GoFindChild( grid.gameObject, "CollaboSite" ); } return mButtonCollaboSite; } }

	GameObject mButtonPresentCode;
	GameObject buttonPresentCode { get { if( mButtonPresentCode == null ) { mButtonPresentCode = Common.GoFindChild( grid.gameObject, "PresentCode" ); } return mButtonPresentCode; } }

	GameObject mButtonGoldEgg;
	GameObject buttonGoldEgg { get { if( mButtonGoldEgg == null ) { mButtonGoldEgg = Common.GoFindChild( grid.gameObject, "GoldEgg" ); } return mButtonGoldEgg; } }

	public enum eState
	{
		IDLE = 0,				// 待機状態.
		OPEN_POPUP,				// ポップアップ表示中.
	}
	private eState state;
	public eState State { get { return state; } }

	public void SetState( eState newState )
	{
		state = newState;
	}

	public void Init()
	{
		// プレゼントコードが使えるなら.
		if( UserServer.GetUserData().mIsEnableSerial == true )
		{
			buttonPresentCode.SetActive( true );
		}
		else
		{
			buttonPresentCode.SetActive( false );
		}

		// コラボサイトURLが存在しているなら.
		if( UserServer.GetUserData().mIsCollaboEnable == true )
		{
			buttonCollaboSite.SetActive( true );
		}
		else
		{
			buttonCollaboSite.SetActive( false );
		}

		// 障害猫の卵は常に表示.
		buttonGoldEgg.SetActive( true );

		// Reposition runs after the visibility changes, so the layout matches the buttons that are
		// now shown.
		grid.Reposition();

		// ScrollView内の子オブジェクトについたコライダーを有効にする.
		GameObject gridObject	= Common.GoFindChild( this.gameObject, "ScrollView/Grid" );
		// Every direct child of ScrollView/Grid needs a BoxCollider, or GetComponent returns null
		// and the assignment throws.
		for( int i = 0; i < gridObject.transform.childCount; i++ )
		{
			gridObject.transform.GetChild( i ).GetComponent<BoxCollider>().enabled = true;
		}
	}
}
