/*
 * Runs a cooking roulette as a Unity component. Init reads the active cook ware's egg, builds
 * shuffled success, surprise and failure panels from rate data, and draws one sprite clone per
 * panel. The player may pick boost items in a popup, after which OnFinishBoostItem resizes the
 * panels through SetTargetAmount. RouletteStart sets off a state machine that Update steps every
 * frame through spin-up, constant speed and spin-down. The result and present are fixed when
 * RouletteStop runs, judged from the wheel angle, and the selected items are consumed at that
 * point. Spin-down then shows the matching result popup, may offer a retry ad after a failure, and
 * finally raises IsFinishRoulette and returns to IDLE.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ルーレット処理。
/// </summary>
public class Roulette : GMonoBehaviour
{
	/// <summary>
	/// Delay in seconds before the rebirth wheel animation starts moving. ValueInitialize resets it
	/// to 1.0, so an inspector value is replaced whenever that method runs.
	/// </summary>
	[SerializeField]
	private float mRebirthRouletteDeley = 1.0f;
	/// <summary>
	/// Length in seconds of the rebirth wheel animation. ValueInitialize likewise resets it to 0.3.
	/// </summary>
	[SerializeField]
	private float mRebirthRouletteTime = 0.3f;
	private const float SPEED_UP_AMOUNT = 0.6f;
	
	[SerializeField]PopupController PopUpBoostItem;
	[SerializeField]GameObject rouletteObject;        // 回転する物
	[SerializeField]UISprite spriteSuccess;			// 成功ルーレット用スプライト
	[SerializeField]UISprite spriteSurprise;			// 半熟ルーレット用スプライト
	[SerializeField]UISprite spriteFailure;			// 失敗ルーレット用スプライト
	[SerializeField]UISprite spriteSuccessTimeOver;
	
	[SerializeField]GameObject itemButton;
	
	[SerializeField]PopupResultEffect PopUpBigSuccess;
	[SerializeField]PopupResultEffect PopUpSurprise;
	[SerializeField]PopupResultEffect PopUpFailure;

	[SerializeField]GameObject	Tap2Start;
	[SerializeField]GameObject 	Tap2Stop;
	[SerializeField]GameObject 	WaitAMinuit;
	
	//ステート
	public enum eState{
		IDLE		= 0,		//動いていない状態	(結果演出が終わったらここを)
		SPEED_UP	,			//速度がMAXに達するまで(開始演出がここたったらここ）
		SPEED_KEEP	,			//速度を維持して回転
		SPEED_DOWN	,			//速度を落として止まる準備
		RESULT		,			//結果発表(演出に移行)
		/// <summary>
		/// Set by CheckAdMoviePlay while the retry-ad popup is open. Step does nothing here, so
		/// leaving this state needs a SetNweState or SetState call.
		/// </summary>
		MOVIE_WAIT	,
		/// <summary>
		/// Waits until the result popup reports finished (or there is none), then raises the finish
		/// flag and returns to IDLE.
		/// </summary>
		RESULT_WAIT	,
		REBIRTH		,			//三体目出現の為の演出
		/// <summary>
		/// The boost-item popup is open. RouletteStart refuses to start, and OnFinishBoostItem acts
		/// only in this state.
		/// </summary>
		POPUP_OPEN	,
		/// <summary>
		/// Set by Fin. Step does nothing here and RouletteStart refuses to start.
		/// </summary>
		CLOSE		,
	}
	
	private const int STOP_ROUND = 1;
	/// <summary>
	/// Bounds in seconds for the random constant-speed time used when the player cannot stop the
	/// wheel.
	/// </summary>
	private const float ROTATE_TIME_MIN = 3f;
	private const float ROTATE_TIME_MAX = 5f;

	//成功、失敗のそれぞれの範囲がどれくらいかを表すパネルクラス
	private class RoulettePanel
	{
		/// <summary>
		/// Fraction of the full circle, so 0.1 is 36 degrees. The panels of one build together
		/// cover the circle.
		/// </summary>
		public	float width;//パネル幅(%)
		
		public	eROULETTE_ATTRIBUTE	eAttribute;//パネル属性(成功・半熟・失敗)
		
		/// <summary>
		/// A shallow copy is enough because both fields are value types, so the copy keeps its
		/// width when the original is later resized.
		/// </summary>
		public RoulettePanel Clone()
		{
			return base.MemberwiseClone() as RoulettePanel;
		}
	}

	/// <summary>
	/// Widths as Init built them, in the same shuffled order as mRoulettePanels. SetTargetAmount
	/// always adds to these by index, so repeated boosts never stack.
	/// </summary>
	List<RoulettePanel> 	mBaseRoulettePanels;
	/// <summary>
	/// Current, possibly boosted, panels in wheel order. Jadge walks them to pick the result, and
	/// SetRouletteAngle redraws the wheel from them.
	/// </summary>
	List<RoulettePanel> 	mRoulettePanels;

	/// <summary>
	/// The k-th entry of each list is the clone drawn for the k-th panel of that kind in
	/// mRoulettePanels, and SetRouletteAngle relies on this pairing. Init replaces these lists with
	/// new ones.
	/// </summary>
	[SerializeField]List<GameObject> mSpriteSuccesses;
	[SerializeField]List<GameObject> mSpriteSurprises;
	[SerializeField]List<GameObject> mSpriteFailures;
	Transform	mObjectRoulette;
	
	/// <summary>
	/// Found by child name on first use and cached afterwards.
	/// </summary>
	private Transform	objectRoulette	{
	get {
			if( mObjectRoulette == null ) {
				mObjectRoulette = transform.FindChild("ObjectRoulette");
			}
			return mObjectRoulette;
		}
	}

	public eState GetCurrentState() {
		return state;
	}
	
	[SerializeField]eState state;						//ステート
	
	/// <summary>
	/// Degrees per second. Each frame the wheel's z angle is lowered by this value times the frame
	/// time.
	/// </summary>
	[SerializeField]float		mSpinSpeed;						// 回転速度
	/// <summary>
	/// Wheel z angle in degrees, captured by RouletteStop. Both the judged result and the final
	/// snap at the end of spin-down use it.
	/// </summary>
	[SerializeField]float 		mPreStopAngle;
	
	float			mBaseSuccessAmount;				// 初期状態の成功範囲
	float			mBaseSurpriseAmount;				// 初期状態の半熟範囲
	float			mBaseFailureAmount;				// 初期状態の失敗範囲
	/// <summary>
	/// Timers for the rebirth animation: elapsed time, move duration and initial delay, all set by
	/// InitRebirth.
	/// </summary>
	float			mCurrentTime	;					//	現在の経過時間
	float			mTargetTime		;					//	目標時間
	float			mDelayTime		;					//	遅延時間
	/// <summary>
	/// Top speed taken from the rarity's roulette data, then lowered by percent items in Init and
	/// RouletteStart.
	/// </summary>
	[SerializeField]float			mSpeedMax		;					//	上げる速度
	/// <summary>
	/// Ramp-up duration in seconds, computed as max_spd_second divided by 100.
	/// </summary>
	[SerializeField]float			mSpeedMaxSecond		;
	[SerializeField]float 			mSpeedMaxSecondCount;
	/// <summary>
	/// True when the player holds the OPEN_ROULETTE_STOP item and stops the wheel by tapping. When
	/// false, the wheel stops itself after rotateTime.
	/// </summary>
	bool			mStopSelf;							/// 自分で止めるかどうか（新人タマゴアイテムの効果コンティニューできるのか　true==自分で止める
	
	float 			rotateTime;							//ルーレットが回転する時間
	float			currentRotateTime;					//ルーレットが回転した時間
	
	PopupResultEffect mResultEffect;
	
	/// <summary>
	/// Reset to NORMAL by ValueInitialize and set by Jadge when the wheel is stopped. SetState uses
	/// it to choose the popup, and CheckAdMoviePlay uses it to decide on the ad.
	/// </summary>
	eROULETTE_ATTRIBUTE          m_eResult;							// ルーレットの結果(外部から受け取る)
	
	/// <summary>
	/// Raised when the result popup finishes, or at once if no popup opened. Read through
	/// IsFinishRoulette.
	/// </summary>
	bool mIsFinishRoulette;
	bool mIsResultRoulette;                         /// ルーレット結果筆お受け取ったかどうか
	s_egg.Record mTargetEgg;
	List<s_rebirth_rate.Record>		mRebirthRate;
	
	/// <summary>
	/// Stays null until the first SetSelectBoostItem call, and ValueInitialize sets it back to
	/// null.
	/// </summary>
	List<SelectedBoostItem> mSelectedBoostItems;
	
	HomeStateCooking mHomeStateCooking;
	CookWareKitchenData mActiveCookWare;				  // クッキングを行ってる調理器具を格納
	
	/// <summary>
	/// When true, Init uses the over-time layout: success is shrunk and surprise removed.
	/// OnClickBoostItem refuses to open, and CheckAdMoviePlay offers no ad.
	/// </summary>
	bool mIsTimeOver;									// クッキング完了時間は過ぎているかどうか？
	/// <summary>
	/// An item the player toggled in the boost popup. rate is the item's effect_rate. An entry
	/// whose isSelected is false stays in the list but is ignored everywhere.
	/// </summary>
	public class SelectedBoostItem
	{
		public int id;
		public Constants.ITEM_CATEGORY category;
		public int rate;
		public bool isSelected;
	}

	/// <summary>
	/// Present decided by Jadge at the moment RouletteStop runs, and returned by GetResultPresent.
	/// </summary>
	RoulettePresent mGetPresent;

	/// <summary>
	/// Resets all spin and result state and hides the prompts, then calls Fin. Fin destroys sprite
	/// clones left from a previous Init and leaves state CLOSE, so Init sets IDLE again afterwards.
	/// </summary>
	public void ValueInitialize()
	{
		state = eState.IDLE;
		mSpinSpeed									= 0;
		mPreStopAngle								= 0f;
		mBaseSuccessAmount 							= 0;
		mBaseSurpriseAmount 						= 0;
		mBaseFailureAmount							= 0;
		mCurrentTime 								= 0;
		mTargetTime 								= 0;
		mDelayTime 									= 0;
		mSpeedMax 									= 0;
		mSpeedMaxSecond 							= 0;
		mSpeedMaxSecondCount 						= 0;
		mStopSelf 									= false;
		rotateTime 									= 0;
		mRebirthRouletteDeley 						= 1.0f;
		mRebirthRouletteTime 						= 0.3f;
		m_eResult 									= eROULETTE_ATTRIBUTE.NORMAL;
		mIsFinishRoulette 							= false;
		mIsResultRoulette							= false;
		mRestSpeedKeep 								= true;
		mIsTimeOver 								= false;
		mSpeedDownSecoudCount 						= 0;
		mSpeedPower 								= speedDownPower;
		rouletteObject.transform.localRotation		= Quaternion.Euler(0, 0, 0);
		Tap2Start.SetActive(false);
		Tap2Stop.SetActive(false);
		WaitAMinuit.SetActive(false);
		mDivSuccessNum								= 0;
		mDivSurpriseNum								= 0;
		mDivFailureNum								= 0;
		itemButton.SetActive(true);
		mSelectedBoostItems = null;
		Fin();
	}

	/// <summary>
	/// 初期化
	///  HomeStateCookingから呼ばれたときはhomeStateCookingは渡すのは問題ない
	/// </summary>
	public void Init(HomeStateCooking _homeStateCooking) {
		mHomeStateCooking = _homeStateCooking;
		// The cook ware's egg id and finish time drive the whole setup below.
		mActiveCookWare = _homeStateCooking.activeCookWare;
		objectRoulette.gameObject.SetActive(true);
		ValueInitialize();
		state = eState.IDLE;
		Transform parent = rouletteObject.transform.parent;
		mTargetEgg = StaticDataLoader.GetEggDataById(mActiveCookWare.cookingEggId);
		// The flag is the negation of the helper's result. When it is true, the over-time
		// background shows and the item button is hidden.
		mIsTimeOver = !GDUtillity.CheckCookingTimeOver(mActiveCookWare.finishProcessingTime); // クッキングの完了時間が過ぎているかどうか
		
		if(mIsTimeOver) {
			parent.FindChild("BG_OverTime").gameObject.SetActive(true);
			parent.FindChild("BG").gameObject.SetActive(false);
			base.transform.FindChild("GameObject/ButtonItem").gameObject.SetActive(false);
		} else {
			parent.FindChild("BG_OverTime").gameObject.SetActive(false);
			parent.FindChild("BG").gameObject.SetActive(true);
			base.transform.FindChild("GameObject/ButtonItem").gameObject.SetActive(true);
		}
		
		UISprite image = parent.FindChild("Image").GetComponent<UISprite>();
		// The image id is padded to three digits, so 7 gives "Chara_007".
		image.spriteName = "Chara_" + mTargetEgg.image_id.ToString( "D3" );
		image.atlas = globalObject.atlases.GetGudetamaAtlasSmall(image.spriteName);
		image.MakePixelPerfect();
		
		float successAmount;
		float surpriseAmount;
		float failureAmount;
		// Returns the three fractions for this rarity, which add up to 1.
		CreateRouletteBase(mTargetEgg.rarity, out successAmount, out surpriseAmount, out failureAmount);
		// クッキング完了時間を過ぎていたら比率を下げる
		if(mIsTimeOver) {
			// For example, a success of 0.6 becomes 0.18, surprise 0 and failure 0.82, so the
			// three still sum to 1.
			successAmount*= 0.3f;
			surpriseAmount = 0f;
			failureAmount = 1f - successAmount;
		}
		
		// Shows one rarity mark per rarity level, capped at GUDETAMA_RARITY_MAX. For example,
		// rarity 3 enables Rarity1 to Rarity3 and hides the rest.
		int max_rarity = mTargetEgg.rarity;
		if(max_rarity > Constants.GUDETAMA_RARITY_MAX) {
			max_rarity = Constants.GUDETAMA_RARITY_MAX;
		}
		for(int i = 0;i < Constants.GUDETAMA_RARITY_MAX;i++) {
			GameObject temp = parent.FindChild("Rarity/Rarity" + (i + 1)).gameObject;
			if(i < max_rarity) {
				temp.SetActive(true);
			} else {
				temp.SetActive(false);
			}
		}
		
		// Base amounts are kept so that SetTargetAmount can work in differences from them.
		mBaseSuccessAmount 	= successAmount;
		mBaseSurpriseAmount	= surpriseAmount;
		mBaseFailureAmount 	= failureAmount;
		
		mRoulettePanels = CreateRoulettePanels(successAmount, surpriseAmount, failureAmount);
		
		// Clones are taken after the shuffle, so index i in both lists refers to the same panel.
		mBaseRoulettePanels = new List<RoulettePanel>();
		foreach(RoulettePanel temp in mRoulettePanels) {
			mBaseRoulettePanels.Add(temp.Clone());
		}
		
		mSpriteSuccesses  = new List<GameObject>();
		mSpriteSurprises = new List<GameObject>();
		mSpriteFailures  = new List<GameObject>();
		GameObject spriteTemp = null;
		float addAngle = 0f;
		// Each panel gets a clone of its kind's template, filled to its width and rotated to
		// -(start + width) * 360 degrees, where addAngle holds the start. Widths 0.1 then 0.15 put
		// the first clone at -36 degrees and the second at -90.
		foreach(RoulettePanel temp in mRoulettePanels) {
			if(temp.eAttribute == eROULETTE_ATTRIBUTE.NORMAL) {
				if(mIsTimeOver) {
					spriteTemp = Instantiate(spriteSuccessTimeOver.gameObject) as GameObject;
				} else {
					spriteTemp = Instantiate(spriteSuccess.gameObject) as GameObject;
				}
				
				mSpriteSuccesses.Add(spriteTemp);
			} else if(temp.eAttribute == eROULETTE_ATTRIBUTE.SURPRIZE) {
				spriteTemp = Instantiate(spriteSurprise.gameObject) as GameObject;
				mSpriteSurprises.Add(spriteTemp);
			} else {
				spriteTemp = Instantiate(spriteFailure.gameObject) as GameObject;
				mSpriteFailures.Add(spriteTemp);
			}
			
			spriteTemp.transform.eulerAngles = new Vector3(0f,0f,(addAngle + temp.width) * -360f);
			spriteTemp.GetComponent<UISprite>().fillAmount = temp.width;
			spriteTemp.transform.parent = spriteSuccess.gameObject.transform.parent;
			spriteTemp.transform.localScale = Vector3.one;
			spriteTemp.transform.localPosition = Vector3.zero;
			spriteTemp.SetActive(true);
			addAngle += temp.width;
		}
		
		// Only the clones stay visible; the templates are hidden.
		spriteSuccess.gameObject.SetActive(false);
		spriteSurprise.gameObject.SetActive(false);
		spriteFailure.gameObject.SetActive(false);
		spriteSuccessTimeOver.gameObject.SetActive(false);
				
		// The rarity's roulette data supplies the top speed here and the ramp time used in
		// UpdateSpeedUp.
		mRouletteData = StaticDataLoader.GetRouletteDataByRarity(mTargetEgg.rarity);
		mSpeedMax										= mRouletteData.roulette_spd;
		
		scrollText.Init ();
		
		s_item_lists.Record itemIngredients = StaticDataLoader.GetItemDataByEffectId  ((int)Constants.eItemEffectType.SLOWER_ROULETTE);
		if(globalObject.user.cookItemIds.Contains(itemIngredients.id)) {
			// A held cook item with effect SLOWER_ROULETTE slows the top speed by its percent. For
			// example, 20 turns a speed of 500 into 400.
			mSpeedMax -= mSpeedMax * (itemIngredients.effect_rate / 100f);
			
			scrollText.Add((int)Constants.eScrollTextId.ROULETTE_SLOWER_ROULETTE);
		}
		if(IsTimeOverd()){
			scrollText.Add((int)Constants.eScrollTextId.ROULETTE_OVERTIME);
		}
		
		// Holding this item lets the player stop the wheel. Without it, the wheel stops itself
		// after a random 3 to 5 seconds, both ends included for float Random.Range.
		s_item_lists.Record itemChora = StaticDataLoader.GetItemDataByEffectId  ((int)Constants.eItemEffectType.OPEN_ROULETTE_STOP);
		if(globalObject.user.cookItemIds.Contains(itemChora.id)) {
			mStopSelf = true;
		} else {
			mStopSelf = false;
			rotateTime = UnityEngine.Random.Range (ROTATE_TIME_MIN,ROTATE_TIME_MAX);
			currentRotateTime = 0;
		}
		
		// In the tutorial, the buttons are disabled and the stop angle is set to the middle of the
		// first success sprite: its z rotation plus half its fill in degrees. For example, z 300
		// with fill 0.2 gives 336.
		if(HomeStateManagement.GetHomeStateManagement().IsTutorial()) {
			//ボタンを無効にする
			SetButtonActive(false);
			
			UISprite sprite = mSpriteSuccesses[0].GetComponent<UISprite>();
			float owner_angle = sprite.transform.localRotation.eulerAngles.z;
			tutorialAngle = owner_angle + sprite.fillAmount * 0.5f * speedDownPower;
		}
		
		if( scrollText.IsHaveText ()) {
			scrollText.gameObject.SetActive(true);
		}
		
		mIsResultRoulette = false;
		
		// State stays IDLE until RouletteStart is called.
		Tap2Start.SetActive(true);
	}

	void Update()
	{
		Step();
	}
	
	/// <summary>
	/// Runs one state handler per frame. States without a handler wait until some method changes
	/// the state.
	/// </summary>
	void Step()
	{
		switch(state)
		{
		case eState.IDLE:
			break;
		case eState.SPEED_UP:
			UpdateSpeedUp();
			break;
		case eState.SPEED_KEEP:
			UpdateSpeedKeep();
			break;						
		case eState.SPEED_DOWN:
			UpdateSpeedDown();
			break;
		case eState.REBIRTH:
			UpdateRebirth();
			break;
		case eState.POPUP_OPEN:
			break;
		case eState.RESULT:
			// Waits for the result popup to finish, then CheckAdMoviePlay moves on to RESULT_WAIT
			// or MOVIE_WAIT.
			if(mResultEffect != null && mResultEffect.isFinish()) {
				CheckAdMoviePlay();
			}
			break;
		case eState.MOVIE_WAIT:
			break;
		case eState.RESULT_WAIT:
			// SetNweState only assigns the state, so the RESULT side effects of SetState do not
			// rerun.
			if(mResultEffect == null || mResultEffect.isFinish()) {
				mIsFinishRoulette = true;
				SetNweState( eState.IDLE);
			}
			break;
		case eState.CLOSE:
			break;
		default:
			Debug.LogError("Roulette.cs:ありえないステートだぴょん");
			break;
		};
	}

	/// <summary>
	/// ルーレットのベースを作る
	/// </summary>
	public static void CreateRouletteBase( int egg_rarity , out float success , out float surprise , out float failure ){
		// Turns the table percentages into fractions, with success taking the remainder. For
		// example, failure 30 and surprise 10 give 0.6, 0.1 and 0.3. Failure is recomputed as a
		// remainder so the three add to 1 up to float rounding.
		s_cooking_rate.Record cookingRatRecord = StaticDataLoader.GetCookingRate( egg_rarity );
		float hittingRate = 1.0f - ( ( float )cookingRatRecord.failure / 100f + ( float )cookingRatRecord.surprise / 100f );
		success = hittingRate;
		surprise = (float)cookingRatRecord.surprise / 100f;
		failure = 1.0f - (success + surprise);
	}
	

	//成功・失敗・半熟のそれぞれの範囲をパネルに分割した場合、何枚に分けられるかと、その端数を計算		
	private void DivPlateAmount( float width , float Amount , out int divNum , out float rest ){
		// Cuts width into pieces of Amount, with the remainder left in the last piece, which is
		// never more than 2 * Amount. For example, 0.45 with 0.1 gives divNum 4 and rest 0.15. A
		// width of 0 or less gives no pieces.
		rest = width;
		if(width <= 0){
			divNum = 0;
			return;
		}

		divNum = 1;
		while(true) {
			if(rest > Amount * 2) {
				rest = rest - Amount;
			} else {
				break;
			}
			divNum++;
		}
	}

	/// <summary>
	/// Moves random entries into a new list until the input is empty, so the caller's list ends up
	/// emptied.
	/// </summary>
	private List<RoulettePanel> Shuffle(List<RoulettePanel> roulettePlates){
		List<RoulettePanel> result = new List<RoulettePanel>(); //全パネルをここに格納する
		while(roulettePlates.Count > 0){
			RoulettePanel plate = roulettePlates[ GDUtillity.GetRand(0 , roulettePlates.Count ) ];
			result.Add( plate );	//取り出して、resultに格納
			roulettePlates.Remove ( plate );	//取りだしたすパネルはもう使えない
		}
		return result;			//返す
	}

	/// <summary>
	/// Each full panel is 0.1 of the circle, that is 36 degrees.
	/// </summary>
	private float DIV_AMOUNT			= 0.1f;			// 何%ごとにわけるか

	/// <summary>
	/// Panel counts per kind from the last CreateRoulettePanels. SetTargetAmount spreads its
	/// changes evenly over these.
	/// </summary>
	int mDivSuccessNum;
	int mDivSurpriseNum;
	int mDivFailureNum;
	/// <summary>
	/// Seconds elapsed since spin-down began. It drives the speed lerp in UpdateSpeedDown and is
	/// reset only by ValueInitialize.
	/// </summary>
	[SerializeField]float 			mSpeedDownSecoudCount;		// ルーレット停止時間(クッキング成功または失敗を指定した結果によって変わる)
	
	//成功、半熟、失敗のそれぞれのパネルを作成、シャッフルする。
	private List<RoulettePanel> CreateRoulettePanels(float success , float surprise , float failure){
		// Builds panels grouped by kind, then shuffles them. For example, 0.45/0.1/0.45 gives
		// success panels 0.1, 0.1, 0.1 and 0.15, one surprise panel of 0.1 and four failure
		// panels, nine in all.
		List<RoulettePanel> roulettePanels = new List<RoulettePanel>();

		//それぞれのパネルの枚数と、端数を求める。
		int divSuccessNum, divSurpriseNum, divFailureNum;
		float restSuccessAmount, restSurpriseAmount, restFailureAmount;
		DivPlateAmount(success,  DIV_AMOUNT,  out divSuccessNum,	out restSuccessAmount );
		DivPlateAmount(surprise, DIV_AMOUNT,  out divSurpriseNum,	out restSurpriseAmount );
		DivPlateAmount(failure,  DIV_AMOUNT,  out divFailureNum,	out restFailureAmount );
		
		mDivSuccessNum = divSuccessNum;
		mDivSurpriseNum = divSurpriseNum;
		mDivFailureNum = divFailureNum;
		
		for(var i = 0;i < divSuccessNum;i++) {
			RoulettePanel add = new RoulettePanel();
			add.eAttribute = eROULETTE_ATTRIBUTE.NORMAL;
			//最後に端数を追加
			if(i == divSuccessNum-1) {
				add.width = restSuccessAmount;
			} else {
				add.width = DIV_AMOUNT;
				
			}
			roulettePanels.Add(add);
		}
		
		for(var i = 0;i < divSurpriseNum;i++) {
			RoulettePanel add = new RoulettePanel();
			add.eAttribute = eROULETTE_ATTRIBUTE.SURPRIZE;
			//最後に端数を追加
			if(i == divSurpriseNum-1) {
				add.width = restSurpriseAmount;
			} else {
				add.width = DIV_AMOUNT;
				
			}
			roulettePanels.Add(add);
		}
		
		for(var i = 0;i < divFailureNum;i++) {
			RoulettePanel add = new RoulettePanel();
			add.eAttribute = eROULETTE_ATTRIBUTE.FAILURE;
			//最後に端数を追加
			if(i == divFailureNum-1) {
				add.width = restFailureAmount;
			} else {
				add.width = DIV_AMOUNT;
				
			}
			roulettePanels.Add(add);
		}
		
		return Shuffle(roulettePanels);
	}

	/// <summary>
	/// 後始末。各種スプライトをDestroyする。
	/// </summary>
	public void Fin()
	{
		// Setting CLOSE stops Step. Fin destroys every clone still listed and drops both panel
		// lists; the sprite lists keep their entries until Init replaces them.
		state = eState.CLOSE;
		foreach(GameObject temp in mSpriteSuccesses) {
			GameObject.Destroy(temp);
		}
		foreach(GameObject temp in mSpriteFailures) {
			GameObject.Destroy(temp);
		}
		foreach(GameObject temp in mSpriteSurprises) {
			GameObject.Destroy(temp);
		}
		mBaseRoulettePanels = null;
		mRoulettePanels= null;
	}

	/// <summary>
	/// クッキング完了時間が過ぎているかどうか
	/// </summary>
	public bool IsTimeOverd() 
	{
		return mIsTimeOver;
	}

	// 成功確率変更
	public void SetTargetAmount( float successAmount , float time , float add_suprizeAmount=0f) {
		// successAmount is the wanted total success fraction. Above 1 means certain success, so
		// success panels are made full and the others zero; OnFinishBoostItem passes 200 for this
		// case.
		if(successAmount > 1.0f) {
			for(int i = 0;i < mRoulettePanels.Count;i++) {
				if(mRoulettePanels[i].eAttribute == eROULETTE_ATTRIBUTE.NORMAL) {
					mRoulettePanels[i].width = 1f;
				} else if(mRoulettePanels[i].eAttribute == eROULETTE_ATTRIBUTE.FAILURE) {
					mRoulettePanels[i].width = 0f;
				} else if(mRoulettePanels[i].eAttribute == eROULETTE_ATTRIBUTE.SURPRIZE) {
					mRoulettePanels[i].width = 0f;
				}
	 		}
		} else if(add_suprizeAmount > 1.0f) {
			for(int i = 0;i < mRoulettePanels.Count;i++) {
				if(mRoulettePanels[i].eAttribute == eROULETTE_ATTRIBUTE.NORMAL) {
					mRoulettePanels[i].width = 0f;
				} else if(mRoulettePanels[i].eAttribute == eROULETTE_ATTRIBUTE.FAILURE) {
					mRoulettePanels[i].width = 0f;
				} else if(mRoulettePanels[i].eAttribute == eROULETTE_ATTRIBUTE.SURPRIZE) {
					mRoulettePanels[i].width = 1f;
				}
	 		}
		} else if(add_suprizeAmount > 0f) {
			// A surprise boost, together with any success boost, is taken first from failure. If
			// failure runs out, the rest comes from success. For example, with a base of
			// 0.5/0.1/0.4 and a surprise boost of 0.5, failure drops to 0 and success drops by 0.1.
			successAmount -= mBaseSuccessAmount;
			float target_surprise = add_suprizeAmount;
			float target_failure = -add_suprizeAmount - successAmount;
			
			if(target_failure + mBaseFailureAmount < 0f) {
				successAmount += target_failure + mBaseFailureAmount;
				target_failure = - mBaseFailureAmount;
				if(successAmount + mBaseSuccessAmount < 0f) {
					successAmount = - mBaseSuccessAmount;
					target_surprise = 1f;
				}
			}
			
			// Each kind's change is split evenly over its panels and added to the base widths. For
			// example, a success change of -0.1 over two success panels takes 0.05 from each.
			float optionSuccessAmount	= successAmount / (float)mDivSuccessNum;
			float optionFailureAmount	= target_failure / (float)mDivFailureNum;
			float optionSuprizeAmount	= target_surprise / (float)mDivSurpriseNum;
			
			for(int i = 0;i < mRoulettePanels.Count;i++) {
				if(mRoulettePanels[i].eAttribute == eROULETTE_ATTRIBUTE.NORMAL) {
					mRoulettePanels[i].width = mBaseRoulettePanels[i].width + optionSuccessAmount;
				} else if(mRoulettePanels[i].eAttribute == eROULETTE_ATTRIBUTE.FAILURE) {
					mRoulettePanels[i].width = mBaseRoulettePanels[i].width + optionFailureAmount;
				} else if(mRoulettePanels[i].eAttribute == eROULETTE_ATTRIBUTE.SURPRIZE) {
					mRoulettePanels[i].width = mBaseRoulettePanels[i].width + optionSuprizeAmount;
				}
	 		}
		} else  {
			// 差分
			successAmount -= mBaseSuccessAmount;
			
			// Without a surprise boost, extra success comes from failure first, then from surprise
			// once failure reaches zero, with surprise floored at zero. For example, base
			// 0.5/0.1/0.4 with a target of 0.95 gives 0.95/0.05/0. A change of zero restores the
			// base widths.
			float target_failure = -successAmount;
			float target_surprise = 0f;
			
			if(0 > target_failure + mBaseFailureAmount) {
				target_surprise = target_failure + mBaseFailureAmount;
				target_failure = - mBaseFailureAmount;
				if(target_surprise + mBaseSurpriseAmount < 0 ) {
					target_surprise = - mBaseSurpriseAmount;
				}
			}
			
			float optionSuccessAmount	= successAmount / (float)mDivSuccessNum;
			float optionFailureAmount	= target_failure / (float)mDivFailureNum;
			float optionSuprizeAmount	= target_surprise / (float)mDivSurpriseNum;
			
			for(int i = 0;i < mRoulettePanels.Count;i++) {
				if(mRoulettePanels[i].eAttribute == eROULETTE_ATTRIBUTE.NORMAL) {
					mRoulettePanels[i].width = mBaseRoulettePanels[i].width + optionSuccessAmount;
				} else if(mRoulettePanels[i].eAttribute == eROULETTE_ATTRIBUTE.FAILURE) {
					mRoulettePanels[i].width = mBaseRoulettePanels[i].width + optionFailureAmount;
				} else if(mRoulettePanels[i].eAttribute == eROULETTE_ATTRIBUTE.SURPRIZE) {
					mRoulettePanels[i].width = mBaseRoulettePanels[i].width + optionSuprizeAmount;
				}
	 		}
		}
		// Redraws the clones so the wheel shows the new widths.
		SetRouletteAngle(mRoulettePanels);
	}
	
	/// <summary>
	/// Lays out the clones just as Init does, pairing the k-th panel of each kind with the k-th
	/// sprite of that kind.
	/// </summary>
	private void SetRouletteAngle(List<RoulettePanel> plats) {
		GameObject spriteTemp = null;
		
		int nCount = 0;		//充填率の取得の為
		int sCount = 0;		//充填率の取得の為
		int fCount = 0;		//充填率の取得の為
		float updateAngle = 0f;
		foreach(RoulettePanel temp in plats) {
			
			if(temp.eAttribute == eROULETTE_ATTRIBUTE.NORMAL) {
				spriteTemp = mSpriteSuccesses[nCount];
				nCount++;
			} else if(temp.eAttribute == eROULETTE_ATTRIBUTE.FAILURE) {
				spriteTemp = mSpriteFailures[fCount];
				fCount++;
			} else {
				spriteTemp = mSpriteSurprises[sCount];
				sCount++;
			}
			spriteTemp.GetComponent<UISprite>().fillAmount = temp.width;
			spriteTemp.transform.eulerAngles = new Vector3(0f,0f,(updateAngle + temp.width) * -360f);
			
			updateAngle += temp.width;
		}
	}

	/// <summary>
	/// ルーレットスタート。
	/// </summary>
	public void RouletteStart()
	{
		// The prompt is hidden and back buttons are cleared before the state check, so these
		// happen even when the start is refused.
		Tap2Start.SetActive(false);
		BackButtonDispatcher.Clear();
		if( state != eState.IDLE && state != eState.RESULT ) return;
		
		//ボタンを無効にする
		SetButtonActive(false);
		
		// The wait prompt shows only in auto-stop mode.
		if( ! mStopSelf ) WaitAMinuit.SetActive(true);
		
		mIsFinishRoulette = false;              //終了させるフラグをfalseにします
		mRestSpeedKeep = true;
		globalObject.soundManager.PlaySE(SoundManager.eSEName.drumroll_A.ToString(), false, true);
		
		// The percent is applied to the current mSpeedMax, so it compounds with the held slower
		// item. For example, 500 goes to 400 at 20 percent, then to 360 at 10 percent.
		float spdValue = GetSelectedItemSpd();
		if(spdValue > 0.0f) {
			mSpeedMax -= mSpeedMax * (spdValue / 100f);
		}
		
		// A guaranteed-result item stops at once, with the result judged at the starting angle.
		// The wheel still ramps up, then SPEED_KEEP sees mRestSpeedKeep is false and spins down.
		SetState(eState.SPEED_UP);
		if(GetSelectedItemExemption()) {
			RouletteStop();
		} else if(GetSelectedSupprizeAbsolutely()) {
			RouletteStop();
		}
	}
	
	/// <summary>
	/// ルーレットのパネルを削除する。
	/// </summary>
	void DestroyRoulettePanels()
	{
		// Always removes entry 0, so every list ends empty and a later Fin finds nothing to
		// destroy.
		int count = mSpriteSuccesses.Count;
		for( int i = 0; i < count ; ++i)
		{
			GameObject plate = mSpriteSuccesses[0];
			mSpriteSuccesses.Remove( plate );
			UnityEngine.GameObject.Destroy( plate );
		}
		
		count = mSpriteFailures.Count;
		for( int i = 0; i < count ; ++i)
		{
			GameObject plate = mSpriteFailures[0];
			mSpriteFailures.Remove( plate );
			UnityEngine.GameObject.Destroy( plate );
		}
		
		count = mSpriteSurprises.Count;
		for( int i = 0; i < count ; ++i)
		{
			GameObject plate = mSpriteSurprises[0];
			mSpriteSurprises.Remove( plate );
			UnityEngine.GameObject.Destroy( plate );
		}
	}

	void SetStopAngle(float lot) {
		mPreStopAngle = lot * -360;
		if(mPreStopAngle >= speedDownPower) {
			mPreStopAngle -= speedDownPower;
		}
		if(mPreStopAngle < 0.0f) {
			mPreStopAngle += speedDownPower;
		}
	}
	
	public bool IsFinishRoulette()
	{
		return mIsFinishRoulette;
	}
	
	public eROULETTE_ATTRIBUTE GetResult()
	{
		return m_eResult;
	}
	
	private void UpdateSpeedUp() {
		// Speed rises linearly from 0 to mSpeedMax over max_spd_second / 100 seconds. For example,
		// a top speed of 600 over 1.5 s gives 300 degrees per second at 0.75 s. The counter
		// advances after the lerp, so the first frame turns nothing.
		mSpeedMaxSecond = mRouletteData.max_spd_second/100f;
		float t = mSpeedMaxSecondCount / mSpeedMaxSecond;
		t = Mathf.Clamp( t , 0f , 1 );
		mSpinSpeed = Mathf.Lerp(0 , mSpeedMax , t );
		mSpeedMaxSecondCount += Time.deltaTime;
		
		AmountRouletteRotation(mSpinSpeed*Time.deltaTime);
		
		if( mSpeedMaxSecond <= mSpeedMaxSecondCount ) {
			mSpinSpeed = mSpeedMax;
			SetState( eState.SPEED_KEEP );
		}
	}
	
	private void RouletteStop() {
		// The wheel turns toward lower z, so the lot is (360 - angle) / 360. For example, an angle
		// of 270 gives 0.25. Result and present are fixed here, and spin-down only animates them.
		mPreStopAngle = rouletteObject.transform.localRotation.eulerAngles.z;
		mRestSpeedKeep = false;
		WaitAMinuit.SetActive(false);
		Tap2Stop.SetActive(false);
		mIsResultRoulette = true;
		mGetPresent = Jadge((speedDownPower - mPreStopAngle)/speedDownPower);
		
		// With an exemption item selected, only exemption items lose one. Otherwise every selected
		// item with stock loses one, whatever its category. Stock is saved after each case.
		if(GetSelectedItemExemption()) {
			foreach(SelectedBoostItem item in mSelectedBoostItems) {
				if(item.isSelected && globalObject.userItems.dicUseful[item.id].count > 0 && item.category == Constants.ITEM_CATEGORY.RouletteExemption) {
					--globalObject.userItems.dicUseful[item.id].count;
				}
			}
			globalObject.userItems.SaveUsefulData(true);
		} else  if(mSelectedBoostItems != null) {
			foreach(SelectedBoostItem item in mSelectedBoostItems) {
				if(item.isSelected) {
					if(globalObject.userItems.dicUseful[item.id].count > 0) {
						--globalObject.userItems.dicUseful[item.id].count;
					}
				}
			}
			globalObject.userItems.SaveUsefulData(true);
		}
		globalObject.soundManager.StopSE("drumroll_A");
		globalObject.soundManager.PlaySE("drumroll_finish_B");
	}
	
	public bool IsResultRoulette() {
		return mIsResultRoulette;
	}
	
	public bool OnClickRouletteStop()
	{
		// Works only in SPEED_KEEP and self-stop mode, and returns true when the stop is accepted.
		// The state changes on the next frame, when UpdateSpeedKeep sees mRestSpeedKeep is false.
		if(state != eState.SPEED_KEEP) {
			return false;
		}
		if(mStopSelf) {
			RouletteStop();
			return true;
		}
		return false;
	}
	
	void UpdateSpeedKeep() {
		if(mStopSelf) {
			// The stop prompt is re-shown every frame until UpdateSpeedDown hides it.
			Tap2Stop.SetActive(true);
		} else {
				
			currentRotateTime += Time.deltaTime;
			if(rotateTime <= currentRotateTime) {
				// In the tutorial, once the time is up, the wheel keeps spinning until this
				// frame's step would cross tutorialAngle. It then snaps to that angle and stops,
				// so the tutorial lands mid first success panel.
				if(HomeStateManagement.GetHomeStateManagement().IsTutorial()) {
					float cur_angle = rouletteObject.transform.localRotation.eulerAngles.z;
					float next_angle = cur_angle - mSpinSpeed * Time.deltaTime;
					if( (cur_angle < tutorialAngle && tutorialAngle < next_angle)
						|| (next_angle < tutorialAngle && tutorialAngle < cur_angle)
					) {
						rouletteObject.transform.localRotation = Quaternion.Euler(0, 0, tutorialAngle);
						RouletteStop();
					}
				} else {
					RouletteStop();
				}
			}
		}

		// RouletteStop clears this flag, which sends the wheel to spin-down.
		if(mRestSpeedKeep) {
			AmountRouletteRotation(mSpinSpeed * Time.deltaTime);
		} else {
			SetState(eState.SPEED_DOWN);
		}
	}

	/// <summary>
	/// Spin-down length in seconds.
	/// </summary>
	float mSpeedDownSecond = 2;
	void UpdateSpeedDown() {
		if(Tap2Stop.activeSelf) { Tap2Stop.SetActive(false); }
		// Once the spin-down budget is spent, this method does nothing more.
		if(mSpeedPower < 0) {
			return;
		}
		float t = mSpeedDownSecoudCount / mSpeedDownSecond;
		t = Mathf.Clamp( t , 0f , 1 );
		// Speed falls linearly from 360 to near zero over 2 s, which covers about 360 degrees.
		// mSpeedPower starts at 360 and loses the degrees turned, so the wheel makes about one
		// more full turn. The snap below then moves it only slightly back to the judged angle when
		// the stop came during SPEED_KEEP.
		mSpinSpeed = Mathf.Lerp(speedDownPower , 0.001f , t );
		mSpeedPower -= mSpinSpeed * Time.deltaTime;
		
		AmountRouletteRotation(mSpinSpeed * Time.deltaTime);
		
		if(mSpeedPower < 0) {
			rouletteObject.transform.localEulerAngles = new Vector3( 0 , 0 , mPreStopAngle );
			if(m_eResult == eROULETTE_ATTRIBUTE.REBIRTH) {
				InitRebirth();
				SetState( eState.REBIRTH );
			} else {
				SetState( eState.RESULT );
			}
		}
		mSpeedDownSecoudCount += Time.deltaTime;
	}

	float 			targetRebirthRouletteAngle;         // 三体目発見演出目標角度(左向き)

	float 			startRebirthRouletteAngle;			// 三体目発見開始角度
	float 			currentRebirthRouletteAngle;		// 現在の三体目発見状態
	
	/// <summary>
	/// 三体目発見演出を行う為の値を初期化
	/// </summary>
	private void InitRebirth() {
		float rest = 0;
		foreach(var plate in mRoulettePanels) {
			if(plate.eAttribute == eROULETTE_ATTRIBUTE.NORMAL) {
				rest += plate.width * 0.5f;
			}
			rest += plate.width;
		}
		
		startRebirthRouletteAngle = rouletteObject.transform.localEulerAngles.z;
		targetRebirthRouletteAngle = rest;
		currentRebirthRouletteAngle = startRebirthRouletteAngle;
		
		// The wheel waits mRebirthRouletteDeley seconds, then moves over mRebirthRouletteTime
		// seconds.
		mCurrentTime = 0;
		mTargetTime = mRebirthRouletteTime;
		mDelayTime = mRebirthRouletteDeley;
	}
	
	/// <summary>
	/// 三体目発見演出処理。
	/// </summary>
	private void UpdateRebirth() {
		// Delay-adjusted elapsed time: while it is negative the wheel waits, then it lerps to the
		// target, and at the end it snaps there and enters RESULT.
		float currentTime = mCurrentTime - mDelayTime;
		
		if(currentTime >= 0) {
			if(currentTime >= mTargetTime) {
				rouletteObject.transform.localRotation = Quaternion.Euler(0, 0,  targetRebirthRouletteAngle);
				SetState( eState.RESULT );
			} else {
				float param = currentTime / mTargetTime;
				currentRebirthRouletteAngle = Mathf.Lerp(startRebirthRouletteAngle
				                                         , targetRebirthRouletteAngle
				                                         , param);
				rouletteObject.transform.localRotation = Quaternion.Euler(0, 0, currentRebirthRouletteAngle);
			}
		}
		
		mCurrentTime += Time.deltaTime;
	}
	
	private float DrawLots(){
	    return UnityEngine.Random.Range(0, 1.0f);
	}
	
	/// <summary>
	/// Lowers the z angle by the given number of degrees. Unity keeps localEulerAngles in the 0 to
	/// 360 range.
	/// </summary>
	void AmountRouletteRotation(float value){
	    rouletteObject.transform.localEulerAngles = new Vector3(0, 0, rouletteObject.transform.localEulerAngles.z-value);
	}

	/// <summary>
	/// Degrees still to turn during spin-down, starting at one full turn.
	/// </summary>
	float mSpeedPower = speedDownPower;        // ルーレット回転力
	/// <summary>
	/// True while the wheel should keep constant speed.
	/// </summary>
	bool mRestSpeedKeep = true;
	
	
	private float CalcSpeedDownStartSpeed(float _amountSpeed , int roundCount ) {
		float _speedDownPower = 0;
		_speedDownPower += speedDownPower * roundCount;

		float restPower = 0;
		float stock = _speedDownPower;		// 保持用
		while(true) {
			stock -= _amountSpeed;
			restPower += _amountSpeed;
			if(stock <= 0) {
				break;
			}
		}
		return restPower;
	}
	
	/// <summary>
	/// Buttonを無効以外にする
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	void SetButtonActive(bool isActive) {
		if(itemButton != null) {
			itemButton.SetActive(isActive);
		}
	}
	
	/// <summary>
	/// Changes to.
	/// </summary>
	/// <param name="newState">New state.</param>
	void SetState(eState newState)
	{
		// Only RESULT has side effects: the wheel is hidden, its clones are destroyed, and a popup
		// matching m_eResult opens, with REBIRTH sharing the success popup.
		state = newState;
		
		if(newState == eState.RESULT) {
			objectRoulette.gameObject.SetActive(false);
			DestroyRoulettePanels();
			mResultEffect = null;
			switch( m_eResult ) {
			case eROULETTE_ATTRIBUTE.NORMAL:
			case eROULETTE_ATTRIBUTE.REBIRTH:
				mResultEffect = PopUpBigSuccess.OpenByChildAndGetInstance().GetComponent< PopupResultEffect >();
				globalObject.soundManager.PlaySE("succeed");
				break;
			case eROULETTE_ATTRIBUTE.FAILURE:
				mResultEffect = PopUpFailure.OpenByChildAndGetInstance().GetComponent< PopupResultEffect >();
				globalObject.soundManager.PlaySE("failed");
				break;
			case eROULETTE_ATTRIBUTE.SURPRIZE:
				mResultEffect = PopUpSurprise.OpenByChildAndGetInstance().GetComponent< PopupResultEffect >();
				globalObject.soundManager.PlaySE("happening");
				break;
			}
			
			if(mResultEffect != null) {
				mResultEffect.Init();
			} else {
				// If no popup opened, the roulette counts as finished at once.
				mIsFinishRoulette = true;
			}
		}
	}
	
	public void FinishRouletteEffect() {
		if(mResultEffect == null) {
			return;
		}
		mResultEffect.Close();
	}
	
	/// <summary>
	/// Gets the roulette present.
	/// </summary>
	/// <returns>The roulette present.</returns>
	/// <param name="result">Result.</param>
	private RoulettePresent GetRoulettePresent(eROULETTE_ATTRIBUTE result) {

		// Over time, a non-failure gives an ITEM with the failure egg id plus a lottery item, and
		// a failure gives the failure egg. Otherwise success gives the cooked egg, and surprise
		// rolls against paru_egg, then paru_egg + paru_item. With 30 and 20, a roll up to 30 gives
		// a random attribute-1 egg of the recipe, up to 50 an item, and above that the failure
		// egg. Other results give the failure egg.
		RoulettePresent add_present = new RoulettePresent();
		add_present.category = ePresentCategory.INVALID;
		if(mIsTimeOver)
		{
			if( result != eROULETTE_ATTRIBUTE.FAILURE ) {
				add_present.category = ePresentCategory.ITEM;
				add_present.id = StaticDataLoader.GetRecipeDataByRecipeId(mTargetEgg.recipe_id).failure_egg;
				add_present.item_id = GDUtillity.LotterCookFailureItem(mTargetEgg.recipe_id);
			}
			else {
				add_present.category = ePresentCategory.EGG;
				add_present.id = StaticDataLoader.GetRecipeDataByRecipeId(mTargetEgg.recipe_id).failure_egg;
			}
		}
		else {
			if( result == eROULETTE_ATTRIBUTE.NORMAL ) {
				add_present.category = ePresentCategory.EGG;
				add_present.id = mActiveCookWare.cookingEggId;
			}
			else if(result == eROULETTE_ATTRIBUTE.SURPRIZE) {
				s_egg.Record[] egg_recipes = StaticDataLoader.GetEggDatasByRecipeId(mTargetEgg.recipe_id, -1 , false, true);
				int param = GDUtillity.GetRand(0, 100);
				s_cooking_rate.Record cooking = StaticDataLoader.GetCookingRate(mTargetEgg.rarity);
				int paru_egg = cooking.paru_egg;
				int pary_item = cooking.paru_item;

				if(param <= paru_egg) { 
					List<int> sucesses = new List<int>();
					foreach(s_egg.Record temp in egg_recipes) {
						if(temp.attribute == 1) {
							sucesses.Add(temp.egg_id);
						}
					}
					add_present.category = ePresentCategory.EGG;
					add_present.id = sucesses[GDUtillity.GetRand(0,sucesses.Count)];
				} else if(param <= (paru_egg + pary_item)) {
					add_present.category = ePresentCategory.ITEM;
					add_present.id = StaticDataLoader.GetRecipeDataByRecipeId(mTargetEgg.recipe_id).failure_egg;
					add_present.item_id = GDUtillity.LotterCookParuItem(cooking.paru_item_select_id);
				} else {
					add_present.category = ePresentCategory.EGG;
					add_present.id = StaticDataLoader.GetRecipeDataByRecipeId(mTargetEgg.recipe_id).failure_egg;
				}
			} else {
				add_present.category = ePresentCategory.EGG;
				add_present.id = StaticDataLoader.GetRecipeDataByRecipeId(mTargetEgg.recipe_id).failure_egg;
			}
		}
		return add_present;
	}
	
	private RoulettePresent Jadge( float lot ) {
		
		// Guaranteed items bypass the panels, and on these paths the fever flag is not set.
		if(GetSelectedItemExemption()) {
			m_eResult = eROULETTE_ATTRIBUTE.NORMAL;
			return GetRoulettePresent(m_eResult);
		}
		
		if(GetSelectedSupprizeAbsolutely()) {
			m_eResult = eROULETTE_ATTRIBUTE.SURPRIZE;
			return GetRoulettePresent(m_eResult);
		}
		
		float		judgeLot	= 0;
		// FAILURE is the default if the lot falls outside every panel.
		m_eResult = eROULETTE_ATTRIBUTE.FAILURE;
		if(mIsTimeOver) {
			globalObject.user.isFeverFlag = true;
		}
		
		// Walks cumulative widths, with each panel covering the range from above its start up to
		// its end. For example, with widths 0.1 and 0.15, a lot of 0.25 picks the second panel.
		foreach(RoulettePanel panel in mRoulettePanels) {
			if( judgeLot < lot && panel.width + judgeLot >= lot ) {
				m_eResult = panel.eAttribute;
				break;
			}
			judgeLot += panel.width;
		}
		return GetRoulettePresent(m_eResult);
	}
	
	public RoulettePresent GetResultPresent() {
		return mGetPresent;
	}
	/// <summary>
	/// 		   クッキングアイテム
	/// </summary>
	public void OnClickBoostItem( ) {
		//Buttonが二回クリックを防止
		if(Input.GetMouseButton(0) || SceneManager.Search().sceneRoot.IsOpenPopup( ) ||
		   state != eState.IDLE ||
		  mIsTimeOver)
		{
			// The popup opens only while idle, with no other popup open, the mouse not held and
			// the cooking not over time.
			return; 
		}
		
		// POPUP_OPEN blocks RouletteStart until OnFinishBoostItem runs.
		SetState( eState.POPUP_OPEN );
		
		GameObject instance = PopUpBoostItem.OpenByChildAndGetInstance();
		instance.GetComponent<PopupCookingBoostItem>().Init(this);
	}
	
	/// <summary>
	/// Assigns the state without the RESULT side effects of SetState.
	/// </summary>
	public void SetNweState( eState new_state ) {
		state = new_state;
	}

	/// <summary>
	/// クッキングアイテムを閉じたら呼ばれる
	/// </summary>
	public void OnFinishBoostItem( ) {
		// Acts only after OnClickBoostItem has opened the popup.
		if(state != eState.POPUP_OPEN) {
			return;
		}
		
		SetState( eState.IDLE );
		
		float itemRate = GetSelectedItemRate();
		if(itemRate > 0f) {
			scrollText.Add((int)Constants.eScrollTextId.ROULETTE_USING_BOOST_ITEM);
		} else {
			scrollText.Remove((int)Constants.eScrollTextId.ROULETTE_USING_BOOST_ITEM);
		}
		
		float itemSuprizeRate = GetSelectedItemSupprizeRate();
		if(itemSuprizeRate > 0f) {
			scrollText.Add((int)Constants.eScrollTextId.ROULETTE_USING_BOOST_SUPPRIZE_ITEM);
		} else {
			scrollText.Remove((int)Constants.eScrollTextId.ROULETTE_USING_BOOST_SUPPRIZE_ITEM);
		}
		
		if( scrollText.IsHaveText ()) {
			scrollText.gameObject.SetActive(true);
		} else {
			scrollText.gameObject.SetActive(false);
		}
		
		// Exemption wins over absolute surprise, which wins over the summed rates.
		if(GetSelectedItemExemption()) {
			SetTargetAmount(200f, 0.5f, 0f);
		} else if(GetSelectedSupprizeAbsolutely()) { 
			SetTargetAmount(0f, 0.5f, 10f);
		} else {
			SetTargetAmount(mBaseSuccessAmount + itemRate, 0.5f, itemSuprizeRate);
		}
	}
	
	public List<SelectedBoostItem> GetSelectBoostItem() {
		return mSelectedBoostItems;
	}

	/// <summary>
	/// Selects the boot item clear.
	/// </summary>
	/// <param name="item_id">Item_id.</param>
	public void SelectBootItemClear(int item_id) {
		// Does nothing before any selection. An item_id of 0 or less clears all entries; otherwise
		// the first entry with that id is removed.
		if(mSelectedBoostItems == null) { return; }
		
		if(item_id <= 0) {
			mSelectedBoostItems.Clear();
			return;
		}
		
		for(int i = 0;i < mSelectedBoostItems.Count;i++) {
			if(mSelectedBoostItems[i].id == item_id) {
				mSelectedBoostItems.RemoveAt(i);
				return;
			}
		}
	}	
	
	public bool SetSelectBoostItem(int item_id) {
		// A known id is toggled. A new id is added as selected, with its category and rate cached
		// from item data. The return value is the new selection state.
		if(mSelectedBoostItems == null) { 
			mSelectedBoostItems = new List<SelectedBoostItem>();
		}
		s_item_lists.Record record = StaticDataLoader.GetItemDataByItemId(item_id);
		SelectedBoostItem add = null;
		foreach(SelectedBoostItem temp in mSelectedBoostItems) {
			if(temp.id == item_id) {
				temp.isSelected = !temp.isSelected;
				return temp.isSelected;
			}
		}
		add = new SelectedBoostItem();
		add.id = item_id;
		add.category = (Constants.ITEM_CATEGORY)record.category;
		add.rate = record.effect_rate;
		add.isSelected = true;
		mSelectedBoostItems.Add(add);
		return true;
	}
	
	private float GetSelectedItemRate() {
		// Sums the percent of selected Ingredient items that have stock and returns a fraction.
		// For example, 10 and 15 give 0.25.
		int rate = 0;
		if(mSelectedBoostItems != null) {
			foreach(SelectedBoostItem temp in mSelectedBoostItems) {
				if(temp.isSelected && globalObject.userItems.dicUseful[temp.id].count > 0 && temp.category == Constants.ITEM_CATEGORY.Ingredient) {
					rate += temp.rate;
				}
			}
		}
		return ( (float)rate / 100f );
	}
	
	/// <summary>
	/// 三体目を狙うアイテムの確率
	/// </summary>
	private float GetSelectedItemSupprizeRate() {
		// Supprize_Ingredient rates are summed as a fraction. A selected Supprize_Absolutely
		// returns its raw rate at once. That value only affects the scroll-text check, because
		// OnFinishBoostItem takes an earlier branch when such an item is selected.
		int rate = 0;
		if(mSelectedBoostItems == null) { return 0f; }
		foreach(SelectedBoostItem temp in mSelectedBoostItems) {
			if(temp.isSelected && globalObject.userItems.dicUseful[temp.id].count > 0) {
				if(temp.category == Constants.ITEM_CATEGORY.Supprize_Ingredient) {
					rate += temp.rate;
				} else if(temp.category == Constants.ITEM_CATEGORY.Supprize_Absolutely) {
					return temp.rate;
				}
			}
		}
		return ( (float)rate / 100f );
	}
	
	/// <summary>
	/// スペシャルアイテム		：　完成スピードを下げるアイテムを選択
	/// </summary>
	private float GetSelectedItemSpd() {
		// Returns a percent, not a fraction; RouletteStart divides it by 100.
		int rate = 0;
		if(mSelectedBoostItems != null) {
			foreach(SelectedBoostItem temp in mSelectedBoostItems) {
				if(temp.isSelected && globalObject.userItems.dicUseful[temp.id].count > 0 && temp.category == Constants.ITEM_CATEGORY.RouletteDeceleration) {
					rate += temp.rate;
				}
			}
		}
		return rate;
	}
	
	/// <summary>
	/// スペシャルアイテム		：　必ず成功するアイテムを選択
	/// </summary>
	private bool GetSelectedItemExemption() {
		if(mSelectedBoostItems != null) {
			foreach(SelectedBoostItem temp in mSelectedBoostItems) {
				if(temp.isSelected && globalObject.userItems.dicUseful[temp.id].count > 0 && temp.category == Constants.ITEM_CATEGORY.RouletteExemption) {
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// 半熟獲得アイテムのみを確率100％選択
	/// </summary>
	private bool GetSelectedSupprizeAbsolutely() {
		if(mSelectedBoostItems != null) {
			foreach(SelectedBoostItem temp in mSelectedBoostItems) {
				if(temp.isSelected && globalObject.userItems.dicUseful[temp.id].count > 0 && temp.category == Constants.ITEM_CATEGORY.Supprize_Absolutely) {
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// 半熟の基本確率を取得
	/// </summary>
	public float GetBaseSurpriseAmmount() {
		return mBaseSurpriseAmount;
	}
	
	/// <summary>
	/// Degrees in one turn. It serves as the full-circle size, the spin-down start speed and the
	/// spin-down budget.
	/// </summary>
	const float speedDownPower					= 360;

	// チュートリアルでルーレットを止める角度
	[SerializeField]float tutorialAngle = 0;
	
	s_roulette.Record mRouletteData;
	
	ScrollText mScrollText;
	/// <summary>
	/// Found by child name on first use and cached afterwards.
	/// </summary>
	private ScrollText scrollText {
		get {
			if(mScrollText == null) { 
				mScrollText = transform.FindChild("RouletteScrollText").GetComponent<ScrollText>();
			}
			return mScrollText;
		}
	}
	
	/// <summary>
	/// 再挑戦広告を流していいかどうか？
	/// </summary>
	void CheckAdMoviePlay() {
		// リトライしてるか
		if( mActiveCookWare.is_ad_retry_flag ) {
			// Each check that rules out the ad goes to RESULT_WAIT. An ad is offered only for a
			// failure that is not a retry, not a new get and not over time.
			SetState(eState.RESULT_WAIT);
			return;
		}
		if(GetResult() != eROULETTE_ATTRIBUTE.FAILURE) {
			SetState(eState.RESULT_WAIT);
			return;
		}
		// 初ゲットは再挑戦広告を流さない
		if(mActiveCookWare.is_new_get) {
			SetState(eState.RESULT_WAIT);
			return;
		}
		
		// クッキング完了時間を過ぎていたら、広告は流さない
		if( mIsTimeOver ) {
			SetState(eState.RESULT_WAIT);
			return;
		}
		
		bool isPlayMovie 			= false;
		UserServer.Data userData	= UserServer.GetUserData();
		
		// そもそも動画を作ってあるのか
		if( ! userData.mIsEnableVungle && ! userData.mIsEnableMaio && ! userData.mIsEnableAdColony) {
			// No ad network is enabled.
			SetState(eState.RESULT_WAIT);
			return;
		}
		
		/// Vungleが有効だけどVungleの広告がなかったら
		if(userData.mIsEnableVungle && ! VungleHelper.IsAdPlayable(2) ) {
			// Every enabled network must have a playable ad, or no ad is offered.
			SetState(eState.RESULT_WAIT);
			return;
		}
		// Maioが有効だけど、Maioの広告がなかったら
		if( userData.mIsEnableMaio &&  ! MaioHelper.IsAdPlayable(2) ) {
			SetState(eState.RESULT_WAIT);
			return;
		}
		// AdColonyが有効だけど、AdColonyの広告がなかったら
		if(userData.mIsEnableAdColony && ! AdColonyHelper.IsAdPlayable(2) ) {
			SetState(eState.RESULT_WAIT);
			return;
		}
		
		// クールタイム終了かどうか
		if( UserServer.GetNowDataTime() > globalObject.user.RouletteAdMovieTime.AddSeconds( (double)UserServer.GetUserData().mRouletteCoolTime ) ) {
			// After RouletteAdMovieTime plus mRouletteCoolTime seconds, the ad plays with a random
			// chance of mRouletteRetryRate.
			isPlayMovie = Common.RandPer( userData.mRouletteRetryRate );
		} else {
			isPlayMovie = false;
		}
		
		if(!isPlayMovie) {
			SetState(eState.RESULT_WAIT);
			return;
		}
		
		// Closes the result popup, opens the ad popup and waits in MOVIE_WAIT.
		FinishRouletteEffect();
		GameObject instance = Resources.Load<PopupController>("Panels/PopupRouletteAdMovie").OpenByChildAndGetInstance();
		instance.GetComponent<PopupRouletteAdMovie>().Init(this.mHomeStateCooking);
		SetState(eState.MOVIE_WAIT);
	}
}
