using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the gacha scene: gets the courses from the server, switches between them, opens the prize
/// list and the draw confirmation, draws on the server, grants the prize, and drives the draw
/// machine and the result popups.
/// </summary>
public class GachaManager : GMonoBehaviour
{
	public enum eState
	{
		LOADING,
		IDLE,
		SWITCH,
		OPEN_POPUP,
		REQUEST,
		PERFORMANCE,
	}

	/// <summary>Seconds the carousel takes to turn one course.</summary>
	const float SWITCH_TIME = 0.3f;

	eState mState = eState.LOADING;
	public eState State {
		get { return mState; }
	}

	GachaTypes.GachaInfo mGachaInfo = null;
	GachaTypes.eGachaPriceType mLastPriceType = GachaTypes.eGachaPriceType.FREE;
	GachaTypes.eGachaPriceType mSelectPriceType = GachaTypes.eGachaPriceType.GP;

	List<UIAtlas> mGachaItemAtlases = null;
	public List<UIAtlas> gachaItemAtlases {
		get {
			if (mGachaItemAtlases == null) {
				mGachaItemAtlases = Atlases.LoadAtlases(StaticDataLoader.GetABAtlasNamesById(Constants.eAssetBundleAtlas.AB_ATLAS_ID_GACHA_ITEM));
			}
			return mGachaItemAtlases;
		}
	}

	GachaCourseSelect mCourseSelect = null;
	GachaCourseSelect courseSelect {
		get {
			if (mCourseSelect == null) {
				mCourseSelect = transform.FindChild("GachaCourseSelect").GetComponent<GachaCourseSelect>();
			}
			return mCourseSelect;
		}
	}

	GachaAction mGachaAction = null;
	GachaAction gachaAction {
		get {
			if (mGachaAction == null) {
				mGachaAction = transform.FindChild("GachaAction").GetComponent<GachaAction>();
			}
			return mGachaAction;
		}
	}

	Transform mAnimParent = null;
	Transform animParent {
		get {
			if (mAnimParent == null) {
				mAnimParent = transform.FindChild("AnimParent");
			}
			return mAnimParent;
		}
	}

	GameObject mButtons = null;
	GameObject buttons {
		get {
			if (mButtons == null) {
				mButtons = transform.FindChild("Buttons").gameObject;
			}
			return mButtons;
		}
	}

	//----------------------------------------------------------------
	// 初期化
	//----------------------------------------------------------------
	public void Init()
	{
		mState = eState.LOADING;
		RequestGachaInfo();
	}

	void RequestGachaInfo()
	{
		ConnectionPanel.PlayRequest();
		GachaServer.RequestGachaInfo(globalObject.user.guid, FinishGachaInfo);
	}

	void FinishGachaInfo()
	{
		ConnectionPanel.PlayFinish();
		if (!GachaServer.IsSuccess()) {
			OpenErrorPopup(RequestGachaInfo);
			return;
		}
		mGachaInfo = GachaServer.GetGachaInfo();
		courseSelect.Init(mGachaInfo.gachaCourseInfos);
		mState = eState.IDLE;
		RefreshCourse();

		// A draw whose performance was cut off (the app was closed) shows its result now; the prize
		// was granted when it was drawn.
		if (globalObject.userGacha.gachaResults.Count > 0) {
			GachaTypes.GachaResultData result = globalObject.userGacha.gachaResults[0];
			globalObject.userGacha.gachaResults.Clear();
			globalObject.userGacha.Save(false);
			mState = eState.PERFORMANCE;
			buttons.SetActive(false);
			ResultPopupOpen(result, false);
		}
	}

	void Update()
	{
		if (mState == eState.SWITCH && courseSelect.Switch()) {
			mState = eState.IDLE;
			RefreshCourse();
		}
	}

	//----------------------------------------------------------------
	// コース
	//----------------------------------------------------------------
	public GachaTypes.GachaCourseInfo GetCurrentCourse()
	{
		return courseSelect.GetCurrentCourse();
	}

	public GachaTypes.eGachaPriceType GetLastPriceType()
	{
		return mLastPriceType;
	}

	/// <summary>
	/// Shows the current course's name and the draw buttons it allows: free while free draws remain,
	/// GP while GP draws remain, gold when it has a gold price.
	/// </summary>
	void RefreshCourse()
	{
		GachaTypes.GachaCourseInfo course = GetCurrentCourse();
		if (course == null) {
			buttons.SetActive(false);
			return;
		}
		Transform t = buttons.transform;
		t.FindChild("LabelCourseName").GetComponent<UILabel>().text = course.course_name;
		t.FindChild("ButtonFree").gameObject.SetActive(course.free_num > 0);
		t.FindChild("ButtonFree/Label").GetComponent<UILabel>().text = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_free_rest"), course.free_num);
		t.FindChild("ButtonGP").gameObject.SetActive(course.gp_rest > 0);
		t.FindChild("ButtonGP/Label").GetComponent<UILabel>().text = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_gp_rest"), course.gp_rest);
		t.FindChild("ButtonGold").gameObject.SetActive(course.price_gold_egg > 0);
		t.FindChild("ButtonGold/Label").GetComponent<UILabel>().text = GDUtillity.IntToCommaString(course.price_gold_egg);
	}

	public void OnClickLeft()
	{
		SwitchCourse(GachaCourseSelect.eSwitchDirecttion.LEFT);
	}

	public void OnClickRight()
	{
		SwitchCourse(GachaCourseSelect.eSwitchDirecttion.RIGHT);
	}

	void SwitchCourse(GachaCourseSelect.eSwitchDirecttion direction)
	{
		if (mState != eState.IDLE || GetCurrentCourse() == null) return;
		courseSelect.SetTarget(direction, SWITCH_TIME);
		mState = eState.SWITCH;
	}

	//----------------------------------------------------------------
	// 景品一覧
	//----------------------------------------------------------------
	public void OnClickItemInfo()
	{
		if (mState != eState.IDLE || GetCurrentCourse() == null) return;
		mState = eState.OPEN_POPUP;
		ConnectionPanel.PlayRequest();
		GachaServer.RequestCourseItems(globalObject.user.guid, GetCurrentCourse().course_id, OpenItemInfo);
	}

	void OpenItemInfo()
	{
		ConnectionPanel.PlayFinish();
		if (!GachaServer.IsSuccess()) {
			mState = eState.IDLE;
			OpenErrorPopup(null);
			return;
		}
		GameObject popup = Resources.Load<PopupGachaItemInfo>("Panels/PopupGachaItemInfo").OpenByChildAndGetInstance();
		popup.GetComponent<PopupGachaItemInfo>().Init(GachaServer.GetCourseItems(), this);
	}

	/// <summary>
	/// A popup of this scene closed. Does nothing unless a popup was what the scene waited for, so a
	/// draw started from the popup goes on.
	/// </summary>
	public void ClosePopup()
	{
		if (mState == eState.OPEN_POPUP) {
			mState = eState.IDLE;
		}
	}

	//----------------------------------------------------------------
	// ガチャを引く
	//----------------------------------------------------------------
	public void OnClickFree()
	{
		if (mState != eState.IDLE || GetCurrentCourse() == null) return;
		ExecuteGacha(GachaTypes.eGachaPriceType.FREE);
	}

	public void OnClickGP()
	{
		OpenExecutePopup(GachaTypes.eGachaPriceType.GP);
	}

	public void OnClickGold()
	{
		OpenExecutePopup(GachaTypes.eGachaPriceType.GOLD);
	}

	void OpenExecutePopup(GachaTypes.eGachaPriceType priceType)
	{
		if (mState != eState.IDLE || GetCurrentCourse() == null) return;
		mState = eState.OPEN_POPUP;
		mSelectPriceType = priceType;
		GameObject popup = Resources.Load<PopupExecuteGacha>("Panels/PopupExecuteGacha").OpenByChildAndGetInstance();
		popup.GetComponent<PopupExecuteGacha>().Init(GetCurrentCourse(), priceType, new EventDelegate(this, "ExecuteSelectedGacha"), new EventDelegate(this, "ClosePopup"));
	}

	void ExecuteSelectedGacha()
	{
		ExecuteGacha(mSelectPriceType);
	}

	/// <summary>
	/// Draws again with the last price type on the current course.
	/// </summary>
	public void GachaContinue()
	{
		ExecuteGacha(mLastPriceType);
	}

	void ExecuteGacha(GachaTypes.eGachaPriceType priceType)
	{
		GachaTypes.GachaCourseInfo course = GetCurrentCourse();
		mLastPriceType = priceType;
		mState = eState.REQUEST;
		ConnectionPanel.PlayRequest();
		GachaServer.RequestExecute(globalObject.user.guid, course.course_id, priceType, GetPrice(course, priceType), FinishExecute);
	}

	static int GetPrice(GachaTypes.GachaCourseInfo course, GachaTypes.eGachaPriceType priceType)
	{
		switch (priceType) {
		case GachaTypes.eGachaPriceType.GP:
			return course.price_gp;
		case GachaTypes.eGachaPriceType.GOLD:
			return course.price_gold_egg;
		default:
			return 0;
		}
	}

	/// <summary>
	/// The server drew and charged gold or a count: pays GP, grants the prize, stores the result and
	/// its log, then hands the result to the draw machine.
	/// </summary>
	void FinishExecute()
	{
		ConnectionPanel.PlayFinish();
		if (!GachaServer.IsSuccess()) {
			mState = eState.IDLE;
			OpenErrorPopup(null);
			return;
		}
		GachaTypes.GachaCourseInfo course = GetCurrentCourse();
		GachaTypes.GachaResultData result = GachaServer.GetResult();
		int price = GetPrice(course, mLastPriceType);

		if (mLastPriceType == GachaTypes.eGachaPriceType.GP) {
			globalObject.user.AddGP(-price);
		} else if (mLastPriceType == GachaTypes.eGachaPriceType.GOLD) {
			globalObject.user.SetServerUserData();
		}
		AddPrize(result);

		UserGacha userGacha = globalObject.userGacha;
		userGacha.gachaResults.Add(result);
		UserGacha.GachaLog log = new UserGacha.GachaLog();
		log.track_number = result.track_number;
		log.price_type = (int)mLastPriceType;
		log.price_value = price;
		log.course_id = course.course_id;
		userGacha.gachaLogs.Add(log);
		userGacha.passedTrackNumber = result.track_number;
		userGacha.Save(false);

		UpdateCourses(GachaServer.GetGachaInfo());

		mState = eState.PERFORMANCE;
		buttons.SetActive(false);
		gachaAction.Init(result, this);
	}

	/// <summary>
	/// Grants the drawn items: an egg (its item id opens it), a lunchbox object, GP, the rare-serif
	/// boost, or a count of an item.
	/// </summary>
	void AddPrize(GachaTypes.GachaResultData result)
	{
		User user = globalObject.user;
		foreach (GachaTypes.GachaResultData.Item item in result.items) {
			s_item_lists.Record record = StaticDataLoader.GetItemDataByItemId(item.item_id);
			if (record == null) continue;

			switch ((Constants.ITEM_CATEGORY)record.category) {
			case Constants.ITEM_CATEGORY.Gacha_Gudetama:
				if (!user.cookItemIds.Contains(item.item_id)) {
					user.cookItemIds.Add(item.item_id);
				}
				break;
			case Constants.ITEM_CATEGORY.Gacha_LunchBoxObject:
				s_lunchbox_objects.Record lunchbox = StaticDataLoader.GetLunchboxDataByOpenGachaItemId(item.item_id);
				if (lunchbox != null) {
					user.AddLunchBoxObjectId(lunchbox.id);
				}
				break;
			case Constants.ITEM_CATEGORY.Gacha_Money:
				user.AddGP(record.effect_rate * item.value);
				break;
			case Constants.ITEM_CATEGORY.RareSerifRateUp:
				user.SetReraSerifBoostTime(item.item_id);
				break;
			default:
				user.AddItem(item.item_id, item.value, true);
				break;
			}
		}
		user.Save(true);
	}

	/// <summary>
	/// Takes the remaining free and GP counts of the courses from a newer answer.
	/// </summary>
	void UpdateCourses(GachaTypes.GachaInfo info)
	{
		mGachaInfo.bPopupAdvertising = info.bPopupAdvertising;
		foreach (GachaTypes.GachaCourseInfo course in mGachaInfo.gachaCourseInfos) {
			foreach (GachaTypes.GachaCourseInfo newer in info.gachaCourseInfos) {
				if (newer.course_id != course.course_id) continue;
				course.free_num = newer.free_num;
				course.gp_rest = newer.gp_rest;
			}
		}
	}

	//----------------------------------------------------------------
	// 演出
	//----------------------------------------------------------------
	public void ResultPopupOpen(GachaTypes.GachaResultData result, bool canContinue)
	{
		GameObject popup = Resources.Load<PopupGachaResult>("Panels/PopupGachaResult").OpenByChildAndGetInstance();
		popup.GetComponent<PopupGachaResult>().Init(this, result, canContinue);
	}

	/// <summary>
	/// Ends the draw's performance: removes the result animation, shows the header and the course
	/// buttons again and drops the draw logs. Safe to call more than once, and before GachaContinue.
	/// </summary>
	public void FinishPerformance()
	{
		List<GameObject> anims = new List<GameObject>();
		foreach (Transform child in animParent) {
			if (child.GetComponent<GachaResultAnim>() != null) anims.Add(child.gameObject);
		}
		foreach (GameObject anim in anims) {
			Destroy(anim);
		}
		animParent.FindChild("SkipButton").gameObject.SetActive(false);
		HeaderAccessor.headerUIObject.SetActive(true);
		buttons.SetActive(true);

		if (globalObject.userGacha.gachaLogs.Count > 0) {
			globalObject.userGacha.gachaLogs.Clear();
			globalObject.userGacha.SaveLog();
		}
		if (mState == eState.PERFORMANCE) {
			mState = eState.IDLE;
		}
		RefreshCourse();
	}

	/// <summary>
	/// The result could not be shown (an unknown prize): ends the performance and leaves the scene.
	/// </summary>
	public void OccurredErrorFinish()
	{
		FinishPerformance();
		SceneHome.Boot();
	}

	/// <summary>
	/// After a free draw, offers a draw for watching an advert when the server allows one.
	/// </summary>
	public void CheckAdvertise()
	{
		if (mGachaInfo == null || !mGachaInfo.bPopupAdvertising) return;
		mState = eState.OPEN_POPUP;
		GameObject popup = Resources.Load<PopupGachaAdMovie>("Panels/PopupGachaAdMovie").OpenByChildAndGetInstance();
		popup.GetComponent<PopupGachaAdMovie>().Init(new EventDelegate(this, "AdvertiseCompleted"), new EventDelegate(this, "ClosePopup"));
	}

	void AdvertiseCompleted()
	{
		ExecuteGacha(GachaTypes.eGachaPriceType.ADVERTISING);
	}

	//----------------------------------------------------------------
	// 通信エラー
	//----------------------------------------------------------------
	void OpenErrorPopup(PopupFailedConnectGameNotice.RetryMethod retry)
	{
		if (GachaServer.IsMaintaince()) {
			GameObject go = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByChildAndGetInstance();
			go.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince(GachaServer.GetErrorMessage());
		} else {
			GameObject go = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();
			go.GetComponent<PopupFailedConnectGameNotice>().Init(GachaServer.GetErrorMessage(), true);
			if (retry != null) {
				go.GetComponent<PopupFailedConnectGameNotice>().SetRetryMethod(retry);
			}
		}
	}
}
