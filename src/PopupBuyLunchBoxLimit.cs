/*
 * Init reads two limit records: the one to buy and the user's current one. OnClickBuy only sets
 * BUY_REQ, and Run does the work on later frames. It sends one ShopServer request, then polls it
 * in REQ_WAIT until the server finishes. On success it applies the new limit, saves, refreshes the
 * lunch box screen if one exists and closes through the back stack. On failure it enables the
 * button again and opens either the maintenance notice or the connection-failure notice.
 */
using UnityEngine;

/// <summary>
/// 給餌数上限の購入: raises the number of pieces a box can hold to the next step of
/// s_lunchbox_limit_price, paid in gold eggs through the shop server. The purchase is written
/// down before the request (User.BuyDataSave), so that an interrupted one is found again.
/// </summary>
public class PopupBuyLunchBoxLimit : PopupController
{
	/// <summary>
	/// BUY_REQ lasts for exactly one Run call; REQ_WAIT repeats every frame until ShopServer
	/// reports that it has finished.
	/// </summary>
	private enum eState
	{
		IDLE,
		BUY_REQ,
		REQ_WAIT,
	}
	private eState m_eState = eState.IDLE;
	private s_lunchbox_limit_price.Record mLimitData;

	private UILabel mLimitLabel;
	private UILabel mPriceLabel;
	private GameObject mWarningObject;
	private UIButton mBuyButton;

	private UILabel limitLabel
	{
		get {
			if( mLimitLabel == null ) {
				mLimitLabel = transform.FindChild( "TransformObject/LabelLimit" ).GetComponent<UILabel>();
			}
			return mLimitLabel;
		}
	}

	private UILabel priceLabel
	{
		get {
			if( mPriceLabel == null ) {
				mPriceLabel = transform.FindChild( "TransformObject/LabelPrice" ).GetComponent<UILabel>();
			}
			return mPriceLabel;
		}
	}

	private GameObject warningObject
	{
		get {
			if( mWarningObject == null ) {
				mWarningObject = transform.FindChild( "TransformObject/Warning" ).gameObject;
			}
			return mWarningObject;
		}
	}

	private UIButton buyButton
	{
		get {
			if( mBuyButton == null ) {
				mBuyButton = transform.FindChild( "TransformObject/ButtonBuy" ).GetComponent<UIButton>();
			}
			return mBuyButton;
		}
	}

	/// <param name="nextLimitId">the s_lunchbox_limit_price id to buy</param>
	/// <param name="isWarningLimit">true when opened because the box is full</param>
	public void Init( int nextLimitId, bool isWarningLimit )
	{
		mLimitData = StaticDataLoader.GetLunchBoxObjectLimitDataByID( nextLimitId );
		s_lunchbox_limit_price.Record current = StaticDataLoader.GetLunchBoxObjectLimitDataByID( globalObject.user.lunchBoxLimitId );

		// Shows the old and new capacity, e.g. a current limit of 10 and a target of 20 give "10 →
		// 20".
		limitLabel.text = current.limit.ToString() + " → " + mLimitData.limit.ToString();
		priceLabel.text = string.Format( StaticDataLoader.GetCommonTextByKey( "count_title" ), mLimitData.price );
		warningObject.SetActive( isWarningLimit );
		// The button is greyed when the gold balance is below the price; at exactly the price it
		// stays enabled.
		buyButton.isEnabled = globalObject.user.goldGP >= mLimitData.price;

		m_eState = eState.IDLE;
		BackButtonDispatcher.Add( Close, false );
	}

	public void OnClickBuy()
	{
		if( m_eState != eState.IDLE ) return;
		// The balance is checked again when clicked, not only through the button state set in
		// Init.
		if( globalObject.user.goldGP < mLimitData.price ) return;
		buyButton.isEnabled = false;
		m_eState = eState.BUY_REQ;
	}

	public void OnClickClose()
	{
		if( m_eState != eState.IDLE ) return;
		BackButtonDispatcher.PopAndExecute();
	}

	protected override void Run()
	{
		base.Run();

		switch( m_eState ) {
		case eState.BUY_REQ:
			// Written before the request is sent, so the record exists even if the answer never
			// arrives.
			globalObject.user.BuyDataSave( null, 0, 0, mLimitData.id );
			// The limit is sent as a shop record paid in gold (pay_type 1) of the LunchBox_Limit
			// category, with the limit id as the shop id.
			s_shop_list.Record shopData = new s_shop_list.Record();
			shopData.id = mLimitData.id;
			shopData.category = ( int )Constants.SHOP_CATEGORY.LunchBox_Limit;
			shopData.price = mLimitData.price;
			shopData.pay_type = 1;
			ShopServer.Request( globalObject.user.guid, shopData );
			ConnectionPanel.PlayRequest();
			m_eState = eState.REQ_WAIT;
			break;
		case eState.REQ_WAIT:
			if( ShopServer.IsFinishResServer() == false ) break;
			ConnectionPanel.PlayFinish();
			// Back to IDLE before the result is handled, so the buy and close buttons respond
			// again after a failure.
			m_eState = eState.IDLE;
			if( ShopServer.IsSuccess() == true ) {
				// The limit is applied and the buy-data file deleted only after the server
				// confirmed, then everything is saved.
				globalObject.user.AddLunchBoxLimit( mLimitData.id );
				globalObject.user.SetServerUserData();
				globalObject.user.BuySaveDataDelete();
				globalObject.user.Save( true );
				LunchBoxManager manager = LunchBoxManager.GetInstance();
				if( manager != null ) {
					manager.Refresh();
				}
				// Pops the Close entry that Init registered.
				BackButtonDispatcher.PopAndExecute();
			} else {
				// A refused buy drops the buy-data file; with no answer it stays for the check.
				if( ShopServer.IsAnswered() == true ) {
					globalObject.user.BuySaveDataDelete();
				}
				buyButton.isEnabled = true;
				if( ShopServer.IsMaintaince() == true ) {
					GameObject go = Resources.Load<PopupController>( "Panels/PopupGameNoticeMaintaince" ).OpenByChildAndGetInstance();
					go.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince( ShopServer.GetErrorMessage() );
				} else {
					GameObject go = Resources.Load<PopupController>( "Panels/PopupFailedConnectGameNotice" ).OpenByChildAndGetInstance();
					go.GetComponent<PopupFailedConnectGameNotice>().Init( null, true );
				}
			}
			break;
		}
	}
}
