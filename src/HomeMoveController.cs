/*
 * Animates the home screen: slides the table and kitchen between two idle positions, and zooms the
 * main UI into or out of one of four cooking views while fading the cooking UI panel. Public entry
 * points check preconditions, block input with a shared input-stealer object, seed the single
 * timer zoomTimerSecond and set state. Update then advances the matching animation each frame
 * until its duration passes, when a finish method resets the timer, releases input and returns to
 * IDLE. Moves are accepted only while HomeStateManagement reports the opposite idle side. MoveDiff
 * follows a swipe directly without changing state.
 */
using UnityEngine;

public class HomeMoveController : GMonoBehaviour {
	/// <summary>
	/// Elapsed seconds of whichever animation is running, shared by moves and zooms. It is reset to
	/// 0 by FinishActionCommon and compared against MOVE_LR_SECOND, ZOOM_UP_SECOND or
	/// ZOOM_OUT_SECOND depending on state.
	/// </summary>
	[SerializeField] private float zoomTimerSecond;
	/// <summary>
	/// Start and target position and scale for the current zoom. It is created in Start, filled in
	/// place for zoom up and replaced by a new instance for zoom out.
	/// </summary>
	private LerpTransform targetZoomTransform;
	
	/// <summary>
	/// Animation phase driven by Update. IDLE means no animation runs, and it is required before
	/// any left or right move starts.
	/// </summary>
	public enum eState{
		IDLE,
		MOVE_LFET,
		MOVE_RIGHT,
		ZOOM_UP,
		ZOOM_OUT,
	};
	
	// --------------
	// エディットでセットしておくこと
	// --------------
	[SerializeField]
	ScrollButton			objectScrollButtonL;		// 左矢印
	[SerializeField]
	ScrollButton			objectScrollButtonR;		// 右矢印
	[SerializeField] 
	GameObject				objectMainUI;				// メインステート用のUI
	[SerializeField]
	GameObject				objectCookingUI;			// クッキングステート用のUI
	[SerializeField]
	GameObject				objectManaita;				// クッキングステート用の飾りモデル
	[SerializeField]
	GameObject				objectFrypan;				// クッキングステート用の飾りモデル
	[SerializeField]
	GameObject				objectNabe;					// クッキングステート用の飾りモデル
	[SerializeField]
	GameObject				objectMicrowave;			// クッキングステート用の飾りモデル
	[SerializeField]
	HomeStateInitialize		homeStateInitialize;		// メインステートのやつを追加
	[SerializeField]
	HomeStateCooking 		homeStateCooking;			// クッキングステートのやつを追加
	[SerializeField]
	HomeStateManagement 	homeStateManagement;		// ステート管理
	[SerializeField]
	Transform				transformRootTable;			// テーブル
	[SerializeField]
	Transform				transformObjectKitchen;		// キッチン
	[SerializeField]
	Transform				transformObjectHome;		// ホーム
	/// <summary>
	/// Cache for the screen-shot button, filled lazily by the screenShotButton property.
	/// </summary>
	Transform				mScreenShotButton;			// スクショボタンオブジェクト

	public eState state;

	/// <summary>
	/// Button-friendly overload that starts the move from its beginning and then hides the
	/// screen-shot button. The hide runs even when the float overload returns early.
	/// </summary>
	public void MoveLeft()
	{
		MoveLeft(0.0f);
		SetActiveScreenShotButton(false);
	}
	/// <summary>
	/// Starts the move from its beginning and then asks to show the screen-shot button. The request
	/// runs even when the float overload returns early.
	/// </summary>
	public void MoveRight()
	{
		MoveRight(0.0f);
		SetActiveScreenShotButton(true);
	}
	/// <summary>
	/// Showing is skipped in tutorial mode, while hiding always happens.
	/// </summary>
	public void SetActiveScreenShotButton(bool flag)
	{
		if (flag && SceneManager.Search().IsTutorialMode())
		{
			return;
		}
		screenShotButton.gameObject.SetActive(flag);
	}


	/// <summary>
	/// diff_t is the fraction of the move already covered. With diff_t 0.4 and MOVE_LR_SECOND 1,
	/// the timer starts at 0.4 s, so the slide begins 40% of the way along.
	/// </summary>
	public void MoveLeft(float diff_t){
		// ボタンが表示されていなければ動かせないぬん
		if(!objectScrollButtonL.gameObject.activeSelf){return;}
		if(this.state != eState.IDLE){return;}
		// Moving left is only valid from the right idle side.
		if(homeStateManagement.GetCurrentState() != eHOME_STATE.IDLE_RIGHT ){return;}
		// ボタンを非アクティブに
		objectScrollButtonL.OnClick();
		// ボタンとボタン外の操作権限を奪う
		InitActionCommon();
		// Both arrows stay disabled for the whole move. MoveLeftFinish re-enables only the right
		// arrow, the one that leads back.
		if(objectScrollButtonL.gameObject.activeSelf){
			objectScrollButtonL.Disable();
		}
		if(objectScrollButtonR.gameObject.activeSelf){
			objectScrollButtonR.Disable();
		}
		zoomTimerSecond = diff_t * MOVE_LR_SECOND;
		state = eState.MOVE_LFET;

		// Shows the home popup ad banner, passing one id per mobile platform.
		BannerManager.Instance.ShowPopupAdBanner(Constants.ePopupBannerId.HOME,
			Constants.eAdNendId.AD_NEND_ID_POPUP_HOME_300x250_IOS,
			Constants.eAdNendId.AD_NEND_ID_POPUP_HOME_300x250_ANDROID);

	}

	/// <summary>
	/// Same as MoveLeft() but routed through TMoveLeft(float).
	/// </summary>
	public void TMoveLeft()
	{
		TMoveLeft(0.0f);
		SetActiveScreenShotButton(false);
	}

	/// <summary>
	/// Matches MoveLeft(float) except that the check on the left arrow's visibility is left out, so
	/// it can run while that arrow is hidden.
	/// </summary>
	public void TMoveLeft(float diff_t)
	{
		if(this.state != eState.IDLE){return;}
		if(homeStateManagement.GetCurrentState() != eHOME_STATE.IDLE_RIGHT ){return;}
		// ボタンを非アクティブに
		objectScrollButtonL.OnClick();
		// ボタンとボタン外の操作権限を奪う
		InitActionCommon();
		if(objectScrollButtonL.gameObject.activeSelf){
			objectScrollButtonL.Disable();
		}
		if(objectScrollButtonR.gameObject.activeSelf){
			objectScrollButtonR.Disable();
		}
		zoomTimerSecond = diff_t * MOVE_LR_SECOND;
		state = eState.MOVE_LFET;

		BannerManager.Instance.ShowPopupAdBanner(Constants.ePopupBannerId.HOME,
			Constants.eAdNendId.AD_NEND_ID_POPUP_HOME_300x250_IOS,
			Constants.eAdNendId.AD_NEND_ID_POPUP_HOME_300x250_ANDROID);
	}

	/// <summary>
	/// Mirror of MoveLeft(float): it is valid only from IDLE_LEFT, and it shows no ad banner.
	/// </summary>
	public void MoveRight(float diff_t){
		// ボタンが表示されていなければ動かせないぬん
		if(!objectScrollButtonR.gameObject.activeSelf){return;}
		if(this.state != eState.IDLE){return;}
		if(homeStateManagement.GetCurrentState() != eHOME_STATE.IDLE_LEFT ){return;}
		// ボタンを非アクティブに
		objectScrollButtonR.OnClick();
		// ボタンとボタン外の操作権限を奪う
		InitActionCommon();
		if(objectScrollButtonL.gameObject.activeSelf){
			objectScrollButtonL.Disable();
		}
		if(objectScrollButtonR.gameObject.activeSelf){
			objectScrollButtonR.Disable();
		}
		zoomTimerSecond = diff_t * MOVE_LR_SECOND;
		state = eState.MOVE_RIGHT;
	}
	
	// --
	// クッキングと家の画面切り替え
	// --
	// クッキング画面に切り替え
	public void ZoomUp(eHOME_STATE homeState){
		// The zoom always starts from the main view. The timer restarts at 0 so that, unlike
		// moves, zooms cannot begin partway.
		InitActionCommon();
		InitZoomUpActive();										// アクティブ設定
		SetLerpTransformZoomUpByState(homeState);				// LerpTransform設定
		zoomTimerSecond = 0.0f;									// 補間値初期化
		state = eState.ZOOM_UP;									// 状態設定
	}
	// クッキング画面から戻る
	public void ZoomOut(eHOME_STATE homeState){
		// The main UI is reactivated and the cooking panel is set fully opaque before the fade-out
		// begins.
		InitActionCommon();
		InitZoomOutActive();									// アクティブ設定
		SetLerpTransformZoomOutByState(homeState);				// LerpTransform設定
		zoomTimerSecond = 0.0f;									// 補間値初期化
		state = eState.ZOOM_OUT;								// 状態設定
		BannerManager.Instance.ShowPopupAdBanner(Constants.ePopupBannerId.HOME,
			Constants.eAdNendId.AD_NEND_ID_POPUP_HOME_300x250_IOS,
			Constants.eAdNendId.AD_NEND_ID_POPUP_HOME_300x250_ANDROID);
	}

	// --
	// スワイプ移動
	// --
	public void MoveDiff(float t)
	{
		// Follows a swipe without animating, with t as the signed swipe fraction. Nothing happens
		// outside the two idle states.
		eHOME_STATE homeState = homeStateManagement.GetCurrentState();

		if( ( homeState != eHOME_STATE.IDLE_LEFT ) && ( homeState != eHOME_STATE.IDLE_RIGHT ) )
		{
			return;
		}

		if( homeState == eHOME_STATE.IDLE_LEFT )
		{
			// Vector3.Lerp clamps t to [0,1], so on the left side only a negative t moves
			// anything. A t of -0.3 becomes 0.3 and places the objects 30% toward the right
			// positions, while a positive t clamps to 0 and keeps them at the left idle positions.
			t *= -1f;

			Vector3 targetKitchenPos = Vector3.Lerp( ConstantsMoveLRTransforms.LEFT_IDLE_KITCHEN_POS, ConstantsMoveLRTransforms.RIGHT_IDLE_KITCHEN_POS, t );
			Vector3 targetTablePos = Vector3.Lerp( ConstantsMoveLRTransforms.LEFT_IDLE_TABLE_POS, ConstantsMoveLRTransforms.RIGHT_IDLE_TABLE_POS, t );
			
			transformObjectKitchen.transform.localPosition = targetKitchenPos;
			transformRootTable.transform.localPosition = targetTablePos;
		}
		else if( homeState == eHOME_STATE.IDLE_RIGHT )
		{
			// On the right side a positive t moves toward the left positions, and a negative t
			// clamps to 0.
			Vector3 targetKitchenPos = Vector3.Lerp( ConstantsMoveLRTransforms.RIGHT_IDLE_KITCHEN_POS, ConstantsMoveLRTransforms.LEFT_IDLE_KITCHEN_POS, t );
			Vector3 targetTablePos = Vector3.Lerp( ConstantsMoveLRTransforms.RIGHT_IDLE_TABLE_POS, ConstantsMoveLRTransforms.LEFT_IDLE_TABLE_POS, t );
			
			transformObjectKitchen.transform.localPosition = targetKitchenPos;
			transformRootTable.transform.localPosition = targetTablePos;
		}
	}
	




	
	// Start is called before the first frame update
	void Start () {
		//初期化
		zoomTimerSecond = 0.0f;
		// Update reads targetZoomTransform only after ZoomUp or ZoomOut, both of which fill it.
		targetZoomTransform = new LerpTransform();
		state = eState.IDLE;
	}
	
	// Update is called once per frame
	void Update () {
		// Each non-IDLE state runs its animation step until that step's finish method sets IDLE.
		switch (state) {
		case eState.IDLE:
			break;
		case eState.MOVE_LFET:
			// MoveLeft実行(補間移動)
			UpdateMoveLeft();
			break;
		case eState.MOVE_RIGHT:
			// MoveRight実行(補間移動)
			UpdateMoveRight();
			break;
		case eState.ZOOM_UP:
			// カメラズーム UP
			UpdateZoomUp();
			break;
		case eState.ZOOM_OUT:
			// カメラズーム OUT
			UpdateZoomOut();
			break;
		default:
			Debug.LogError("無効なステートが入力されました.\nZOOM_STATE = "+state.ToString());
			break;
		}
	}
	
	// --
	// アクセサ
	// --
	public bool IsSwiping(){ return zoomTimerSecond > 0.0f; }
						
	/// <summary>
	/// Cache for the full-screen input blocker, shown by InitActionCommon and hidden by
	/// FinishActionCommon.
	/// </summary>
	GameObject mInputStealer;
	GameObject inputStealer
	{
		get{
			// Looked up once under the object tagged BlinderPanel and then reused. Unity's null
			// comparison repeats the search if the cached object has been destroyed.
			if( mInputStealer == null )
			{
				mInputStealer = GameObject.FindGameObjectWithTag( "BlinderPanel" ).transform.FindChild( "InputStealer" ).gameObject;
			}
			return mInputStealer;
		}
	}
	Transform screenShotButton
	{
		get
		{
			if (mScreenShotButton == null)
			{
				// The button is expected as a sibling named ButtonScreenShot under the left
				// arrow's parent.
				mScreenShotButton = objectScrollButtonL.transform.parent.FindChild("ButtonScreenShot");
			}
			return mScreenShotButton;
		}
	}
	
	// ---------------------
	// 横移動に使用する関数
	// ---------------------
	// 左移動更新
	private void UpdateMoveLeft(){
		// 指定時間経過後は終了処理を実行する。
		if( zoomTimerSecond >= MOVE_LR_SECOND){
			// The finish check comes before advancing the timer. As a result, the frame on which
			// the timer reaches the duration draws the final position, and the following frame
			// finishes.
			MoveLeftFinish();
			return;
		}
		// 経過時間を進める
		UpdateRLObject();
	}
	
	// 右移動更新
	private void UpdateMoveRight(){
		// 指定時間経過後は終了処理を実行する。
		if( zoomTimerSecond >= MOVE_LR_SECOND){
			MoveRightFinish();
			return;
		}
		// 経過時間を進める
		UpdateRLObject();
	}
	
	// 左右場面移動更新
	private void UpdateRLObject(){
		// The timer advances before t is computed, so t can pass 1 on the last frame; Vector3.Lerp
		// clamps it, leaving the objects exactly at the idle positions. With MOVE_LR_SECOND 1 and
		// a 0.02 s frame at timer 0.99, t becomes 1.01 and is clamped to 1.
		zoomTimerSecond += Time.deltaTime;
		float t = zoomTimerSecond / MOVE_LR_SECOND;

		Vector3 targetTablePos;
		targetTablePos = new Vector3();
		Vector3 targetKitchenPos;
		targetKitchenPos = new Vector3();
	
		// 目標値をセット
		switch(state){
		case eState.MOVE_LFET:
			// Moving left slides from the right idle positions to the left ones, and MOVE_RIGHT is
			// the reverse.
			targetTablePos = Vector3.Lerp(ConstantsMoveLRTransforms.RIGHT_IDLE_TABLE_POS, ConstantsMoveLRTransforms.LEFT_IDLE_TABLE_POS, t);
			targetKitchenPos = Vector3.Lerp(ConstantsMoveLRTransforms.RIGHT_IDLE_KITCHEN_POS, ConstantsMoveLRTransforms.LEFT_IDLE_KITCHEN_POS, t);
			break;
		case eState.MOVE_RIGHT:
			targetTablePos = Vector3.Lerp(ConstantsMoveLRTransforms.LEFT_IDLE_TABLE_POS, ConstantsMoveLRTransforms.RIGHT_IDLE_TABLE_POS,  t);
			targetKitchenPos = Vector3.Lerp(ConstantsMoveLRTransforms.LEFT_IDLE_KITCHEN_POS, ConstantsMoveLRTransforms.RIGHT_IDLE_KITCHEN_POS,  t);
			break;
		default:
			// 無効な状態が入力された
			Debug.LogError("そのステートは不正です : " + state.ToString());
			break;
			}
		// 目標値までの補間適用
		transformRootTable.transform.localPosition = targetTablePos;
		transformObjectKitchen.transform.localPosition = targetKitchenPos;
	}

	// -------------------
	// ズームする為の値
	// -------------------
	[SerializeField]
	float ZOOM_UP_SECOND = 1;		// 画面を拡大している時間(デフォルト値)
	/// <summary>
	/// Durations in seconds, each defaulting to 1 and settable in the Inspector. Each one divides
	/// zoomTimerSecond to give the interpolation fraction.
	/// </summary>
	[SerializeField]
float ZOOM_OUT_SECOND = 1;		// 画面を縮小している時間(デフォルト値)
	[SerializeField]
	float MOVE_LR_SECOND = 1;		// 画面を左右移動している時間(デフォルト値)




	// -------------------
	// 画面ズーム用関数
	// -------------------
	// おおもとのズーム更新
	private void UpdateZoomUp(){
		// 指定時間経過後はズーム終了
		if( zoomTimerSecond >= ZOOM_UP_SECOND){
			// As with moves, the check precedes advancing the timer. On the final frame, a t above
			// 1 can therefore reach targetZoomTransform.Lerp and the panel alpha.
			ZoomUpFinish();
			return;
		}
		// 経過時間進める
		zoomTimerSecond += Time.deltaTime;
		// 補間用変数を計算
		float t = zoomTimerSecond / ZOOM_UP_SECOND;
		
		//--
		// [LerpOperator.cs]で生成した位置サイズにlerpで移動
		//--
		
		targetZoomTransform.Lerp(t);						// パラメータセット
		// Only the main UI's transform is animated. The cooking UI follows through its panel
		// alpha, rising from 0 to 1 over the zoom.
		objectMainUI.transform.localScale 	= targetZoomTransform.localScale;	// スケール補間適用
		objectMainUI.transform.localPosition 	= targetZoomTransform.localPosition;	// 位置補間適用
		
		//--
		// UI周りも補間
		//--
		UIPanel uiPanel = objectCookingUI.GetComponent<UIPanel>();
		uiPanel.alpha = t;						// 透明度の補間適用
	}
	
	private void UpdateZoomOut(){
		// Fetched before the duration check and used only for the fade.
		UIPanel uiPanel = objectCookingUI.GetComponent<UIPanel>();
		if( zoomTimerSecond >= ZOOM_OUT_SECOND){
			ZoomOutFinish();
			return;
		}
		// 経過時間進める
		zoomTimerSecond += Time.deltaTime;
		// 補間用変数を計算
		float t = zoomTimerSecond / ZOOM_OUT_SECOND;
		
		//--
		// [LerpOperator.cs]で生成した位置サイズにlerpで移動
		//--
		targetZoomTransform.Lerp(t);						// パラメータセット
		objectMainUI.transform.localScale 			= targetZoomTransform.localScale;	// スケール補間適用
		objectMainUI.transform.localPosition 		= targetZoomTransform.localPosition;	// 位置補間適用
		
		//--
		// UI周りも補間
		//--
		// ステートマシンで次のステートがセットしてあるのでクッキングステート更新が走るのに注意
		uiPanel.alpha = 1.0f - t;
	}
	


	

	// -----------------------
	// それぞれの更新終了関数
	// -----------------------
	// 左移動の終了
	private void MoveLeftFinish(){
		// 終了処理共通
		FinishActionCommon();
		// 矢印ボタンを有効に
		objectScrollButtonR.Enable();
		// ステートをアイドルに
		state = eState.IDLE;
	}
	// 右移動の終了
	private void MoveRightFinish(){
		// 終了処理共通
		FinishActionCommon();
		// 矢印ボタンを有効に
		objectScrollButtonL.Enable();
		// ステートをアイドルに
		state = eState.IDLE;
	}
	
	// クッキング画面から戻る
	private void ZoomOutFinish(){
		// ステートをアイドルに
		state = eState.IDLE;
		
		// コンポーネントを無効化
		UIPanel uiPanel = objectCookingUI.GetComponent<UIPanel>();
		uiPanel.enabled = false;		// UIは非アクティブに
		//--
		// 次の状態がセットしてあるのでHomeState更新が走る（アイドル状態に遷移する）
		//--
		homeStateInitialize.InitCookingWare();	// 調理器具周りを初期化
		// Cookware is reset and the cooking state notified before the next home state is reserved.
		homeStateCooking.ZoomOut_Finish();
		// The reserved IDLE_LEFT takes effect at the end of HomeStateManagement's next Update,
		// where the current state object's Final runs and the idle state's Init follows. This
		// class reserves a home state only here.
		homeStateManagement.ReserveNextState( eHOME_STATE.IDLE_LEFT );
		
		// 終了処理共通
		FinishActionCommon();
	}
	
	// クッキング画面に移動
	private void ZoomUpFinish(){
		// メインUI非アクティブ化
		objectMainUI.SetActive(false);
		// ステートをアイドルに
		state = eState.IDLE;
		
		// 終了処理共通
		FinishActionCommon();
	}
	
	// ------------------
	// 開始処理の共通化
	// ------------------
	// 画面遷移処理の開始
	private void InitActionCommon(){
		// Every animation start goes through here and every finish through FinishActionCommon, so
		// the blocker is active for the whole of every animation.
		inputStealer.SetActive( true );
	}
	
	// -----------------
	// 終了処理の共通化
	// -----------------
	private void FinishActionCommon(){
		// Resetting the timer makes IsSwiping false again and gives the next animation a clean
		// start.
		zoomTimerSecond = 0.0f;						// カウントリセット
		inputStealer.SetActive(false);				// ボタンを有効に
	}
	
	// --------------------
	// 以下ズームの設定用
	// --------------------
	// ZoomUp
	// ゾーンアップ開始時の設定
	private void InitZoomUpActive(){

		// This class re-enables an arrow only in the move finish methods.
		if(objectScrollButtonL.gameObject.activeSelf){
			objectScrollButtonL.Disable();
		}
		if(objectScrollButtonR.gameObject.activeSelf){
			objectScrollButtonR.Disable();
		}

		// All four decoration models are hidden first, and SetLerpTransformZoomUpByState then
		// shows the one matching the cooking state.
		objectManaita.SetActive(false);
		objectFrypan.SetActive(false);
		objectNabe.SetActive(false);
		objectMicrowave.SetActive(false);
		// クッキング画面のUIを常にアクティブにしておく
		objectCookingUI.SetActive(true);
		// UIパネルを取得
		UIPanel uiPanel = objectCookingUI.GetComponent<UIPanel>();
		// The panel is enabled but fully transparent, so UpdateZoomUp can fade it in from alpha 0.
		uiPanel.enabled = true;
		uiPanel.alpha = 0.0f;
		// ZOOM_UP_SECONDが0だとゼロ除算でフリーズするので
		// デバックエラーでゼロになっていることを知らせる
		if( Mathf.Abs(ZOOM_UP_SECOND) <= float.Epsilon ){
			// Only logs; the zoom still proceeds with the configured value.
			Debug.LogError("ZoomSecondに0をいれないで！！！！");
		}
	}
	// LerpTransform構造体のセット
	private void SetLerpTransformZoomUpByState(eHOME_STATE homeState){
		// ステートに応じて目的を設定
		targetZoomTransform.startPosition = ConstantsZoomTransforms.MainPos;
		targetZoomTransform.startScale = ConstantsZoomTransforms.MainScale;
		
		switch(homeState){
		case eHOME_STATE.COOKING_MANAITA:
			targetZoomTransform.targetPosition = ConstantsZoomTransforms.ManaitaZoomPos;
			targetZoomTransform.targetScale = ConstantsZoomTransforms.ManaitaZoomScale;
			objectManaita.SetActive(true);
			break;
		case eHOME_STATE.COOKING_FLYPAN:
			targetZoomTransform.targetPosition = ConstantsZoomTransforms.FrypanZoomPos;
			targetZoomTransform.targetScale = ConstantsZoomTransforms.FrypanZoomScale;
			objectFrypan.SetActive(true);
			break;
		case eHOME_STATE.COOKING_NABE:
			targetZoomTransform.targetPosition = ConstantsZoomTransforms.NabeZoomPos;
			targetZoomTransform.targetScale = ConstantsZoomTransforms.NabeZoomScale;
			objectNabe.SetActive(true);
			break;
		case eHOME_STATE.COOKING_MICROWAVE:
			targetZoomTransform.targetPosition = ConstantsZoomTransforms.MicrowavePos;
			targetZoomTransform.targetScale = ConstantsZoomTransforms.MicrowaveScale;
			objectMicrowave.SetActive(true);
			break;
		default:
			// 無効な状態が入力された
			Debug.LogError("無効なステートが入力されました.\neHOME_STATE = "+homeState.ToString());
			break;
		}
	}
	
	// ZoomOut
	// ゾーンアウト開始時の設定
	private void SetLerpTransformZoomOutByState(eHOME_STATE homeState){
		// 初期化
		targetZoomTransform = new LerpTransform();
		
		// ステートに応じて目的を設定
		targetZoomTransform.targetPosition = ConstantsZoomTransforms.MainPos;
		targetZoomTransform.targetScale = ConstantsZoomTransforms.MainScale;
		
		switch(homeState){
		case eHOME_STATE.COOKING_MANAITA:
			targetZoomTransform.startPosition = ConstantsZoomTransforms.ManaitaZoomPos;
			targetZoomTransform.startScale = ConstantsZoomTransforms.ManaitaZoomScale;
			break;
		case eHOME_STATE.COOKING_FLYPAN:
			targetZoomTransform.startPosition = ConstantsZoomTransforms.FrypanZoomPos;
			targetZoomTransform.startScale = ConstantsZoomTransforms.FrypanZoomScale;
			break;
		case eHOME_STATE.COOKING_NABE:
			targetZoomTransform.startPosition = ConstantsZoomTransforms.NabeZoomPos;
			targetZoomTransform.startScale = ConstantsZoomTransforms.NabeZoomScale;
			break;
		case eHOME_STATE.COOKING_MICROWAVE:
			targetZoomTransform.startPosition = ConstantsZoomTransforms.MicrowavePos;
			targetZoomTransform.startScale = ConstantsZoomTransforms.MicrowaveScale;
			break;
		}
	}
	private void InitZoomOutActive(){
		// The main UI, hidden by ZoomUpFinish, must be active again before its transform is
		// animated back.
		objectMainUI.SetActive(true);
		// UIパネルを取得
		UIPanel uiPanel = objectCookingUI.GetComponent<UIPanel>();
		uiPanel.enabled = true;	// アクティブに
		uiPanel.alpha = 1.0f;
	}


	// "これを使うときはObjectがFreeCameraに紐づいている前提になる"
	// FreeCameraに紐づけてズーム
	public void TutorialLunchBoxZoom(int flag)
	{ 
		// flag selects a preset framing of the home object. ROOM resets to the origin at scale 1,
		// WIDGET moves to (-134, 376) at scale 1.8, and WIDGET_SELL moves to (-600, 1000) at scale
		// 3. Any other value leaves the transform unchanged.
		if( flag == Constants.eBuildingClickScene.ROOM ){
			transformObjectHome.localPosition = Vector3.zero;
			transformObjectHome.localScale = Vector3.one;
		}
		else if( flag == Constants.eBuildingClickScene.WIDGET ){
			// Vector2 converts implicitly to Vector3 with z set to 0, for the scale as well as the
			// position.
			transformObjectHome.localPosition = new Vector2( -134,376 );
			transformObjectHome.localScale = new Vector2( 1.8f,1.8f );
		}
		else if( flag == Constants.eBuildingClickScene.WIDGET_SELL ){
			transformObjectHome.localPosition = new Vector2( -600,1000 );
			transformObjectHome.localScale = new Vector2( 3,3 );
		}

	}
}
