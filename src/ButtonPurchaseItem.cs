/*
 * Runs a real-money purchase as a state machine that Update advances one step per frame. A click
 * from IDLE either resends a saved receipt or first asks the server to open the purchase. If the
 * server agrees, the store purchase starts through UnibillHelper, and its onPurchased callback
 * leads to writing the receipt file and asking the server to complete. The receipt file is deleted
 * only after the server confirms, so an unconfirmed purchase is sent again on the next click.
 * Failures show a maintenance or connection popup and return to IDLE, and a failed completion can
 * be retried from the popup.
 */
using UnityEngine;

public class ButtonPurchaseItem : GMonoBehaviour
{
	public enum eState
	{
		IDLE,
		REQ_PURCHASE_START,
		WAIT_PURCHASE_START,
		PURCHASE_START,
		PURCHASE_DURING,
		PURCHASE_RECEIPT_WRITE,
		REQ_PURCHASE_COMP,
		WAIT_PURCHASE_COMP
	}
	/// <summary>
	/// Current step of the purchase flow; Update acts on it every frame, and OnClickPurchase only
	/// starts a flow from IDLE.
	/// </summary>
	[SerializeField]
	ButtonPurchaseItem.eState m_eState;
	PurchaseServer.Data mPurchaseData;
	                  		PurchasableItem mPurchasableItem;
	                  		string mPurchaseItemReceipt;
	                  		/// <summary>
	                  		/// True only between onPurchased and the next completion request, so a
	                  		/// retried or resumed request is sent with false.
	                  		/// </summary>
	                  		bool mPurchaseIsRegister;
	                  	
	PopupFailedConnectGameNotice mTargetFailedConnectPop;

	/// <summary>
	/// Each of these looks the child up again on every access; nothing is cached.
	/// </summary>
	UILabel nameLabel { get { return transform.FindChild("Frame/Name").GetComponent<UILabel>(); } }
	UILabel priceLabel { get { return transform.FindChild("Frame/LabelGp").GetComponent<UILabel>(); } }
	UILabel countLabel { get { return transform.FindChild("Frame/ItemCount/Label").GetComponent<UILabel>(); } }


	public void Init( PurchaseServer.Data _purchaseData )
	{
		mPurchaseData = _purchaseData;
		name = "PurchaseItem_" + mPurchaseData.mId;
		nameLabel.text = mPurchaseData.mName;

		// The localized text is a format string whose {0} receives the price.
		priceLabel.text = string.Format( StaticDataLoader.GetCommonTextByKey( "purchase_price" ), mPurchaseData.mPrice.ToString() );
		countLabel.text = string.Format( StaticDataLoader.GetCommonTextByKey( "purchase_count" ), mPurchaseData.mJuwelNum.ToString() );
	}

	public void OnClickPurchase()
	{
		if( m_eState != eState.IDLE )
		{
			return;
		}

		{
			ConnectionPanel.ForcingPlayRequest();

			// A receipt file written by an earlier purchase that the server never confirmed is
			// sent before any new purchase can start.
			if( UserPurchase.IsReceiptFile() )
			{
				UserPurchase.ReadReceiptFile();
				m_eState = eState.REQ_PURCHASE_COMP;
			} else {
				m_eState = eState.REQ_PURCHASE_START;
			}

			// Input stays blocked until the flow returns to IDLE through a failure, a finished
			// completion or SetNewState.
			globalObject.blinderPanel.inputStealer.SetActive(true);
		}
	}




	void Update()
	{
		switch( m_eState )
		{
		case eState.IDLE:
			break;


		case eState.REQ_PURCHASE_START:
			PurchaseServer.RequestPurchaseBefore( globalObject.user.guid, mPurchaseData.mUnbillId );
			m_eState = eState.WAIT_PURCHASE_START;
			break;


		case eState.WAIT_PURCHASE_START:
			if( PurchaseServer.IsFinishPurchaseBeforeResServer() == false )
			{
				break;
			}


			ConnectionPanel.ForcingPlayFinish();


			// On success input stays blocked through the whole store purchase.
			if( PurchaseServer.IsSuccess() )
			{
				m_eState = eState.PURCHASE_START;
			} else {
				globalObject.blinderPanel.inputStealer.SetActive(false);
				if( PurchaseServer.IsMaintaince() )
				{
					GameObject popup = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByChildAndGetInstance();

					popup.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince( PurchaseServer.GetErrorMessage() );
				} else {
					GameObject popup = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();

					popup.GetComponent<PopupFailedConnectGameNotice>().Init(null,true);
				}

				m_eState = eState.IDLE;
			}
			break;


		case eState.PURCHASE_START:
			UnibillHelper.initiatePurchase( mPurchaseData.mUnbillId, this );

			// The store may call onPurchased from inside initiatePurchase; this check keeps that
			// state from being overwritten.
			if( m_eState != eState.PURCHASE_RECEIPT_WRITE )
			{
				m_eState = eState.PURCHASE_DURING;
			}
			break;

		case eState.PURCHASE_DURING:
			break;

		case eState.PURCHASE_RECEIPT_WRITE:
			UserPurchase.mPurchaseInfo = new UserPurchase.PurchaseInfo( mPurchasableItem.Id,
						mPurchaseItemReceipt,
						mPurchaseData.mJuwelNum, mPurchaseIsRegister,
						mPurchasableItem.name,
						mPurchasableItem.isoCurrencySymbol,
						(double)mPurchasableItem.priceInLocalCurrency,
						mPurchaseData.mPrice.ToString(),
						(long)mPurchaseData.mJuwelNum );

			UserPurchase.WriteReceiptFile();

			m_eState = eState.REQ_PURCHASE_COMP;
			break;


		case eState.REQ_PURCHASE_COMP:
			ConnectionPanel.ForcingPlayRequest();

			// Reads its fields from UserPurchase.mPurchaseInfo, which PURCHASE_RECEIPT_WRITE fills
			// on a new purchase; on the resume path the click has read the receipt file first.
			PurchaseServer.RequestPurchase( globalObject.user.guid,
								UserPurchase.mPurchaseInfo.mPurchasableItemId,
								UserPurchase.mPurchaseInfo.mPurchasableReceipt,
								mPurchaseIsRegister );

			mPurchaseIsRegister = false;
			m_eState = eState.WAIT_PURCHASE_COMP;
			break;


		case eState.WAIT_PURCHASE_COMP:
			if( PurchaseServer.IsFinishPurchaseResServer() == false )
			{
				break;
			}


			ConnectionPanel.ForcingPlayFinish();


			if( PurchaseServer.IsSuccess() )
			{
				HeaderAccessor.footerObject_HomeButton.SetActive( true );
				UserPurchase.DeleteReceiptFile();
				globalObject.user.SetServerUserData();
			} else {
				HeaderAccessor.footerObject_HomeButton.SetActive( false );
				if( PurchaseServer.IsMaintaince() )
				{
					GameObject popup = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByChildAndGetInstance();

					popup.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince( PurchaseServer.GetErrorMessage() );
				} else {
					GameObject popup = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();

					mTargetFailedConnectPop = popup.GetComponent<PopupFailedConnectGameNotice>();
					// Retry resends the completion request with the saved receipt rather than
					// starting a new store purchase.
					mTargetFailedConnectPop.SetRetryMethod( Retry );
				}
			}
			globalObject.blinderPanel.inputStealer.SetActive(false);
			m_eState = eState.IDLE;
			break;
		}
	}

	public void onPurchased( PurchasableItem item )
	{
		_onPurchased( item );
	}

	void _onPurchased( PurchasableItem item )
	{
		mPurchasableItem = item;
		mPurchaseItemReceipt = mPurchasableItem.receipt;
		mPurchaseIsRegister = true;

		m_eState = eState.PURCHASE_RECEIPT_WRITE;
	}


	void Retry()
	{
		globalObject.blinderPanel.inputStealer.SetActive(true);
		m_eState = eState.REQ_PURCHASE_COMP;
	}




	/// <summary>
	/// Lets other code move the flow, for example back to IDLE, and always releases the input
	/// block.
	/// </summary>
	public void SetNewState( ButtonPurchaseItem.eState new_state )
	{
		m_eState = new_state;
		globalObject.blinderPanel.inputStealer.SetActive(false);
	}
}
