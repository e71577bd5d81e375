/*
 * Result popup for a finished cooking ware: it fills in the made egg's name, text, GP and image,
 * plays the sound and animation that fit the cooking result, and the first time a result is shown
 * it records it in the dictionary, achievements, GP and user level. Closing starts a state machine
 * in Run that writes a user log, sends it to the server, waits for the answer, and then opens
 * follow-up popups for egg spall, failure items or announcements before asking where the egg goes.
 * The ware's cooking_state is the shared progress marker; it is advanced and saved at each step so
 * Init records a result only once and ClickCloseButton can pick where the close flow starts.
 */
using UnityEngine;

public class PopupDiscover : PopupController {

	private const string POPUP_INGUIRY_ON_TABLE_PATH = "Panels/PopupInquiryOnTable";
	/// <summary>
	/// Steps of the close flow run by Run; state begins at OPEN_WAIT, the first value, and stays
	/// there until ClickCloseButton or a public method moves it on.
	/// </summary>
	public enum eState{
		OPEN_WAIT,			
		FILE_WRITE,			
		REQ_SERVER,			
		SERVER_WAIT,
		OPEN_EGG_SPALL_POPUP,
		OPEN_ITEM_POPUP,
		OPEN_RECIPE_COMP,
		OPEN_RECIPE_COMP_WAIT,
		IDLE,				
	}

	private eState state;
	
	/// <summary>
	/// Lets DisplayWhitchGudetama act at most once per popup instance.
	/// </summary>
	bool isOpenAskTable = false;

	#region New Get制作完了.
	[SerializeField] private PopupRecipeComplete completePopup;
	#endregion

	#region SNSボタンのScript.
	private DiscoverSnsButton mDiscoverSnsButton;
	protected DiscoverSnsButton discoverSnsButton {
		get{
			// Found once by path under this popup and cached, like the other child lookups below;
			// the path must exist or GetComponent is called on null.
			if( mDiscoverSnsButton == null ){
				mDiscoverSnsButton = transform.FindChild( "TransformObject/DiscoverSnsButton" ).GetComponent<DiscoverSnsButton>();
			}
			return mDiscoverSnsButton;
		}
	}

	/// <summary>
	/// Set by the first ClickCloseButton so further taps cannot restart the close flow; Init clears
	/// it.
	/// </summary>
	private bool isClosed = false;
	public bool IsClosed{
		get{ return this.isClosed; }
	}
	#endregion

	//Local Start

	private UISprite mEggSprite;
	protected UISprite eggSprite {
		get {
			if (mEggSprite == null)
			{
				mEggSprite = transform.FindChild("TransformObject/NewGetGudetama/Gudetama/Anim/Chara_1").GetComponent<UISprite>();
			}
			return mEggSprite;
		}
	}
	
	private UILabel mNameLabel;
	protected UILabel nameLabel {
		get {
			if (mNameLabel == null)
			{
				mNameLabel = transform.FindChild("TransformObject/NewGetGudetama/Name/LabelName").GetComponent<UILabel>();
			}
			return mNameLabel;
		}
	}
	
	private UILabel mLabelGpNum;
	protected UILabel LabelGpNum {
		get {
			if (mLabelGpNum == null)
			{
				mLabelGpNum = transform.FindChild("TransformObject/NewGetGudetama/GP/LabelGPNum").GetComponent<UILabel>();
			}
			return mLabelGpNum;
		}
	}
	
	private UILabel mLabelGet;
	protected UILabel labelGet {
		get {
			if (mLabelGet == null)
			{
				mLabelGet = transform.FindChild("TransformObject/NewGetGudetama/GP/LabelGet").GetComponent<UILabel>();
			}
			return mLabelGet;
		}
	}

	private UILabel mLabelGP;
	protected UILabel labelGP {
		get {
			if (mLabelGP == null)
			{
				mLabelGP = transform.FindChild("TransformObject/NewGetGudetama/GP/LabelGP").GetComponent<UILabel>();
			}
			return mLabelGP;
		}
	}

	private UILabel mGpLabelShadow;
	protected UILabel gpLabelShadow {
		get {
			if (mGpLabelShadow == null)
			{
				mGpLabelShadow = transform.FindChild("TransformObject/NewGetGudetama/GP/LabelGPShadow").GetComponent<UILabel>();
			}
			return mGpLabelShadow;
		}
	}
	
	private UILabel mExplanLabel;
	protected UILabel explanLabel {
		get {
			if (mExplanLabel == null)
			{
				mExplanLabel = transform.FindChild("TransformObject/NewGetGudetama/Explain/LabelExplain").GetComponent<UILabel>();
			}
			return mExplanLabel;
		}
	}
	
	private GameObject mNewIcon;
	protected GameObject newIcon {
		get {
			if (mNewIcon == null)
			{
				mNewIcon = transform.FindChild("TransformObject/NewGetGudetama/NewIcon").gameObject;
			}
			return mNewIcon;
		}
	}
	
	//Local End

	public override void StartOpenAnimation(){
		base.StartOpenAnimation ();
		// Without a cooking context only the discover sound plays and no result animation is
		// shown.
		if (homeStateCooking == null) {
			globalObject.soundManager.PlaySE(SoundManager.eSEName.discover.ToString(), false);
			return;
		}

		// FAILURE shows the failure animation; REBIRTH and SECRET show the success animation with
		// the smoke sound; any result not listed shows the success animation with the discover
		// sound.
		switch( homeStateCooking.activeCookWare.cooking_result )
		{
		case eROULETTE_ATTRIBUTE.FAILURE:
			globalObject.soundManager.PlaySE(SoundManager.eSEName.failed_gudetama.ToString(), false);
			transform.FindChild ("TransformObject/NewGetGudetama/FailureAnim").gameObject.SetActive (true);
			break;
		case eROULETTE_ATTRIBUTE.SURPRIZE:
		case eROULETTE_ATTRIBUTE.FAILURE_ITEM:
        {
            var recipe = StaticDataLoader.GetRecipeDataByRecipeId(homeStateCooking.activeCookWare.cookingRecipeId);

            // SURPRIZE and FAILURE_ITEM count as a failure only when the completed egg is the
            // recipe's failure egg; any other egg gets the surprise animation.
            if (recipe.failure_egg == homeStateCooking.activeCookWare.completeEggId)
            {
                globalObject.soundManager.PlaySE(SoundManager.eSEName.failed_gudetama.ToString(), false);
                transform.FindChild("TransformObject/NewGetGudetama/FailureAnim").gameObject.SetActive(true);
            }
            else
            {
                globalObject.soundManager.PlaySE(SoundManager.eSEName.discover.ToString(), false);
                transform.FindChild("TransformObject/NewGetGudetama/SurpriseAnim").gameObject.SetActive(true);
            }
            break;
        }
		case eROULETTE_ATTRIBUTE.REBIRTH:
			globalObject.soundManager.PlaySE(SoundManager.eSEName.smoke1.ToString(), false);
			transform.FindChild ("TransformObject/NewGetGudetama/SuccessAnim").gameObject.SetActive (true);
			break;
		case eROULETTE_ATTRIBUTE.SECRET:
			transform.FindChild ("TransformObject/NewGetGudetama/SuccessAnim").gameObject.SetActive (true);
			globalObject.soundManager.PlaySE(SoundManager.eSEName.smoke1.ToString(), false);
			break;
		default:
			transform.FindChild ("TransformObject/NewGetGudetama/SuccessAnim").gameObject.SetActive (true);
			globalObject.soundManager.PlaySE(SoundManager.eSEName.discover.ToString(), false);
			break;
		}

	}

	private HomeStateCooking homeStateCooking;
	public s_egg.Record mEgg;	
	private int mEggSpallCount;
	/// <summary>
	/// Fills the popup for eggId and records the result. The recording block runs only while the
	/// ware is still in POPUP_DICSCOVER, and the ware is saved at the end in every case.
	/// </summary>
	public void Init(HomeStateCooking managerObject , int eggId , bool is_first_comp)
	{
		isClosed = false;
		homeStateCooking = managerObject;
		mEgg = StaticDataLoader.GetEggDataById(eggId);
		nameLabel.text = StaticDataLoader.GetEggNameById(mEgg.egg_id);
		explanLabel.text = StaticDataLoader.GetEggExplainById(mEgg.egg_id);
		// The complete flag is cleared as soon as the result is shown; the ware Save further down
		// persists it.
		homeStateCooking.activeCookWare.is_complete_flag = false;

		LabelGpNum.text = mEgg.born_GP.ToString();
		labelGP.text = StaticDataLoader.GetCommonTextByKey("gp");
		labelGet.text = StaticDataLoader.GetCommonTextByKey("gp_get");

		SetSprite();

		//レシピのアンロックチェック
		GDUtillity.CheckUnlockRecipe(managerObject.activeCookWare.cookWareId);
	
		// Egg spall is granted only when the cook made the recipe's failure egg and the result is
		// not FAILURE_ITEM; otherwise it stays 0, and with no spall in earlier logs REQ_SERVER
		// then skips the server wait and the egg spall popup.
		mEggSpallCount = 0;

        var recipe = StaticDataLoader.GetRecipeDataByRecipeId(homeStateCooking.activeCookWare.cookingRecipeId);

        if (recipe.failure_egg == homeStateCooking.activeCookWare.completeEggId
            && homeStateCooking.activeCookWare.cooking_result != eROULETTE_ATTRIBUTE.FAILURE_ITEM)
        {
            mEggSpallCount = StaticDataLoader.GetGoldEggSpallData(managerObject.activeCookWare.cookingRecipeId);
        }

		// 未取りなら完成実績を更新する
		if( homeStateCooking.activeCookWare.cooking_state == HomeStateCooking.eCOOKING_STATE.POPUP_DICSCOVER )
		{
			// The state is advanced before the recording steps, so a later Init for the same
			// result sees COOKING_SERVER and skips this block.
			homeStateCooking.activeCookWare.cooking_state = HomeStateCooking.eCOOKING_STATE.COOKING_SERVER;

			// Tutorial runs skip dictionary and achievement updates.
			if( !SceneManager.Search().IsTutorialMode() )
			{
				globalObject.userDictionary.AddEatCount( StaticDataLoader.GetEggDataById( homeStateCooking.activeCookWare.completeEggId ) , 1 );

				// 実績を追加
				globalObject.userAchievement.Add( Constants.eAchievementType.MAKE_EGG_CATEGORY_COUNT, homeStateCooking.activeCookWare.completeEggId, false );
				
				// 新しいぐでたまを取得したら実績を追加
				if (homeStateCooking.activeCookWare.is_new_get)
				{
					globalObject.userAchievement.Add (Constants.eAchievementType.DICTIONARY_COMP, 0, false);
				}
				
				// つかった食材を採集カウントに追加
				int[] foodStuff = StaticDataLoader.GetFoodStuffByEggId( homeStateCooking.activeCookWare.cookingEggId );
				// Each foodstuff id of the cooked egg adds one use count; an empty array adds
				// none.
				for( int count = 0 ; count < foodStuff.Length ; count ++ )
				{
					globalObject.userAchievement.Add( Constants.eAchievementType.FOODSTUFF_USE_COUNT, foodStuff[count], false );
				}
				
				// 作ったぐでたまを実績に追加
				globalObject.userAchievement.Add (Constants.eAchievementType.SELECT_GUDETAMA_MAKE_COUNT, eggId, false);
			}
			
			// ユーザーデータのGPを更新
			if( SceneManager.Search().IsTutorialMode() ){
				// In tutorial mode GP is reset first, so the user ends with exactly this egg's
				// born_GP.
				globalObject.user.gp = 0;
			}
			globalObject.user.AddGP( mEgg.born_GP , true );
			
			//新規作成の場合はレベルアップ
			if(homeStateCooking.activeCookWare.is_new_get)
			{
				// A newly got egg raises the user level by one, and the new level is passed to the
				// analytics helper.
				globalObject.user.AddUserLevel(1);
				TapJoyHelper.SetUserLevel(globalObject.user.user_level);
				
			}

			//GP取得時タップジョイ送信
			if( mEgg.born_GP > 0 )
			{
				// Only a positive GP gain is sent as an analytics event.
				TapJoyHelper.TrackEvent("GP" , "Add" , "CookingFinish" , mEgg.egg_id.ToString() , "GP_VALUE" , (long)mEgg.born_GP) ;	
			}
			globalObject.user.useCookingCount ++;
			globalObject.user.Save(false, false);
		}

		// Saved even when the recording block was skipped, so the cleared complete flag is always
		// written.
		homeStateCooking.activeCookWare.Save (true);

		//製作時に入手したぐでたまの場合は"NEW"を表示を消す

		if(!homeStateCooking.activeCookWare.is_new_get)
		{
			newIcon.SetActive(false);
		}
		//隠しレシピ解放の確認
		globalObject.userAchievement.lockSecretGudeRecipe.CheckPopupAnnounceIds();

		//SNSボタンの初期化
		discoverSnsButton.Init(eggId);
	}
	
	private void SetSprite(){
		// The image id is zero-padded to three digits: 7 becomes "007", giving atlas and sprite
		// name Chara_007.
		string folderName = mEgg.image_id.ToString("D3");
		
		eggSprite.atlas = globalObject.atlases.GetContainAtlas("Chara_" + folderName);
		eggSprite.spriteName = "Chara_" + folderName;
	}


	/// <summary>
	/// Closeボタン.
	/// </summary>
	public void ClickCloseButton(){
		// Only the first tap acts; the SNS button's collider is switched off so it cannot be used
		// while the close flow runs.
		if (isClosed) {
			return;
		}
		isClosed = true;
		discoverSnsButton.OffCollider ();

		// Saved progress picks the entry point: POPUP_DICSCOVER or COOKING_SERVER means the log is
		// not written yet, so the flow starts at FILE_WRITE; SELECT_TABLE_GUDETAMA means it was
		// written, so the flow goes to the failure-item popup, to a server request while a log
		// file exists, or to the announcements. Other states leave state unchanged.
		switch (homeStateCooking.activeCookWare.cooking_state) {
		case HomeStateCooking.eCOOKING_STATE.POPUP_DICSCOVER:
        case HomeStateCooking.eCOOKING_STATE.COOKING_SERVER:
			state = eState.FILE_WRITE;
			return;
		case HomeStateCooking.eCOOKING_STATE.SELECT_TABLE_GUDETAMA:
			//いにしえ装置の場合は用語集更新完了でOKとする
			if (homeStateCooking.activeCookWare.cooking_result == eROULETTE_ATTRIBUTE.FAILURE_ITEM)
            {
				state = eState.OPEN_ITEM_POPUP;
			} 
            //段階解除だった場合は無視して表示
            else if (homeStateCooking.activeCookWare.cooking_result == eROULETTE_ATTRIBUTE.FAILURE_ITEM)
            {
				state = eState.OPEN_ITEM_POPUP;
			} 
            else
            {
				//ユーザーログがあればサーバーにリクエスト送信
				if (UserLogs.IsUserLogFile ())
                {
					state = eState.REQ_SERVER;
				} 
                else 
                {
					SetOpenRecipState ();
				}
			}
			return;
		}
	}

	/// <summary>
	/// Last step of the flow. In tutorial, or when no egg is on the table (gudetamaID -1), the egg
	/// goes straight onto the table with tap time and smoke tap count reset, and the ware returns
	/// to SELECT_RECIPE. Otherwise the table inquiry popup opens and gets this popup so it can
	/// close it.
	/// </summary>
	private void DisplayWhitchGudetama()
	{
		if (isOpenAskTable) {
			return;
		}

		isOpenAskTable = true;

		bool isTutorial = HomeStateManagement.GetHomeStateManagement().IsTutorial();
	
		if (isTutorial || globalObject.user.gudetamaID == -1)
        {
			globalObject.user.gudetamaID = mEgg.egg_id;
			globalObject.user.tableEgg = mEgg;
			globalObject.user.LastEggTapTime = UserServer.GetNowDataTime ();
			globalObject.user.SmokeEggTapCount = 0;
			globalObject.user.Save(false, false);
			homeStateCooking.activeCookWare.cooking_state = HomeStateCooking.eCOOKING_STATE.SELECT_RECIPE;
			homeStateCooking.activeCookWare.Save(true);
			homeStateCooking.PushEventBackButton();
		}
        else
        {

            PopupInguiryOnTable popup = Resources.Load<PopupInguiryOnTable>(POPUP_INGUIRY_ON_TABLE_PATH);
			GameObject o = popup.OpenByChildAndGetInstance();
			PopupInguiryOnTable script = o.GetComponent<PopupInguiryOnTable>();
			script.Init(mEgg , homeStateCooking , this);
            globalObject.userAnnounce.Save(true);
		}
	}
	
	/// <summary>
	/// Each call does the step for the current state and sets the next one; the steps that open
	/// popups move to IDLE straight away, so each popup opens only once.
	/// </summary>
	protected override void Run()
	{
		base.Run ();
		switch( state )
		{
		case eState.OPEN_WAIT:				//なにもしない
			break;
		case eState.FILE_WRITE:		//ファイル書き込み
            {
            // The new log entry carries only this cook's spall. Entries already in the file are
            // read before the write and their spall is added to mEggSpallCount: with 0 here and an
            // earlier entry holding 2, the total becomes 2 and REQ_SERVER will wait for the
            // server.
            var eggSpallCount = mEggSpallCount;

            var userLogData = new UserLogs.UserLogData(this.mEgg.egg_id, eggSpallCount
                , globalObject.user.gp
                , globalObject.userDictionary.GetMakeCount(mEgg.egg_id)
                , globalObject.user.user_level
                , 0);

            var userLogDatas = UserLogs.GetDataFile();
            if (userLogDatas != null)
            {
                foreach (var userLog in userLogDatas)
                {
                    mEggSpallCount += userLog.mEggSpall;
                }
            }

            UserLogs.WriteUserLogtFile(userLogData);

            // Saving SELECT_TABLE_GUDETAMA right after the write means a later close goes straight
            // to the request and does not write the log again.
            homeStateCooking.activeCookWare.cooking_state = HomeStateCooking.eCOOKING_STATE.SELECT_TABLE_GUDETAMA;
            homeStateCooking.activeCookWare.Save(true);
            state = eState.REQ_SERVER;
			break;
            }
		case eState.REQ_SERVER:		//ユーザーログをサーバーに送信
			{
				// With a positive spall total the answer is awaited so the egg spall popup can
				// follow; with zero the flow goes on at once to the failure-item popup or the
				// announcements.
				if (mEggSpallCount > 0) {
					CookingServer.Request(globalObject.user.guid, null);
					state = eState.SERVER_WAIT;
				} else {
					CookingServer.Request(globalObject.user.guid, null); // ユーザー情報のみリクエスト
					if (homeStateCooking.activeCookWare.cooking_result == eROULETTE_ATTRIBUTE.FAILURE_ITEM) {
						state = eState.OPEN_ITEM_POPUP;
					} else {
						SetOpenRecipState();
					}
				}
				break;
			}
		case eState.SERVER_WAIT:		//リクエスト結果が戻るまで待機
			// On success the server's user data is applied before the spall popup; on failure a
			// maintenance notice or a retry popup opens and state stays IDLE until Retry sets
			// REQ_SERVER again.
			if(CookingServer.IsFinishRequest())
			{
				//成功した場合はそのまま継続、失敗した場合はリトライ画面
				ConnectionPanel.PlayFinish();
				if(CookingServer.IsSuccess())
				{
                    globalObject.user.SetServerUserData();
                    state = eState.OPEN_EGG_SPALL_POPUP;
				}
				else
				{
					//閉塞中の場合は退避
					if(CookingServer.IsMaintaince())
					{
						PopupController popup = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince");
						GameObject popupObj = popup.OpenByChildAndGetInstance();
						PopupFailedConnectGameNotice script = popupObj.GetComponent<PopupFailedConnectGameNotice>();
						script.InitMaintaince(CookingServer.GetErrorMessage());
					}else{
						PopupController popup = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice");
						GameObject popupObj = popup.OpenByChildAndGetInstance();
						PopupFailedConnectGameNotice script = popupObj.GetComponent<PopupFailedConnectGameNotice>();
						script.SetRetryMethod( Retry );

						//リトライ画面が表示している間はシステムボタンでの退避を許容
						BackButtonDispatcher.bTempoTemporarilyEffective = true;
					}
					
					state = eState.IDLE;
				}
				}
				break;

		case eState.OPEN_EGG_SPALL_POPUP: 	//Egg Spallに余りがあるの時はポップアップを開かないといけない
			PopupController popupEggSpall = Resources.Load<PopupController>("Panels/PopupAnnounceEggSpall");
			GameObject objEggSpall = popupEggSpall.OpenByChildAndGetInstance();
			PopupAnnounceEggSpall scriptEggSpall = objEggSpall.GetComponent<PopupAnnounceEggSpall>();
			scriptEggSpall.Init(this);
			// The spall popup gets this instance; state stays IDLE until a public method such as
			// CheckOfflineItem or SetOpenRecipState moves it on.
			state = eState.IDLE;
			break;
		case eState.OPEN_ITEM_POPUP:
			PopupController popupIncident = Resources.Load<PopupController>( "Panels/PopupCookFailureItem" );
			GameObject objIncident = popupIncident.OpenByChildAndGetInstance();
			PopupCookFailureItem scriptIncident = objIncident.GetComponent<PopupCookFailureItem>();
			scriptIncident.Init( homeStateCooking.activeCookWare.failure_item_id, this );
			state = eState.IDLE;
			break;
		case eState.OPEN_RECIPE_COMP:
            // May wait over many calls until no announcement is pending; the table choice then
            // happens on the next call.
            if (!globalObject.userAnnounce.IsAnnounce())
            {
				state = eState.OPEN_RECIPE_COMP_WAIT;
			}
			break;
		case eState.OPEN_RECIPE_COMP_WAIT:
			DisplayWhitchGudetama();
			state = eState.IDLE;
			break;
		case eState.IDLE:			//なにもしない
			break;
		}
	}

	/// <summary>
	/// Handed to the retry popup; it repeats the request with the same spall total.
	/// </summary>
	private void Retry()
	{
		state =  eState.REQ_SERVER; //リクエストリトライ
	}

    /// <summary>
    /// Moves the flow on after it has parked in IDLE: a FAILURE_ITEM result opens the item popup,
    /// and any other result goes to the announcement step.
    /// </summary>
    public void CheckOfflineItem()
    {
		if (homeStateCooking.activeCookWare.cooking_result == eROULETTE_ATTRIBUTE.FAILURE_ITEM) {
			state = eState.OPEN_ITEM_POPUP;
		} else {
			SetOpenRecipState ();
		}
	}

	/// <summary>
	/// Loads announcement items and queues those for the discover place, then OPEN_RECIPE_COMP
	/// waits until they have all been shown.
	/// </summary>
	public void SetOpenRecipState(){
		globalObject.userAnnounce.SetAnnounceItems ();
		globalObject.userAnnounce.CheckPopupAnnounce (UserAnnounce.eAnnouncePlace.DISCOVER);
		state = eState.OPEN_RECIPE_COMP;
	}

}
