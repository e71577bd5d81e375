 /*
  * Confirms buying and using one useful item for the active cookware, paid in gold. Init fills the
  * texts and shows either the buy button or a gold-purchase button, depending on the balance; if
  * cooking has already finished, it closes this popup and the item list. A use click moves
  * m_eState to BUY_REQ, or to USER_DATA_REQ when a buy-data file exists, and Run advances the
  * request one step per call. A successful buy shortens the remaining cooking time through
  * QuickBorn, plays a sound and closes both popups.
  */
 using UnityEngine;

public class PopupUsefulItemConfirm : PopupController 
{

	/// <summary>
	/// Only IDLE accepts clicks; REQ_CONNECTION marks a manual user refresh that waits for
	/// SetConnection.
	/// </summary>
	private enum eState
	{
		IDLE,
		BUY_REQ,
		REQ_WAIT,
		USER_DATA_REQ,
		USER_DATA_REQ_WAIT,
		REQ_CONNECTION,
	}
	private eState m_eState;
	private s_item_lists.Record mItemData;
	private s_shop_list.Record mShopData;
	private CookWareKitchenData activeCookWare;
	private PopupUsefulItem mPopupUsefulItem;
	UISprite mIconSprite;
	UILabel mNameLabel;
	UILabel mExplainLabel;
	UILabel mPayPrice;
	UIButton mBuyButton;
	UIButton mConnectionButton;
	private UISprite mAttention;
	private GameObject mButtonBuyGoldEgg;

	public void Init( s_item_lists.Record item_data , s_shop_list.Record shop_data, PopupUsefulItem _popupUsefulItem ,bool isReInit = false)
	{
		mItemData = item_data;
		mShopData = shop_data;
		// Found by GameObject name on each Init, so the scene needs an object named
		// HomeStateCooking.
		activeCookWare = GameObject.Find("HomeStateCooking").GetComponent<HomeStateCooking>().activeCookWare;
		nameLabel.text = StaticDataLoader.GetItemeNameByItemId(mItemData.id);
		explainLabel.text = StaticDataLoader.GetItemeExplainByItemId(mItemData.id);
		iconSprite.spriteName = string.Format( "UsefulItemIcon{0:D2}" , mItemData.image_id );
		// count_title is a format string whose {0} receives the price.
		payPrice.text = string.Format ( StaticDataLoader.GetCommonTextByKey("count_title"), mShopData.price );
		// Hidden on every Init, including the re-init after a refresh.
		ConnectionButton.gameObject.SetActive( false );

		// For example, 30 gold against a price of 50 shows the greyed state and the gold-purchase
		// button.
		Purchasable( globalObject.user.goldGP >= mShopData.price );

		mPopupUsefulItem = _popupUsefulItem;
		m_eState = eState.IDLE;
		// The re-init from SetConnection keeps the existing dispatcher entry rather than adding a
		// second one.
		if (!isReInit)
		{
			BackButtonDispatcher.Add( Close , false );
		}
		//既に調理が終わっていたら閉じる (this popup, then the item list)
		if ( GDUtillity.IsFinshCooking( UserServer.GetNowDataTime() , activeCookWare.finishProcessingTime ) == true )
		{
				BackButtonDispatcher.PopAndExecute();
				BackButtonDispatcher.PopAndExecute();
		}
	}

	public UISprite iconSprite
	{
		get
		{
			if ( mIconSprite == null )
			{
				mIconSprite = this.transform.FindChild( "TransformObject/Icon" ).GetComponent<UISprite>();
			}
			return mIconSprite;
		}
	}
	
	public UILabel nameLabel
	{
		get
		{
			if ( mNameLabel == null )
			{
				mNameLabel = this.transform.FindChild( "TransformObject/Name" ).GetComponent<UILabel>();
			}
			return mNameLabel;
		}
	}
	
	public UILabel explainLabel
	{
		get
		{
			if ( mExplainLabel == null )
			{
				mExplainLabel = this.transform.FindChild( "TransformObject/Fram/Explain" ).GetComponent<UILabel>();
			}
			return mExplainLabel;
		}
	}
	
	public UILabel payPrice
	{
		get
		{
			if ( mPayPrice == null )
			{
				mPayPrice = this.transform.FindChild( "TransformObject/Pay/Price" ).GetComponent<UILabel>();
			}
			return mPayPrice;
		}
	}
	
	public UIButton buyButton
	{
		get
		{
			if ( mBuyButton == null )
			{
				mBuyButton = this.transform.FindChild( "TransformObject/BuyButton" ).GetComponent<UIButton>();
			}
			return mBuyButton;
		}
	}
	public UIButton ConnectionButton
	{
		get
		{
			if ( mConnectionButton == null )
			{
				mConnectionButton = this.transform.FindChild("TransformObject/ConnectionButton").GetComponent<UIButton>();
			}
			return mConnectionButton;
		}
	}

	protected UISprite attention{
		get{
			if ( mAttention == null )
			{
				mAttention = this.transform.FindChild( "TransformObject/Attention" ).GetComponent<UISprite>();
			}
			return mAttention;
		}
	}

	protected GameObject buttonBuyGoldEgg{
		get{
			if ( mButtonBuyGoldEgg == null )
			{
				mButtonBuyGoldEgg = this.transform.FindChild( "TransformObject/ButtonBuyGoldEgg" ).gameObject;
			}
			return mButtonBuyGoldEgg;
		}
	}
	
	/// <summary>
	/// Exactly one of buyButton and buttonBuyGoldEgg ends up active. When the item is unaffordable,
	/// the icon and buy button are greyed and the attention sprite is shown.
	/// </summary>
	private void Purchasable( bool flag )
	{
		if( flag )
		{
			buyButton.isEnabled = true;
			buyButton.GetComponent<UISprite>().color = Color.white;
			iconSprite.color = Color.white;
			attention.gameObject.SetActive( false );
			buttonBuyGoldEgg.SetActive( false );
			buyButton.gameObject.SetActive( true );
		}
		else
		{
			buyButton.isEnabled = false;
			buyButton.GetComponent<UISprite>().color = Color.gray;
			iconSprite.color = Color.gray;
			attention.gameObject.SetActive( true );
			attention.spriteName = "GoldEggAttention";
			buttonBuyGoldEgg.SetActive( true );
			buyButton.gameObject.SetActive( false );
			// Called after spriteName changes, so the size fits the new sprite.
			attention.MakePixelPerfect();
		}
	}

	//閉じる
	public void OnClickClose()
	{
		// Ignored while a request is running.
		if ( m_eState != eState.IDLE )
		{
			return;
		}
			BackButtonDispatcher.PopAndExecute();
	}



	//ユーザーデータの取得
	public void OnClickGetUserData()
	{
		if ( m_eState != eState.IDLE )
		{
			return;
		}
		// Stays disabled until SetConnection handles the reply.
		ConnectionButton.isEnabled = false;
		ConnectionPanel.PlayRequest();
		m_eState = eState.REQ_CONNECTION;
		UserServer.ReqServerGetUser(globalObject.user.guid , SetConnection);
	}

	//コネクトの結果
	public void SetConnection()
	{
		ConnectionPanel.PlayFinish();

		if ( UserServer.IsSuccess() == true )
		{
			globalObject.user.SetServerUserData();
			// Re-reads the balance and the cooking end time; if cooking has finished meanwhile,
			// Init closes both popups.
			Init( mItemData , mShopData , mPopupUsefulItem ,true);
		}
		else
		{
			ConnectionButton.isEnabled = true;
			buyButton.isEnabled = true;
			if ( UserServer.IsMaintaince() == true )
			{
				GameObject go = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByChildAndGetInstance();
				go.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince( UserServer.GetErrorMessage() );
			}
			else
			{
				GameObject go = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();
				go.GetComponent<PopupFailedConnectGameNotice>().Init( null , false );
			}
		}
		// Both outcomes return to IDLE.
		m_eState = eState.IDLE;
	}

	//アイテム使用
	public void OnClickUseItem()
	{
		// Rechecks the balance at click time; for example, 40 gold against a price of 50 returns
		// with no effect.
		if ( m_eState != eState.IDLE 
		    || globalObject.user.goldGP < mShopData.price )
		{
			return;
		}

		//調理が終わっている場合は閉じて終了
		if ( GDUtillity.IsFinshCooking( UserServer.GetNowDataTime() , activeCookWare.finishProcessingTime ) == true )
		{
			BackButtonDispatcher.PopAndExecute();
			BackButtonDispatcher.PopAndExecute();
		}
		else
		{
			buyButton.isEnabled = false;
			// When a buy-data file already exists, user data is fetched first, and
			// CheckBuyDataFile then decides whether the buy is sent again.
			if( globalObject.user.IsBuyDataFile() )
			{
				m_eState = eState.USER_DATA_REQ;
			}
			else
			{
				m_eState = eState.BUY_REQ;
			}
		}

	}

	private void FinishReqest()
	{
		// effect_rate is applied as a number of seconds.
		QuickBorn( activeCookWare , mItemData.effect_rate );
		globalObject.soundManager.PlaySE( SoundManager.eSEName.Use_usefullItem.ToString(), false, false );
		// Two pops close this popup and then the item list.
		BackButtonDispatcher.PopAndExecute();
		BackButtonDispatcher.PopAndExecute();
	}

	protected override void Run()
	{
		base.Run();

		switch (  m_eState )
		{
		case eState.IDLE:
			break;
		case eState.BUY_REQ:
			// The purchase is written locally before the request is sent. It is deleted once the
			// server answers, granted or refused.
			globalObject.user.BuyDataSave( mShopData , activeCookWare.cookWareId , 0 , 0 );
			// The state moves to REQ_WAIT straight away, so the request is sent only once.
			ShopServer.Request( globalObject.user.guid , mShopData );
			m_eState = eState.REQ_WAIT;
			ConnectionPanel.PlayRequest();
			break;
		case eState.REQ_WAIT:
			// Polled on each Run until the shop server reports an answer or a failure.
			if ( ShopServer.IsFinishResServer() == true )
			{
				ConnectionPanel.PlayFinish();
				if ( ShopServer.IsSuccess() == true )
				{
					// FinishReqest saves the shortened cooking time before the user data is
					// refreshed and the buy-data file is deleted.
					FinishReqest();
					globalObject.user.SetServerUserData();
					globalObject.user.BuySaveDataDelete();
				}
				else
				{
					// A refused buy drops the buy-data file; with no answer it stays for the check.
					if ( ShopServer.IsAnswered() == true )
					{
						globalObject.user.BuySaveDataDelete();
					}
					buyButton.isEnabled = true;
					if ( ShopServer.IsMaintaince() == true )
					{
						GameObject go = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByChildAndGetInstance();
						go.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince( ShopServer.GetErrorMessage() );
					}
					else
					{
						GameObject go = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();
						go.GetComponent<PopupFailedConnectGameNotice>().Init( null , true );
					}
				}
				m_eState = eState.IDLE;
			}
			break;
		case eState.USER_DATA_REQ:
			// No callback is passed; USER_DATA_REQ_WAIT polls IsFinishRequest instead.
			UserServer.ReqServerGetUser( globalObject.user.guid , null );
			m_eState = eState.USER_DATA_REQ_WAIT;
			break;
		case eState.USER_DATA_REQ_WAIT:
			if ( UserServer.IsFinishRequest() == false )
			{
				break;
			}
			if ( UserServer.IsSuccess() == true )
			{
				globalObject.user.AddGoldGP( 0 , true );
				// When CheckBuyDataFile is true, the buy is not sent again and both popups close;
				// otherwise the purchase goes through BUY_REQ.
				if ( globalObject.user.CheckBuyDataFile() == true )
				{
					ConnectionPanel.PlayFinish();
					BackButtonDispatcher.PopAndExecute();
					BackButtonDispatcher.PopAndExecute();
				}
				else
				{
					m_eState = eState.BUY_REQ;
					// Returning instead of breaking skips the IDLE reset below, so BUY_REQ is kept
					// for the next Run.
					return;
				}
			}
			else
			{
				ConnectionPanel.PlayFinish();
				if ( UserServer.IsMaintaince() == true )
				{
					GameObject go = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByChildAndGetInstance();
					go.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince( UserServer.GetErrorMessage() );
				}
				else
				{
					GameObject go = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();
					go.GetComponent<PopupFailedConnectGameNotice>().Init( null , false );
					buyButton.isEnabled = true;
				}
			}
			m_eState = eState.IDLE;
			break;
		}
	}


	//クイックボーン
	private void QuickBorn( CookWareKitchenData kitchenData , int seconds )
	{
		// For example, an end time of 10:05:00 minus 300 seconds gives 10:00:00. If that is
		// already past, it is clamped to now, so cooking counts as finished.
		kitchenData.finishProcessingTime = kitchenData.finishProcessingTime.AddSeconds( -seconds );
		if ( kitchenData.finishProcessingTime <= UserServer.GetNowDataTime() )
		{
			kitchenData.finishProcessingTime = UserServer.GetNowDataTime();
		}
		kitchenData.Save( true );
	}

	void OnDestroy()
	{
		// Frees the item list so another row can open a confirm popup.
		mPopupUsefulItem.SetNewState( PopupUsefulItem.eState.IDLE );
	}

	public void OnClickButtonBuyGoldEgg(){
		// Hidden rather than closed while the purchase popup is shown; PurchaseClose makes it
		// visible again.
		this.gameObject.SetActive( false );
		GameObject go = Resources.Load<PopupController>("Panels/PopupPurchase").OpenByChildAndGetInstance();
		EventDelegate bedelegate = new EventDelegate(this, "PurchaseClose");
		go.GetComponent<PopupPurchase>().Init(bedelegate);
	}
	private void PurchaseClose(){
		this.gameObject.SetActive( true );
		// Re-evaluates affordability against the balance after the purchase popup.
		Purchasable( globalObject.user.goldGP >= mShopData.price );
	}
}
