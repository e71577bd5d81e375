/*
 * Fetches the sale list in steps driven by Run. Init only sets LIST_REQ, and the next Run sends
 * the request and starts waiting. The pass that sees the answer either builds the rows or opens a
 * maintenance or connection-failure notice. The close event runs on every Close.
 */
using UnityEngine;

/// <summary>
/// Paid gold list: asks PurchaseServer for the items on sale and shows one ButtonPurchaseItem per
/// item, which runs the store purchase. The close event tells the opener that the list closed.
/// </summary>
public class PopupPurchase : PopupController
{
	enum eState
	{
		IDLE,
		LIST_REQ,
		LIST_REQ_WAIT,
	}
	eState m_eState = eState.IDLE;

	public GameObject purchaseItemPrefab;

	EventDelegate mCloseEvent;

	Transform mGrid;
	Transform grid { get { if( mGrid == null ) { mGrid = transform.FindChild( "TransformObject/Grid" ); } return mGrid; } }

	public void Init( EventDelegate closeEvent )
	{
		mCloseEvent = closeEvent;
		m_eState = eState.LIST_REQ;
		BackButtonDispatcher.Add( Close, false );
	}

	protected override void Run()
	{
		base.Run();

		switch( m_eState )
		{
		case eState.IDLE:
			break;
		// Shows the connection panel and moves straight to waiting, so the request is sent only
		// once.
		case eState.LIST_REQ:
			ConnectionPanel.PlayRequest();
			PurchaseServer.RequestPurchaseList( globalObject.user.guid );
			m_eState = eState.LIST_REQ_WAIT;
			break;
		case eState.LIST_REQ_WAIT:
			// This is polled on each Run until the server answers.
			if( PurchaseServer.IsFinishPurchaseListResServer() == false )
			{
				break;
			}
			ConnectionPanel.PlayFinish();
			// IDLE is set before the answer is handled, so the list can still be closed after a
			// failure.
			m_eState = eState.IDLE;
			if( PurchaseServer.IsSuccess() )
			{
				foreach( PurchaseServer.Data data in PurchaseServer.GetPurchaseList() )
				{
					GameObject go = ( GameObject )Instantiate( purchaseItemPrefab );
					go.transform.parent = grid;
					go.transform.localScale = Vector3.one;
					go.GetComponent<ButtonPurchaseItem>().Init( data );
				}
				grid.GetComponent<UIGrid>().Reposition();
			}
			else if( PurchaseServer.IsMaintaince() )
			{
				GameObject go = Resources.Load<PopupController>( "Panels/PopupGameNoticeMaintaince" ).OpenByChildAndGetInstance();
				go.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince( PurchaseServer.GetErrorMessage() );
			}
			else
			{
				GameObject go = Resources.Load<PopupController>( "Panels/PopupFailedConnectGameNotice" ).OpenByChildAndGetInstance();
				// A null message shows the standard connection-error text, and true shows the
				// button.
				go.GetComponent<PopupFailedConnectGameNotice>().Init( null, true );
			}
			break;
		}
	}

	public void OnClickClose()
	{
		// Closing is blocked while the list request is pending.
		if( m_eState != eState.IDLE )
		{
			return;
		}
		BackButtonDispatcher.PopAndExecute();
	}

	public override void Close()
	{
		base.Close();
		if( mCloseEvent != null )
		{
			mCloseEvent.Execute();
		}
	}
}
