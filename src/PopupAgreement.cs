using UnityEngine;

/// <summary>
/// The legal texts menu: its buttons open the terms of use, the privacy policy, the prepaid value
/// notice and the seller notice, one at a time; each child popup calls SetStateIdle when it closes.
/// </summary>
public class PopupAgreement : PopupOption
{
	public enum eState
	{
		IDLE = 0,		// 待機状態.
		OPEN_POPUP,		// ポップアップ表示中.
	}

	private eState state;

	public void Init()
	{
		state = eState.IDLE;

		// ポップアップの戻るをハンドラに登録.
		BackButtonDispatcher.Add( Close );
	}

	public void SetStateIdle()
	{
		state = eState.IDLE;
	}

	public void OnClickAgreement()
	{
		OpenDetail( PopupAgreementDetail.eAgreementCategory.AGREEMENT );
	}

	public void OnClickPrivacy()
	{
		OpenDetail( PopupAgreementDetail.eAgreementCategory.PRIVACY );
	}

	public void OnClickFundSuttlement()
	{
		if( !TryOpen() ) { return; }
		Resources.Load<PopupController>( "Panels/PopupOptionFundSuttlement" ).OpenByChildAndGetInstance().GetComponent<PopupOptionFundSuttlement>().Init( this );
	}

	public void OnClickSpecialCommercial()
	{
		if( !TryOpen() ) { return; }
		Resources.Load<PopupController>( "Panels/PopupOptionSpecialCommercial" ).OpenByChildAndGetInstance().GetComponent<PopupOptionSpecialCommercial>().Init( this );
	}

	public void OnClickClose()
	{
		BackButtonDispatcher.PopAndExecute();
	}

	void OpenDetail( PopupAgreementDetail.eAgreementCategory category )
	{
		if( !TryOpen() ) { return; }
		Resources.Load<PopupController>( "Panels/PopupAgreementDetail" ).OpenByChildAndGetInstance().GetComponent<PopupAgreementDetail>().Init( category, this );
	}

	/// <summary>
	/// Only one child popup at a time: false while one is open.
	/// </summary>
	bool TryOpen()
	{
		if( state != eState.IDLE ) { return false; }
		state = eState.OPEN_POPUP;
		return true;
	}
}
