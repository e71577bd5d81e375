using UnityEngine;

/// <summary>
/// Buy popup for one shop record: shows it as owned, locked (with the hint) or buyable. A GP price
/// is paid on the device; a gold price is charged by the server (ShopServer) first. The opener
/// adds OnClickClose to the back stack; a purchase pops it, then calls the OnBuySuccess entry.
/// </summary>
public class PopupBuyItem : PopupBuyBase
{
	public delegate void OnBuySuccess();

	enum eState
	{
		IDLE,
		REQ,
		REQ_WAIT,
		USER_DATA_REQ,
		USER_DATA_REQ_WAIT
	}
	eState m_eState = eState.IDLE;

	OnBuySuccess mOnBuySuccess;

	UISprite mItemSprite;
	UISprite itemSprite { get { if( mItemSprite == null ) { mItemSprite = transform.FindChild( "TransformObject/Item" ).GetComponent<UISprite>(); } return mItemSprite; } }

	UILabel mExplainLabel;
	UILabel explainLabel { get { if( mExplainLabel == null ) { mExplainLabel = transform.FindChild( "TransformObject/LabelExplain" ).GetComponent<UILabel>(); } return mExplainLabel; } }

	GameObject mBuyButtonGP;
	GameObject buyButtonGP { get { if( mBuyButtonGP == null ) { mBuyButtonGP = statePurchaseableObject.transform.FindChild( "ButtonGPPurchase" ).gameObject; } return mBuyButtonGP; } }

	GameObject mBuyButtonGold;
	GameObject buyButtonGold { get { if( mBuyButtonGold == null ) { mBuyButtonGold = statePurchaseableObject.transform.FindChild( "ButtonGoldPurchase" ).gameObject; } return mBuyButtonGold; } }

	GameObject mButtonBuyGoldEgg;
	GameObject buttonBuyGoldEgg { get { if( mButtonBuyGoldEgg == null ) { mButtonBuyGoldEgg = transform.FindChild( "TransformObject/ButtonBuyGoldEgg" ).gameObject; } return mButtonBuyGoldEgg; } }

	/// <summary>
	/// From a shop list entry: its sprite is shown, and the entry is updated by the purchase.
	/// </summary>
	public void Init( s_shop_list.Record _shop_data, UISprite sprite, ButtonShopItem _itemPlayer )
	{
		shop_data = _shop_data;
		itemPlayer = _itemPlayer;
		itemSprite.spriteName = sprite.spriteName;
		itemSprite.atlas = sprite.atlas;
		Refresh();
	}

	public void Init( s_shop_list.Record _shop_data, UISprite sprite )
	{
		Init( _shop_data, sprite, null );
	}

	/// <summary>
	/// The sprite is looked up by name in the shop icon atlases.
	/// </summary>
	public void Init( s_shop_list.Record _shop_data, string spriteName )
	{
		shop_data = _shop_data;
		itemSprite.spriteName = spriteName;
		itemSprite.atlas = Atlases.GetAtlasBySpriteName( spriteName, Atlases.LoadAtlases( StaticDataLoader.GetABAtlasNamesById( Constants.eAssetBundleAtlas.AB_ATLAS_ID_SHOP_ICON ) ) );
		Refresh();
	}

	public void EntryOnBuySuccess( OnBuySuccess onBuySuccess )
	{
		mOnBuySuccess = onBuySuccess;
	}

	public override void Refresh()
	{
		base.Refresh();

		Constants.SHOP_CATEGORY category = ( Constants.SHOP_CATEGORY )shop_data.category;
		nameLabel.text = StaticDataLoader.GetShopContentsName( category, shop_data.id );
		explainLabel.text = StaticDataLoader.GetShopContentsExplain( category, shop_data.id );

		bool isHave = IsHave();
		bool isOpen = globalObject.user.IsConditionCheck( shop_data );
		statePurchasedObject.SetActive( isHave );
		stateLockObject.SetActive( !isHave && !isOpen );
		statePurchaseableObject.SetActive( !isHave && isOpen );
		buttonBuyGoldEgg.SetActive( false );
		if( !isHave && !isOpen )
		{
			SetLockText();
		}
		if( !isHave && isOpen )
		{
			Purchasable();
		}

		m_eState = eState.IDLE;
	}

	bool IsPurchasable()
	{
		int have = shop_data.pay_type == 0 ? globalObject.user.gp : globalObject.user.goldGP;
		return have >= shop_data.price;
	}

	/// <summary>
	/// Shows the GP or the gold button with the price, greyed when the balance is short; short of
	/// gold, the buy-gold button takes the gold button's place.
	/// </summary>
	void Purchasable()
	{
		bool isGold = shop_data.pay_type != 0;
		GameObject buttonObject = isGold ? buyButtonGold : buyButtonGP;
		buyButtonGP.SetActive( !isGold );
		buyButtonGold.SetActive( isGold );
		buttonObject.transform.FindChild( "Label" ).GetComponent<UILabel>().text = GDUtillity.IntToCommaString( shop_data.price );

		bool isPurchasable = IsPurchasable();
		buttonObject.GetComponent<UIButton>().isEnabled = isPurchasable;
		buttonObject.GetComponent<UISprite>().color = isPurchasable ? Color.white : Color.gray;
		if( !isPurchasable && isGold )
		{
			buttonBuyGoldEgg.SetActive( true );
			buttonObject.SetActive( false );
		}
	}

	public void OnClickBuyButton()
	{
		// Ignored while a request runs or the popup closes, and refused when the balance is short.
		if( m_eState != eState.IDLE || popupState == ePopupState.CLOSE || !IsPurchasable() )
		{
			return;
		}

		if( shop_data.pay_type == 0 )
		{
			Purchased();
			return;
		}

		buyButtonGold.GetComponent<UIButton>().isEnabled = false;
		// A buy-data file left by an interrupted purchase is settled first.
		m_eState = globalObject.user.IsBuyDataFile() ? eState.USER_DATA_REQ : eState.REQ;
	}

	void Purchased()
	{
		SubmitPurchase();
		if( mOnBuySuccess != null )
		{
			mOnBuySuccess();
		}
	}

	/// <summary>
	/// The back entry the opener added: closes the popup and frees the shop.
	/// </summary>
	public void OnClickClose()
	{
		Close();
		GameObject shopManager = GameObject.Find( "ShopManager" );
		if( shopManager != null )
		{
			shopManager.GetComponent<ShopManager>().SetState( ShopManager.eState.IDLE );
		}
	}

	/// <summary>
	/// The popup's close button: pops the back entry, which runs OnClickClose.
	/// </summary>
	public void OnClickCloseButton()
	{
		if( m_eState != eState.IDLE )
		{
			return;
		}
		BackButtonDispatcher.PopAndExecute();
	}

	protected override void Run()
	{
		base.Run();

		switch( m_eState )
		{
		case eState.IDLE:
			break;
		case eState.REQ:
			// Written before the request so that a purchase charged but not granted is recovered.
			globalObject.user.BuyDataSave( shop_data );
			ShopServer.Request( globalObject.user.guid, shop_data );
			ConnectionPanel.PlayRequest();
			m_eState = eState.REQ_WAIT;
			break;
		case eState.REQ_WAIT:
			if( ShopServer.IsFinishResServer() == false )
			{
				break;
			}
			ConnectionPanel.PlayFinish();
			m_eState = eState.IDLE;
			if( ShopServer.IsSuccess() )
			{
				Purchased();
				globalObject.user.BuySaveDataDelete();
			}
			else
			{
				// A refused buy drops the buy-data file; with no answer it stays, and the next try asks
				// the server whether the charge went through.
				if( ShopServer.IsAnswered() )
				{
					globalObject.user.BuySaveDataDelete();
				}
				buyButtonGold.GetComponent<UIButton>().isEnabled = true;
				OpenFailedPopup( ShopServer.IsMaintaince(), ShopServer.GetErrorMessage() );
			}
			break;
		case eState.USER_DATA_REQ:
			ConnectionPanel.PlayRequest();
			UserServer.ReqServerGetUser( globalObject.user.guid, null );
			m_eState = eState.USER_DATA_REQ_WAIT;
			break;
		case eState.USER_DATA_REQ_WAIT:
			if( UserServer.IsFinishRequest() == false )
			{
				break;
			}
			ConnectionPanel.PlayFinish();
			m_eState = eState.IDLE;
			if( UserServer.IsSuccess() )
			{
				globalObject.user.AddGoldGP( 0, true );
				// The saved purchase went through: it is granted now and the popup closes.
				if( globalObject.user.CheckBuyDataFile() )
				{
					globalObject.user.Save();
					BackButtonDispatcher.PopAndExecute();
				}
				else
				{
					m_eState = eState.REQ;
				}
			}
			else
			{
				buyButtonGold.GetComponent<UIButton>().isEnabled = true;
				OpenFailedPopup( UserServer.IsMaintaince(), UserServer.GetErrorMessage() );
			}
			break;
		}
	}

	void OpenFailedPopup( bool isMaintaince, string message )
	{
		if( isMaintaince )
		{
			GameObject go = Resources.Load<PopupController>( "Panels/PopupGameNoticeMaintaince" ).OpenByChildAndGetInstance();
			go.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince( message );
		}
		else
		{
			GameObject go = Resources.Load<PopupController>( "Panels/PopupFailedConnectGameNotice" ).OpenByChildAndGetInstance();
			go.GetComponent<PopupFailedConnectGameNotice>().Init( null, true );
		}
	}

	public void OnClickButtonBuyGoldEgg()
	{
		// Hidden, not closed, while the gold purchase runs; PurchaseClose shows it again.
		gameObject.SetActive( false );
		GameObject go = Resources.Load<PopupController>( "Panels/PopupPurchase" ).OpenByChildAndGetInstance();
		go.GetComponent<PopupPurchase>().Init( new EventDelegate( this, "PurchaseClose" ) );
	}

	void PurchaseClose()
	{
		gameObject.SetActive( true );
		Refresh();
	}
}
