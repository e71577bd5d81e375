/*
 * Controls the overlay on the cooking screen. Init receives the HomeStateCooking instance that
 * every later call reads. It shows the countdown, hides the useful-item button in tutorial mode,
 * fills the balloon with the cooking egg's image, and hides the time-over icon. Update refreshes
 * the countdown only in COOKING_GUDETAMA. OnClick moves to CURTAIN_IN only after cooking has
 * finished and the state is COOKING_END_GUDETAMA. OnClickUsefulItem opens the item popup and sets
 * m_eState to OPEN_POPUP, which blocks further opens until SetState sets it back.
 */
using UnityEngine;

/// <summary>
/// 調理中の画面の上にのっている「調理中」などの文字が出るオブジェクトです。
/// </summary>
public class DuringCooking : GMonoBehaviour
{
	//==========================================================================
	// 定数
	//==========================================================================
	
	/// <summary>
	/// 状態の種類を識別するためのenumです。
	/// </summary>
	public enum eState
	{
		/// <summary>
		/// IDEL is the first member and so the field's default, which lets item clicks through
		/// before anyone calls SetState.
		/// </summary>
		IDEL,
		OPEN_POPUP,
	};



	//==========================================================================
	// 変数
	//==========================================================================
	
	// ボタンをクリックできる状態
	eState	m_eState;

	// マネージャーインスタンス
	HomeStateCooking homeStateCooking;
	
	/// <summary>
	/// 調理時間タイムオブジェクトです。
	/// </summary>
	GameObject mCookingTimeObject;

	/// <summary>
	/// 便利アイテムオブジェクトです。
	/// </summary>
	GameObject mUserfulItemObject;

	/// <summary>
	/// 調理時間を保持するために使うラベルです。
	/// </summary>
	UILabel	mTimeLabel;

	/// <summary>
	/// 調理料理たま吹き出しのクラスです。
	/// </summary>
	CookingTimeFukidashi	mCookingTimeFukidashi;

	/// <summary>
	/// 調理が終了した時に表示するアイコンのオブジェクトです。
	/// </summary>
	GameObject mTimeOverIcon;



	/// <summary>
	/// 調理時間オブジェクトを取得します。	
	/// </summary>
	/// <value>調理時間オブジェクト</value>
	public GameObject cookingTimeObject
	{
		get
		{
			if(mCookingTimeObject == null)
			{
				mCookingTimeObject	=	transform.FindChild("CookingTimeObj").gameObject;
			}
			return	mCookingTimeObject;
		}
	}

	/// <summary>
	/// 便利アイテムオブジェクトを取得します。
	/// </summary>
	public GameObject userfulItemObject
	{
		get
		{
			if(mUserfulItemObject == null)
			{
				mUserfulItemObject	=	transform.FindChild("UsefulItemObj").gameObject;
			}
			return	mUserfulItemObject;
		}
	}

	/// <summary>
	/// 調理時間を書く表示テキストを取得します。
	/// </summary>
	/// <value>The time label.</value>
	public UILabel timeLabel
	{
		get
		{
			if(mTimeLabel == null)
			{
				mTimeLabel	=	cookingTimeObject.transform.FindChild("time").GetComponent<UILabel>();
			}
			return	mTimeLabel;
		}
	}

	/// <summary>
	/// 調理料理たま吹き出しのクラスを取得します。
	/// </summary>
	CookingTimeFukidashi cookingTimeFukidashi
	{
		get
		{
			if(mCookingTimeFukidashi == null)
			{
				mCookingTimeFukidashi	=	gameObject.GetComponentInChildren<CookingTimeFukidashi>();
			}
			return	mCookingTimeFukidashi;
		}
	}

	/// <summary>
	/// 調理終了アイコンを取得します。
	/// </summary>
	/// <value>調理終了アイコン。</value>
	GameObject timeOverIcon
	{
		get
		{
			if(mTimeOverIcon == null)
			{
				mTimeOverIcon	=	transform.FindChild("TimeOverIcon").gameObject;
			}
			return	mTimeOverIcon;
		}
	}



	/// <summary>
	/// このクラスの初期化処理をします。
	/// </summary>
	public void Init(HomeStateCooking managerObject)
	{
		// 各参照の初期化
		homeStateCooking	=	managerObject;
		
		// 調理中か終了かの表示
		cookingTimeObject.SetActive (true);

		// In tutorial mode the useful-item button is hidden, and it is shown again on any later
		// Init outside tutorial mode.
		if(SceneManager.Search().IsTutorialMode())
		{
			userfulItemObject.SetActive(false);
		}
		else
		{
			userfulItemObject.SetActive(true);
		}

		// The balloon is optional: if no CookingTimeFukidashi exists among the children, the egg
		// image is not set.
		if( cookingTimeFukidashi )
			cookingTimeFukidashi.Init( homeStateCooking.activeCookWare.cookingEggId );

		timeOverIcon.SetActive(false);
	}

	/// <summary>
	/// 委譲で更新をします。
	/// </summary>
	void Update()
	{
		// 調理中の時は残り時間を更新する。
		switch( homeStateCooking.GetCurrentState() )
		{
		// In every other state the label keeps its last text.
		case HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA:	// 調理中
			SetTimeLabel();
			break;
		};
	}

	/// <summary>
	/// 時間ラベルのセット処理をします。
	/// </summary>
	void SetTimeLabel()
	{
		// 終了時間を取得する
		var finishTime	=	homeStateCooking.activeCookWare.finishProcessingTime;

		// 残り時間を表示する
		timeLabel.text	=	GDUtillity.GetDistanceTime( UserServer.GetNowDataTime() , finishTime);
	}

	/// <summary>
	/// 調理中ボタンが押されたときのメソッドです。
	/// </summary>
	public void OnClick()
	{
		// The click is ignored until the server time has passed the finish time and the state is
		// COOKING_END_GUDETAMA. Both conditions must hold.
		var finishTime	=	homeStateCooking.activeCookWare.finishProcessingTime;

		// 調理が終了していない時や、ステートが調理終了アニメ以外のステートの時は処理をしない
		if(!GDUtillity.IsFinshCooking( UserServer.GetNowDataTime() , finishTime) ||
		    homeStateCooking.GetCurrentState() != HomeStateCooking.eCOOKING_STATE.COOKING_END_GUDETAMA)
		{
			return;
		}

		// インプットストーラーが入力を取っていたら、処理をしない
		if(globalObject.blinderPanel.inputStealer.activeSelf)
		{
			return;
		}

		// フッターの表示を無効化する
		HeaderAccessor.footerObject.SetActive(false);
		
		// 遷移のため、インスタンスの中のステートを変更
		homeStateCooking.SetCurrentState(HomeStateCooking.eCOOKING_STATE.CURTAIN_IN);

		// AndroidのBackを呼び出す
		homeStateCooking.PushEventBackButton();	
	}

	/// <summary>
	/// 使えるアイテムが押された時のメソッドです。
	/// ポップアップを表示する管理をします。
	/// </summary>
	public	void OnClickUsefulItem()
	{
		// 遷移中の時は、無効です。
		// Arrowから移動している時
		// 入力がFalseになっているPopupがアクティブになっている時(他のポップアップが開いている時)
		if( m_eState != eState.IDEL || homeStateCooking.IsCookingArrow() || !homeStateCooking.IsPopUpEnable() )
		{
			return;
		}

		// 入力が弾かれるようにしておく
		m_eState = eState.OPEN_POPUP;
		// The popup flag is raised in HomeStateCooking before the popup opens, and PopupClose
		// clears it. Neither that flag nor PopupClose resets m_eState.
		homeStateCooking.SetOpenPopup( true );

		// 便利アイテムリスト表示
		var	popup_controller = Resources.Load<PopupController>( "Panels/PopupUsefulItem" );
		// The popup instance gets this object through Init, which lets it call SetState and
		// PopupClose when it closes.
		GameObject open_popup = popup_controller.OpenByChildAndGetInstance();

		// 初期化
		open_popup.GetComponent<PopupUsefulItem>().Init( this );
	}
	
	/// <summary>
	/// 状態を外部からセットします。
	/// </summary>
	/// <param name="new_state">New state.</param>
	public void SetState( eState new_state )
	{
		// This is the only place that returns m_eState to IDEL. Until it is called,
		// OnClickUsefulItem ignores every click.
		m_eState = new_state;
	}
	
	/// <summary>
	/// ポップアップが閉じたときに呼び出されるメソッドです。
	/// </summary>
	public void PopupClose()
	{
		// 入力開始
		homeStateCooking.SetOpenPopup( false );
	}
}
