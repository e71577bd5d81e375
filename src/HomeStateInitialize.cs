/*
 * Entry state for the home scene: Init prepares the kitchen and picks what appears first, and Step
 * reserves StartHomeScene as the next state. Init hides the scroll buttons and forces a chopping
 * board into the first cookware slot until the cooking tutorial is done. It then lays out cookware
 * and owned kitchen items, and opens the first unfinished tutorial scene in a fixed order or fills
 * the egg table from the user's egg. Outside tutorial mode it attaches event pages and the event
 * reform, then either requests a native ad or shows an interstitial plus an info or announce
 * popup. Scene objects are found through fixed hierarchy paths and cached in the properties.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeStateInitialize : HomeStateObjectBase
{
	/// <summary>
	/// Reform id used in tutorial mode and as the fallback when no event reform applies.
	/// </summary>
	private static readonly int DEFAULT_REFORM_ID = 0;
	private const	string ITEM_ID_NAME = "ItemId_";	
	[SerializeField] private GameObject HomeScrollButtonLeft;
	[SerializeField] private GameObject	HomeScrollButtonRight;
	[SerializeField] private GameEggTable gameEggTable;
	[SerializeField] private GameObject buttonDictionary;
	[SerializeField] private GameObject buttonLunchBox;
	/// <summary>
	/// State that Step reserves once initialisation is done.
	/// </summary>
	[SerializeField] private eHOME_STATE StartHomeScene;
	[SerializeField] private PopupController levelupPopup;
	private GameObject mRootObject;
	private HomeInformation mHomeInformation;
	private Transform mRootObjectHome;

	public GameObject rootObject {
		get {
			if (mRootObject == null) {
				// Found by a fixed path two parents up, so the scene hierarchy must match this
				// path exactly.
				mRootObject = this.transform.parent.parent.FindChild("Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome/TransformObject/RootObjectKitchen/TransformObjectKitchen").gameObject;
			}
			return mRootObject;
		}
	}
	private HomeInformation homeInformation {
		get {
			if (mHomeInformation == null) {
				// First HomeInformation among the grandparent's children, cached after the first
				// lookup.
				mHomeInformation = this.transform.parent.parent.GetComponentInChildren<HomeInformation>();
			}
			return mHomeInformation;
		}
	}
	
	private Transform rootObjectHome {
		get {
			if (mRootObjectHome == null) {
				// Unlike rootObject, this search starts from the object tagged "SceneRoot".
				Transform sceneRoot = GameObject.FindWithTag ("SceneRoot").transform;
				mRootObjectHome = sceneRoot.FindChild ("Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome");
			}
			return mRootObjectHome;
		}
	}
	
	public override void Init()
	{
		base.Init();
		
		// ホームボタンを非表示にしておく
		HomeScrollButtonLeft.SetActive(false);
		HomeScrollButtonRight.SetActive(false);	

		// チュートリアル中はプレゼントを強制的に上書きしておく
		if (globalObject.user.gameflags[StaticDataLoader.GetTutorialFlagNameById((int)Constants.eTutorialFlagID.COOKING)] != 1) 
		{
			globalObject.userItems.cookWareDatas[0].CreateNew((int)Constants.CookWareType.ChopBoard);
			globalObject.userItems.SaveUsefulData(true);
		}
		// InitKitchenWare may add the gacha opener item and reserve its announce before the
		// tutorial branch below runs.
		InitCookingWare();
		InitKitchenWare();
		HeaderAccessor.footerObject.SetActive(false);

		// The login bonus is shown by default and hidden again whenever a tutorial scene opens.
		GameObject loginbonus = SceneManager.Search().sceneRoot.GetComponentInChildren<HomeLoginBonus>().gameObject;
		loginbonus.SetActive (true);
		// 最初のチュートリアル
		if (globalObject.user.gameflags[StaticDataLoader.GetTutorialFlagNameById((int)Constants.eTutorialFlagID.INTRODUCRION)] != 1) {
			// The introduction uses egg id 1 instead of the user's table egg.
			s_egg.Record defaultEgg = StaticDataLoader.GetEggDataById (1); 
			SceneManager.Search ().OpenTScene ("TSceneIntroduction");
			gameEggTable.Init (defaultEgg, true, false, true);
			HomeStateManagement.GetHomeStateManagement ().SetTutorial (true);
			loginbonus.SetActive (false);
		} else if (globalObject.user.gameflags[StaticDataLoader.GetTutorialFlagNameById((int)Constants.eTutorialFlagID.COOKING)] != 1) {
			HeaderAccessor.headerUIObject.SetActive(false);
			SceneManager.Search ().OpenTScene ("TSceneCooking");
			HomeStateManagement.GetHomeStateManagement ().SetTutorial (true);
			loginbonus.SetActive (false);
		} else if (globalObject.user.gameflags [StaticDataLoader.GetTutorialFlagNameById((int)Constants.eTutorialFlagID.EGG_TAP)] != 1) {
			SceneManager.Search ().OpenTScene ("TSceneTapEgg");
			HomeStateManagement.GetHomeStateManagement ().SetTutorial (true);
			loginbonus.SetActive (false);
		} else if (globalObject.user.gameflags[StaticDataLoader.GetTutorialFlagNameById((int)Constants.eTutorialFlagID.LUNCHBOX)] != 1) {
			//ランチボックスの増加タイミングを変えたのでランチボックスチュートリアル調整
			s_item_lists.Record lunchboxData = StaticDataLoader.GetItemDataByEffectId((int)Constants.eItemEffectType.OPEN_LUNCHBOX);
			// The lunchbox tutorial starts only once the lunchbox opener item is owned; otherwise
			// the normal egg table is shown and the login bonus stays visible.
			if(globalObject.user.cookItemIds.Contains(lunchboxData.id)) {
				SceneManager.Search().OpenTScene("TSceneLunchbox");
				HomeStateManagement.GetHomeStateManagement().SetTutorial(true);
			} else {
				gameEggTable.Init(globalObject.user.tableEgg, /*isHome=*/true, /*isFerver=*/false, false);				
			}
		} else {
			gameEggTable.Init(globalObject.user.tableEgg, /*isHome=*/true, /*isFerver=*/false, false);
		}

		// リセてないなら、新規ぐでたま出現フラグ init
		if (m_homeStateManagement.IsNewGudetama()) {
			m_homeStateManagement.SetIsNewGudetama( false);
		}

        homeInformation.Initable();

        // Because of the short-circuit, CheckAchieveComplete is not called when CheckDiagnos
        // already returns true; a save happens if either check returns true.
        if (globalObject.userAchievement.CheckDiagnos() || globalObject.userAchievement.CheckAchieveComplete())
        {
            globalObject.userAchievement.Save(true);
        }
        globalObject.userAchievement.lockSecretGudeRecipe.CheckPopupAnnounceIds();

		if (!SceneManager.Search ().IsTutorialMode ())
		{    
			// Once the silver egg count reaches its max, a silver egg exchange announce is
			// reserved.
			if (UserServer.GetUserData ().mEggSpallMax <= UserServer.GetUserData ().mEggSpallCount) {
				globalObject.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.SILVER_EGG_EXCHANGE);
			}

            initLinkAttachEvent();
            AttachReformObject(initEventHomeReform());
			///////////////////////////////////////
			// ネイティブ広告
			if (AdServer.GetPureAdReqCount() < UserServer.GetUserData().mPureAdCountMax && 
			    Common.RandPer(UserServer.GetUserData().mPureAdWeight)) {
				ConnectionPanel.PlayRequest();
				AdServer.PureAdRequest(globalObject.user.guid,new ServerResult.OnFinished(IsFinishPureAdServer));
			} else if(!globalObject.isHomeInfoPoped){
				CheckNendAdInterStitial();
				globalObject.isHomeInfoPoped=true;
				if(HaveNewInfo()){
					GameObject popup = Resources.Load<PopupController>("Panels/PopupOptionInformation").OpenByChildAndGetInstance();
					popup.GetComponent<PopupOptionInformation>().Init(/*_isTop=*/true, /*_isHome=*/false, homeInformation);
					HeaderAccessor.footerObject.SetActive(true);
				} else {
					globalObject.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME);
				}
			}else{
				CheckNendAdInterStitial();
				globalObject.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME);
			}
		} else {
            AttachReformObject(DEFAULT_REFORM_ID);
		}
		// ゲートボール抹茶小倉フラグ
		globalObject.user.SerifSmokeCountMax = StaticDataLoader.GetSmokeVoiceTimeDatas().Length;
		s_item_lists.Record gateballData = StaticDataLoader.GetItemDataByEffectId((int)Constants.eItemEffectType.INCREMENT_SERIF_SMOKE);
		if(!globalObject.user.cookItemIds.Contains(gateballData.id)) {
			// Without the gateball item the smoke voice count falls back to constant
			// SERIF_SMOKE_ITEM_NOT_POSSESSION instead of the full table length.
			globalObject.user.SerifSmokeCountMax = StaticDataLoader.GetConstantById((int)Constants.eConstants.SERIF_SMOKE_ITEM_NOT_POSSESSION);
		}
	}
	public override void Step()
	{
		// Reserved on every Step; HomeStateManagement performs the actual transition.
		m_homeStateManagement.ReserveNextState(this.StartHomeScene);
	}
	/// <summary>
	/// Returns false when the information fetch failed or returned null, and true when at least one
	/// item id is not in the user's checked list.
	/// </summary>
	public bool HaveNewInfo(){
		if (!InformationServer.IsSuccess())
			return false;
		
		InformationServer.Data[] dataArray = InformationServer.GetInformationData();
		if (dataArray == null)
			return false;
		
		foreach (InformationServer.Data data in dataArray) {
			if(!globalObject.user.checkInfoList.Contains(data.mId)){
				return true;
			}
		}
		return false;		
	}
	public void InitCookingWare()
	{	
		// Unlock checks run for each cookware type from Min up to, but not including, Max.
		for(var n=(int)Constants.CookWareType.Min; n<(int)Constants.CookWareType.Max; n++){
			GDUtillity.CheckUnlockRecipe(n);
		}

		// 料理器具配置
		for( int i=0;i<this.rootObject.transform.FindChild("CookItem").childCount; i++) {
			GameObject currentItem = this.rootObject.transform.FindChild("CookItem").GetChild(i).gameObject;
			CookItemCheck itemCheck = currentItem.GetComponent<CookItemCheck>();
			itemCheck.Init();
		}
	}
	public void InitKitchenWare()
	{
		s_item_lists.Record[] dataArray = StaticDataLoader.GetHomeObjectItems();

		s_item_lists.Record openItemData = StaticDataLoader.GetItemDataByEffectId((int)Constants.eItemEffectType.OPEN_GACHA);
		// Once the user level reaches GACHA_OPEN_LEVEL, the gacha opener item is granted with a
		// system-open announce; the Contains check keeps it from being added twice.
		if(!globalObject.user.cookItemIds.Contains(openItemData.id)
			&& globalObject.user.user_level >= StaticDataLoader.GetConstantById((int)Constants.eConstants.GACHA_OPEN_LEVEL)){
			globalObject.user.cookItemIds.Add(openItemData.id);
			globalObject.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.SYSTEM_OPEN,openItemData.effect_id);
		}
		
		// 器具
		foreach(s_item_lists.Record data in dataArray)
		{
			// Only owned items are shown, and an item whose home_object is not found under
			// CookWareItems is skipped.
			if(!globalObject.user.cookItemIds.Contains(data.id)){
				continue;
			}
			Transform o = this.rootObject.transform.FindChild ("CookWareItems/" + data.home_object);
			if( o == null) {
				continue;
			}
			o.gameObject.SetActive(true);
		}
		// The dictionary and lunchbox buttons are shown only when their opener items are owned.
		openItemData = StaticDataLoader.GetItemDataByEffectId((int)Constants.eItemEffectType.OPEN_DICTIONARY);
		if (globalObject.user.cookItemIds.Contains (openItemData.id)) {
			buttonDictionary.SetActive (true);
		} else {
			buttonDictionary.SetActive (false);
		}
		openItemData = StaticDataLoader.GetItemDataByEffectId((int)Constants.eItemEffectType.OPEN_LUNCHBOX);
		if (globalObject.user.cookItemIds.Contains (openItemData.id)) {
			buttonLunchBox.SetActive (true);
		} else {
			buttonLunchBox.SetActive (false);
		}
		
	}

    /// <summary>
    /// A NOTIFY_EVENT takes priority; otherwise a cooking practice or party event is used only
    /// after the item with effect OPEN_GACHA is owned. Pack name example: id 42 gives
    /// "Event/event00042".
    /// </summary>
    private void initLinkAttachEvent()
    {
        EventServer.EventInfo lEvent = null;
        lEvent = EventServer.GetEnableEventInfo(EventServer.eCategory.NOTIFY_EVENT);
        if (lEvent == null)
        {
            s_item_lists.Record openItemData = StaticDataLoader.GetItemDataByEffectId((int)Constants.eItemEffectType.OPEN_GACHA);
            if (!globalObject.user.cookItemIds.Contains(openItemData.id)) { return; }

            EventServer.eCategory[] categorys =
            {
                EventServer.eCategory.COOKING_PRACTICE,
                EventServer.eCategory.COOKING_PARTY,
            };
            foreach (EventServer.eCategory category in categorys)
            {
                lEvent = EventServer.GetEnableEventInfo(category);
                if (lEvent != null) { break; }
            }
            if (lEvent == null) { return; }
        }

        string pack_name = string.Format("Event/event{0:D5}", lEvent.mId);
        GameObject prefab = ABLoader.Load<GameObject>(pack_name, "Event_EventPageRoot");
        // When the event prefab cannot be loaded, nothing is attached.
        if (!prefab) { return; }
        Common.GoSetParent(prefab, rootObject);
    }

    /// <summary>
	/// イベントでリフォームが設定してるかチェックし、リフォームIDを返す
	/// </summary>
    private int initEventHomeReform()
    {
        // With no active MAKEOVER event, the default reform is used.
        EventServer.EventInfo lEvent = EventServer.GetEnableEventInfo(EventServer.eCategory.MAKEOVER);
        if (lEvent == null) { return DEFAULT_REFORM_ID; }

        List<s_reform_events.Record> lReformRecords = StaticDataLoader.GetReformEventsByID(lEvent.mId);
        EventServer.eCategory[] cookingPractice =
            {
                EventServer.eCategory.COOKING_PRACTICE,
                EventServer.eCategory.COOKING_PARTY,
            };
        EventServer.EventInfo lEventCook = null;
        foreach (EventServer.eCategory category in cookingPractice)
        {
            lEventCook = EventServer.GetEnableEventInfo(category);
            if (lEventCook != null) { break; }
        }
        // Saved gacha number for the first active practice or party event, or 0 when neither event
        // is active.
        int lEventGachaTryCount = 0;
        if (lEventCook != null)
        {
            lEventGachaTryCount = globalObject.saveLoad.GetEventGachaNo(lEventCook.mId);
        }
        return GetEventReformIdByEventGachaId(lReformRecords, lEventGachaTryCount);
    }
	/// <summary>
	/// イベントガチャIDとリフォーム配列ID から リフォームIDを取得
	/// </summary>
	private int GetEventReformIdByEventGachaId(List<s_reform_events.Record> _reform_events, int event_gacha_id)
	{
		// Returns the reform of the first record whose event_gacha_id matches. Records with
		// event_gacha_id 0 seen before the match are remembered as the fallback. Example with
		// records (0→3) and (2→5): number 2 gives 5, number 4 gives 3, and an empty list gives 0.
		int default_id = 0;
		foreach (s_reform_events.Record record in _reform_events) {
			if (record.event_gacha_id == 0) {
				default_id = record.reform_id;
			}
			if(record.event_gacha_id != event_gacha_id) { continue; }
			return record.reform_id;
		}
		return default_id;
	}
    
	private void AttachReformObject(int reform_id)
	{
		///////////////////////////////////////
		// BGM を これにストップして再生
		string bgm = StaticDataLoader.GetEventBgmByID(reform_id);
		// The BGM is chosen from the same reform id as the objects.
		globalObject.soundManager.PlayBGM(bgm);
		///////////////////////////////////////
		// リフォーム反映
		List<s_reform_objects.Record> reformObjects = StaticDataLoader.GetReformObjectsByID(reform_id);
		foreach (s_reform_objects.Record record in reformObjects) {
			// Each reform object is loaded from its bundle, and unloadable ones are skipped. A
			// loaded object is placed under the child named by record.parent, with local position
			// zero and scale one.
			GameObject prefab = ABLoader.Load<GameObject>(record.pack, record.prefab);
			if (!prefab) { continue; }

			Transform parentObj = prefab.transform;
			parentObj.parent = rootObjectHome.FindChild(record.parent);
			parentObj.localPosition = Vector3.zero;
			parentObj.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Callback for the ad request. Success with data opens the ad popup with this state; success
	/// without data goes to IsFinshPureAdPopup. A failure opens either the maintenance popup or the
	/// connection-error popup.
	/// </summary>
	public void IsFinishPureAdServer()
	{
		ConnectionPanel.PlayFinish();
		if(AdServer.IsSuccess()){
			AdServer.PureAdData pureAdData = AdServer.GetPureAdData();
			if(pureAdData!=null){
				GameObject popup = Resources.Load<PopupController>("Panels/PopupPureAdvertisement").OpenByChildAndGetInstance();
				popup.GetComponent<PopupPureAdvertisement>().Init(this);
			}else{
				IsFinshPureAdPopup();
			}
		}else{
			if (AdServer.IsMaintaince()) {
				GameObject popup = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByChildAndGetInstance();
				popup.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince(AdServer.GetErrorMessage());
			} else {
				BackButtonDispatcher.bTempoTemporarilyEffective = true;
				GameObject popup = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();
				popup.GetComponent<PopupFailedConnectGameNotice>().Init(null, false);
			}
		}
	}
	/// <summary>
	/// Makes the same info-or-announce choice that Init makes when no ad is requested.
	/// </summary>
	public void IsFinshPureAdPopup(){
		if(!globalObject.isHomeInfoPoped){
			globalObject.isHomeInfoPoped=true;
			if(HaveNewInfo()){
				GameObject popup = Resources.Load<PopupController>("Panels/PopupOptionInformation").OpenByChildAndGetInstance();
				popup.GetComponent<PopupOptionInformation>().Init(/*_isTop=*/true, /*_isHome=*/false, homeInformation);
				HeaderAccessor.footerObject.SetActive(true);
			}else{
				globalObject.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME);
			}
		}else{
			globalObject.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME);
		}
	}
	public void CheckNendAdInterStitial(){
		int id= 4;
		double sec=0;
		// The union_int of ad data record id 4 serves as the interval in seconds. The interstitial
		// shows only once that much time has passed since LastInterstitialTime, and the new time
		// is saved.
		sec=StaticDataLoader.GetAdNendDataById(id).union_int;
		if(UserServer.GetNowDataTime() > globalObject.user.LastInterstitialTime.AddSeconds(sec))
		{
			NendAdHelper.Instance.ShowHomeInterstitial();
			globalObject.user.LastInterstitialTime=UserServer.GetNowDataTime();
			globalObject.user.Save();
		}
	}



}
