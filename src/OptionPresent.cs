/*
 * Drives one row in the present list. Init fills the title and expiry labels, shows the received
 * icon from the present's status and wires up the button click. A click only goes ahead while the
 * owning PopupOptionInformation is IDLE and the present is unclaimed. It then moves the owner to
 * REQEST and sends the request with FinishReceivePresent as its callback. The callback shows a
 * present, maintenance or failure popup, marks the row received on success and returns the owner
 * to IDLE.
 */
using UnityEngine;

public class OptionPresent : GMonoBehaviour
{
	PopupOptionInformation mPopupOptionInformation;
	PresentServer.Data mPresent;

	public void Init( PresentServer.Data _present, PopupOptionInformation _popupOptionInformation )
	{
		Transform cacheTransform = transform;
		mPresent = _present;
		mPopupOptionInformation = _popupOptionInformation;

		// Turns each backslash-and-n pair in the data's title into a real line break.
		cacheTransform.FindChild( "Title" ).GetComponent<UILabel>().text	= mPresent.mTitle.Replace("\\n", "\n");
		cacheTransform.FindChild( "LimitationDay" ).GetComponent<UILabel>().text = mPresent.mDelete_date;

		// 受け取り済みフラグがtrueなら受け取りずみアイコンを表示.
		if( mPresent.mStatus == true )
		{
			cacheTransform.FindChild( "ReceivedIcon" ).gameObject.SetActive( true );
		}
		else
		{
			cacheTransform.FindChild( "ReceivedIcon" ).gameObject.SetActive( false );
		}

		// 押下後の挙動を登録.
		EventDelegate.Add( GetComponent<UIButton>().onClick, new EventDelegate(this, "OnClickRecievePresent") );
	}

	public void OnClickRecievePresent()
	{
		// 自分の状態が「IDLE」じゃないなら、もしくは受け取り済みフラグが立っているなら抜ける.
		if( mPopupOptionInformation.GetState() != PopupOptionInformation.eState.IDLE ||
			mPresent.mStatus == true )
		{ return; }

		// オプションの内部状態を「リクエスト中」に変更.
		mPopupOptionInformation.SetNewState( PopupOptionInformation.eState.REQEST );

		// リクエスト中のポップアップ表示.
		ConnectionPanel.PlayRequest();

		// リクエスト呼出.
		PresentServer.Request( globalObject.user.guid, mPresent.mId,
							   PresentServer.eReqestType.PRESENT, FinishReceivePresent );
	}

	/**
	プレゼント受取り完了.
	*/
	public void FinishReceivePresent()
	{
		// リクエスト中のポップアップ削除.
		ConnectionPanel.PlayFinish();

		// 通信完了したかに応じて、ポップアップの表示を分岐.
		if( PresentServer.IsSuccess() == true )
		{
			// ポップアップ表示.
			GameObject popupPresent					= Resources.Load<PopupController>( "Panels/PopupPresent" ).OpenByChildAndGetInstance();
			// The popup reads the content id, type and description from the server's last
			// response, not from this row's data.
			popupPresent.GetComponent<PopupPresent>().Init( PresentServer.GetPresentData().mContent_id,
															PresentServer.GetPresentData().mContent_type,
															PresentServer.GetPresentData().mDesc,
															true );

			// 受取り完了フラグ.
			mPresent.mStatus = true;

			// 受け取り済みアイコンを追加.
			transform.FindChild( "ReceivedIcon" ).gameObject.SetActive( true );
			// The owner is told only on success, after this row's own status and icon have been
			// updated.
			mPopupOptionInformation.ReceivedPresent();
		}
		else if( PresentServer.IsMaintaince() )
		{
			// メンテナンス中のポップアップ表示.
			GameObject popupMaintaince				= Resources.Load<PopupController>( "Panels/PopupGameNoticeMaintaince" ).OpenByChildAndGetInstance();
			popupMaintaince.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince( PresentServer.GetErrorMessage() );
		}
		else
		{
			// 通信失敗のポップアップ表示.
			GameObject popupFailed					= Resources.Load<PopupController>( "Panels/PopupFailedConnectGameNotice" ).OpenByChildAndGetInstance();
			popupFailed.GetComponent<PopupFailedConnectGameNotice>().Init( PresentServer.GetErrorMessage(), true );
		}

		// オプションを遊び待機状態に.
		mPopupOptionInformation.SetNewState( PopupOptionInformation.eState.IDLE );
	}
}
