/*
 * Runs the cooking screen for one kitchen tool, as a state machine that resumes from the tool's
 * saved progress. Init reads the home state to pick the tool and reads the saved cooking_state to
 * choose a view: recipe choice, the cooking timer, the finished dish or the discovery popup. Taps
 * lead the player from recipe to egg and then to the start popup. Once cooking is done,
 * InitCurtain, Update and the roulette pass through the curtain, cut-in and roulette states.
 * RouletteStop stores the result on activeCookWare and saves it. The static instance and Back
 * route the device back button to PushEventBackButton, which steps back one stage or leaves the
 * screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One instance is live at a time. Init stores it in mInstance and OnDestroy clears it, so the
/// static Back only works between those two calls.
/// </summary>
public class HomeStateCooking : HomeStateObjectBase
{
	/// <summary>
	/// The order matters. The state is saved by its number with each tool's data, so the members
	/// must keep their values. NONE and INSTANTIATE_GUDETAMA are other names for SELECT_RECIPE (0).
	/// </summary>
	public enum eCOOKING_STATE
	{
		SELECT_RECIPE = 0,
		NONE = SELECT_RECIPE,
		INSTANTIATE_GUDETAMA = SELECT_RECIPE,
		SELECT_GUDETAMA,
		GUDETAMA_CONFIRM,
		START_GUDETAMA_EFF,
		COOKING_GUDETAMA,
		COOKING_END_GUDETAMA,
		CURTAIN_IN,
		COOKED_CHECK_EFFECT,
		CURTAIN_OUT,
		ROULETTE_INIT,
		ROULETTE,
		ROULETTE_START,
		ROULETTE_STOP,
		ROULETTE_CLOSE,
		POPUP_DICSCOVER,
		COOKING_SERVER,
		SELECT_TABLE_GUDETAMA,
		COOK_FAILURE_ITEM,
	}

	/// <summary>
	/// Pairs a recipe with how it should be shown. InitSelectRecipe collects these first so that
	/// the final count can pick the placement table before any button is built.
	/// </summary>
	private class RecipeOpenState
	{
		public s_cooking_recipes.Record recipe;

		public SelectRecipeObject.eRecipeOpenState openState;

		public RecipeOpenState(s_cooking_recipes.Record _recipe, SelectRecipeObject.eRecipeOpenState _openState)
		{
			recipe = _recipe;
			openState = _openState;
		}
	}

	/// <summary>
	/// Curtain wait in seconds. It is multiplied by the target frame rate to give
	/// mCurtain_anm_wait_time in frames.
	/// </summary>
	private const int CURTAIN_ANM_WAIT = 1;

	/// <summary>
	/// Read by the static Back callback. It is null before Init and after OnDestroy.
	/// </summary>
	private static HomeStateCooking mInstance;

	/// <summary>
	/// The screen's live state. It is kept apart from activeCookWare.cooking_state, which is the
	/// saved progress. Init maps the saved value onto one of four starting states.
	/// </summary>
	[SerializeField]
	private eCOOKING_STATE eCurrentCookingState;

	/// <summary>
	/// Nothing reads or writes it.
	/// </summary>
	private eCOOKING_STATE eReserveCookingState;

	private int mCurtain_anm_wait_time;

	private float mCookedCheck_anm_wait_time;

	private Animator mCurtain;

	/// <summary>
	/// The Constants.CookWareType value of the open tool. It indexes mActiveRecipePageList directly
	/// and cookWareDatas at one less.
	/// </summary>
	private int mActiveCookWareIndex;

	/// <summary>
	/// A one-shot flag. When it is set, the next Init keeps the tool's recipe page instead of
	/// resetting it to 0, and then clears it.
	/// </summary>
	private bool mIsReqKeepRecipePage;

	private GameObject mTimeOverIcon;

	/// <summary>
	/// The current recipe page for each tool, indexed by CookWareType value. createRecipePage fills
	/// it with a zero for every value below CookWareType.Max.
	/// </summary>
	private List<int> mActiveRecipePageList = new List<int>();

	/// <summary>
	/// Step sets it back to true on each call and clears it while any pop-in animation in the shown
	/// list is still running.
	/// </summary>
	private bool mIsFinishEffectAnimation = true;

	[SerializeField]
	private Transform mCookingUI;

	private Transform mCookingParent;

	private Transform mCurtainParent;

	private Transform mRouletteParent;

	private RouletteCutIn mRouletteCutIn;

	private Cooking_MoveBlinder mCookingMoveBlinder;

	[SerializeField]
	private HomeMoveController homeZoomController;

	private Roulette m_Roulette;

	private GameObject mRootObject;

	public MainCookWareAnim cookingObject;

	private GameObject mSelectRecipeParent;

	private GameObject mSelectRecipePrefab;

	private SelectRecipeObject[] selectRecipeObjects;

	private GameObject mSelectGudetamaParent;

	private GameObject mSelectGudetamaPrefab;

	private SelectGudetamaObject[] selectGudetamaObject;

	private s_egg.Record mSelectEgg;

	private s_cooking_recipes.Record mSelectRecipe;

	private DuringCooking mCookingDuringParent;

	private bool isPopUpEnable;

	private CookingFoodStuffs mFoodStuffs;

	private bool isOpenPopup;

	private bool isCookingArrow;

	public bool IsReqKeepRecipePage
	{
		set
		{
			mIsReqKeepRecipePage = value;
		}
	}

	private int getNeedItemIdActiveRecipe()
	{
		return CookWareGradeUp.GetNeedItemIdCookWare((Constants.CookWareType)mActiveCookWareIndex);
	}

	private bool canUpGradeActiveRecipe()
	{
		return CookWareGradeUp.IsGradeUpCookWare((Constants.CookWareType)mActiveCookWareIndex);
	}

	/// <summary>
	/// Gives the number of recipes on a page, or 0 for pages the tool's level has not opened. For
	/// example, at level 2, pages 0 and 1 return their record count and page 2 returns 0. Negative
	/// pages also return 0.
	/// </summary>
	public int GetCountActiveRecipePage(int page)
	{
		if (page < 0)
		{
			return 0;
		}
		s_cooking_recipes.Record[] reipeDatasByCookWareId = StaticDataLoader.GetReipeDatasByCookWareId(mActiveCookWareIndex, page);
		int levCookWare = CookWareGradeUp.GetLevCookWare((Constants.CookWareType)mActiveCookWareIndex);
		if (page > levCookWare - 1)
		{
			reipeDatasByCookWareId = new s_cooking_recipes.Record[0];
		}
		return reipeDatasByCookWareId.Length;
	}

	/// <summary>
	/// Reads and writes the entry for the active tool. The list must already hold CookWareType.Max
	/// entries.
	/// </summary>
	public int GetPageActiveRecipe()
	{
		return mActiveRecipePageList[mActiveCookWareIndex];
	}

	public void SetPageActiveRecipe(int page)
	{
		mActiveRecipePageList[mActiveCookWareIndex] = page;
	}

	public bool IsFinishEffectAnimation
	{
		get
		{
			return mIsFinishEffectAnimation;
		}
	}

	/// <summary>
	/// cookWareDatas holds tools from index 0, so tool value 1 maps to element 0. An index of 0 or
	/// less yields null.
	/// </summary>
	public CookWareKitchenData activeCookWare
	{
		get
		{
			if (mActiveCookWareIndex <= 0)
			{
				return null;
			}
			return globalObject.userItems.cookWareDatas[mActiveCookWareIndex - 1];
		}
	}

	/// <summary>
	/// Like the getters below, it finds the child object on first use and caches it. Each later
	/// call only does a null check.
	/// </summary>
	public GameObject timeOverIcon
	{
		get
		{
			if (mTimeOverIcon == null)
			{
				mTimeOverIcon = cookingDuringParent.transform.FindChild("TimeOverIcon").gameObject;
			}
			return mTimeOverIcon;
		}
	}

	private Transform cookingParent
	{
		get
		{
			if (mCookingParent == null)
			{
				mCookingParent = mCookingUI.FindChild("CookingObjects");
			}
			return mCookingParent;
		}
	}

	private Transform curtainParent
	{
		get
		{
			if (mCurtainParent == null)
			{
				mCurtainParent = mCookingUI.FindChild("Curtain");
			}
			return mCurtainParent;
		}
	}

	private Transform rouletteParent
	{
		get
		{
			if (mRouletteParent == null)
			{
				mRouletteParent = mCookingUI.FindChild("ResultRoulette");
			}
			return mRouletteParent;
		}
	}

	private RouletteCutIn rouletteCutIn
	{
		get
		{
			if (mRouletteCutIn == null)
			{
				mRouletteCutIn = mCookingUI.FindChild("RouletteCutIn").GetComponent<RouletteCutIn>();
			}
			return mRouletteCutIn;
		}
	}

	public Cooking_MoveBlinder cookingMoveBlinder
	{
		get
		{
			if (mCookingMoveBlinder == null)
			{
				mCookingMoveBlinder = mCookingUI.FindChild("Cooking_MoveBlinder").GetComponent<Cooking_MoveBlinder>();
			}
			return mCookingMoveBlinder;
		}
	}

	public Roulette roulette
	{
		get
		{
			if (m_Roulette == null)
			{
				m_Roulette = rouletteParent.GetComponent<Roulette>();
			}
			return m_Roulette;
		}
	}

	public GameObject rootObject
	{
		get
		{
			if (mRootObject == null)
			{
				// The path is walked from this object's grandparent. InitPopupDiscover uses the
				// result to switch on owned home items under CookWareItems.
				mRootObject = base.transform.parent.parent.FindChild("Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome/TransformObject/RootObjectKitchen/TransformObjectKitchen").gameObject;
			}
			return mRootObject;
		}
	}

	public GameObject selectRecipeParent
	{
		get
		{
			if (mSelectRecipeParent == null)
			{
				mSelectRecipeParent = cookingParent.FindChild("ObjectRecipeList").gameObject;
			}
			return mSelectRecipeParent;
		}
	}

	private GameObject selectRecipePrefab
	{
		get
		{
			if (mSelectRecipePrefab == null)
			{
				mSelectRecipePrefab = Resources.Load("Scenes/Home/SelectRecipe/SelectRecipe") as GameObject;
			}
			return mSelectRecipePrefab;
		}
	}

	private GameObject selectGudetamaParent
	{
		get
		{
			if (mSelectGudetamaParent == null)
			{
				mSelectGudetamaParent = cookingParent.FindChild("ObjectEggList").gameObject;
			}
			return mSelectGudetamaParent;
		}
	}

	private GameObject selectGudetamaPrefab
	{
		get
		{
			if (mSelectGudetamaPrefab == null)
			{
				mSelectGudetamaPrefab = Resources.Load("Scenes/Home/SelectRecipe/SelectGudetama") as GameObject;
			}
			return mSelectGudetamaPrefab;
		}
	}

	public DuringCooking cookingDuringParent
	{
		get
		{
			if (mCookingDuringParent == null)
			{
				mCookingDuringParent = cookingParent.FindChild("DuringCooking").GetComponent<DuringCooking>();
			}
			return mCookingDuringParent;
		}
	}

	/// <summary>
	/// Rebuilds the list with one zero page per CookWareType value, dropping any pages already
	/// stored.
	/// </summary>
	private void createRecipePage()
	{
		mActiveRecipePageList.Clear();
		for (int i = 0; i < (int)Constants.CookWareType.Max; i++)
		{
			mActiveRecipePageList.Add(0);
		}
	}

	/// <summary>
	/// With the default Max, every tool's page is set to 0. With a tool value, only that entry is
	/// reset. For example, Pot (3) resets entry 3 alone, and values below Min change nothing. An
	/// empty list is built first, so the call works even before Start has filled it.
	/// </summary>
	private void resetRecipePage(Constants.CookWareType type = Constants.CookWareType.Max)
	{
		if (mActiveRecipePageList.Count == 0)
		{
			createRecipePage();
		}
		int cookWareIndex = (int)type;
		if (cookWareIndex >= (int)Constants.CookWareType.Max)
		{
			for (int i = 0; i < mActiveRecipePageList.Count; i++)
			{
				mActiveRecipePageList[i] = 0;
			}
		}
		else if (cookWareIndex >= (int)Constants.CookWareType.Min)
		{
			mActiveRecipePageList[cookWareIndex] = 0;
		}
	}

	private void Start()
	{
		mIsReqKeepRecipePage = false;
		createRecipePage();
	}

	/// <summary>
	/// Registered with BackButtonDispatcher in Init and InitRoulette. It forwards to the live
	/// instance.
	/// </summary>
	public static void Back()
	{
		mInstance.PushEventBackButton();
	}

	private CookingFoodStuffs foodStuffs
	{
		get
		{
			if (mFoodStuffs == null)
			{
				mFoodStuffs = GameObject.FindGameObjectWithTag("FoodStuffSet").GetComponent<CookingFoodStuffs>();
			}
			return mFoodStuffs;
		}
	}

	private static HomeStateCooking GetInstance()
	{
		return mInstance;
	}

	private void OnDestroy()
	{
		mInstance = null;
	}

	/// <summary>
	/// Rebuilds the whole screen. It hides all four tool groups, then shows and skins the one for
	/// the current home state. It handles the recipe page flag, moves expired cooking to finished,
	/// and enters the view that matches the saved state. It also runs again after a buy, after a
	/// back step and in BackToSelectRecipe.
	/// </summary>
	public override void Init()
	{
		base.Init();
		mInstance = this;
		BackButtonDispatcher.Add(Back);
		HeaderAccessor.footerObject.SetActive(true);
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive(true);
		cookingMoveBlinder.gameObject.SetActive(true);
		selectRecipeParent.SetActive(false);
		foodStuffs.ClearFoodStuff();
		// All four groups are switched off first, so that only the tool chosen below stays visible
		// when Init runs again for another tool.
		Transform manaitaObjects = cookingParent.transform.FindChild("ObjectsManaita");
		Transform frypanObjects = cookingParent.transform.FindChild("ObjectsFlypan");
		Transform nabeObjects = cookingParent.transform.FindChild("ObjectsNabe");
		Transform microwaveObjects = cookingParent.transform.FindChild("ObjectsMicrowave");
		manaitaObjects.gameObject.SetActive(false);
		frypanObjects.gameObject.SetActive(false);
		nabeObjects.gameObject.SetActive(false);
		microwaveObjects.gameObject.SetActive(false);
		switch (m_homeStateManagement.GetCurrentState())
		{
		case eHOME_STATE.COOKING_MANAITA:
			// Any flag value other than 1 counts as the cooking tutorial not being done yet. The
			// tutorial scene is opened and the footer is hidden.
			if (globalObject.user.gameflags[StaticDataLoader.GetTutorialFlagNameById((int)Constants.eTutorialFlagID.COOKING)] != 1)
			{
				HeaderAccessor.footerObject.SetActive(false);
				HomeStateManagement.GetHomeStateManagement().SetTutorial(true);
				SceneManager.Search().OpenTScene("TSceneCookingSelectRecipe");
			}
			// The tool index is the Constants.CookWareType value: chop board 1, then frypan 2, pot 3
			// and microwave 4.
			mActiveCookWareIndex = (int)Constants.CookWareType.ChopBoard;
			int manaitaLevel = CookWareGradeUp.GetLevCookWare(Constants.CookWareType.ChopBoard);
			UISprite manaitaSprite = Common.ComponentFindChild<UISprite>(manaitaObjects.gameObject, "Manaita");
			if (manaitaSprite != null)
			{
				// The sprite name carries the tool level padded to two digits. For example, level
				// 3 gives CookWare_Manaita_G03. The other tools follow the same pattern for each
				// of their parts.
				manaitaSprite.spriteName = $"CookWare_Manaita_G{manaitaLevel:D2}";
			}
			manaitaObjects.gameObject.SetActive(true);
			cookingObject = manaitaObjects.FindChild("ChopBoardAnim").GetComponent<MainCookWareAnim>();
			cookingObject.Init("ChopBoard");
			break;
		case eHOME_STATE.COOKING_FLYPAN:
		{
			mActiveCookWareIndex = (int)Constants.CookWareType.Frypan;
			int frypanLevel = CookWareGradeUp.GetLevCookWare(Constants.CookWareType.Frypan);
			UISprite frypanSprite = Common.ComponentFindChild<UISprite>(frypanObjects.gameObject, "FrypanAnim/Flypan_Center/Frypan_Front");
			if (frypanSprite != null)
			{
				frypanSprite.spriteName = $"CookWare_FrypanFront_G{frypanLevel:D2}";
			}
			frypanSprite = Common.ComponentFindChild<UISprite>(frypanObjects.gameObject, "FrypanAnim/Flypan_Center/Frypan_Back");
			if (frypanSprite != null)
			{
				frypanSprite.spriteName = $"CookWare_FrypanBack_G{frypanLevel:D2}";
			}
			frypanObjects.gameObject.SetActive(true);
			cookingObject = frypanObjects.FindChild("FrypanAnim").GetComponent<MainCookWareAnim>();
			cookingObject.Init("Frypan");
			break;
		}
		case eHOME_STATE.COOKING_NABE:
		{
			mActiveCookWareIndex = (int)Constants.CookWareType.Pot;
			int potLevel = CookWareGradeUp.GetLevCookWare(Constants.CookWareType.Pot);
			UISprite potSprite = Common.ComponentFindChild<UISprite>(nabeObjects.gameObject, "PotAnim/Pot_Center/Pot_Front");
			if (potSprite != null)
			{
				potSprite.spriteName = $"CookWare_NabeFront_G{potLevel:D2}";
			}
			potSprite = Common.ComponentFindChild<UISprite>(nabeObjects.gameObject, "PotAnim/Pot_Center/Pot_Back");
			if (potSprite != null)
			{
				potSprite.spriteName = $"CookWare_NabeBack_G{potLevel:D2}";
			}
			nabeObjects.gameObject.SetActive(true);
			cookingObject = nabeObjects.FindChild("PotAnim").GetComponent<MainCookWareAnim>();
			cookingObject.Init("Pot");
			break;
		}
		case eHOME_STATE.COOKING_MICROWAVE:
		{
			mActiveCookWareIndex = (int)Constants.CookWareType.Microwave;
			int microwaveLevel = CookWareGradeUp.GetLevCookWare(Constants.CookWareType.Microwave);
			UISprite microwaveSprite = Common.ComponentFindChild<UISprite>(microwaveObjects.gameObject, "MicrowaveAnim/MicrowaveBase");
			if (microwaveSprite != null)
			{
				microwaveSprite.spriteName = $"CookWare_MicrowaveBase_G{microwaveLevel:D2}";
			}
			microwaveSprite = Common.ComponentFindChild<UISprite>(microwaveObjects.gameObject, "MicrowaveAnim/Handle");
			if (microwaveSprite != null)
			{
				microwaveSprite.spriteName = $"CookWare_MicrowaveHandle_G{microwaveLevel:D2}";
			}
			microwaveSprite = Common.ComponentFindChild<UISprite>(microwaveObjects.gameObject, "MicrowaveAnim/Dish");
			if (microwaveSprite != null)
			{
				microwaveSprite.spriteName = $"CookWare_MicrowaveDish_G{microwaveLevel:D2}";
			}
			microwaveSprite = Common.ComponentFindChild<UISprite>(microwaveObjects.gameObject, "MicrowaveAnim/Futa/SideR");
			if (microwaveSprite != null)
			{
				microwaveSprite.spriteName = $"CookWare_MicrowaveWindowSideR_G{microwaveLevel:D2}";
			}
			microwaveSprite = Common.ComponentFindChild<UISprite>(microwaveObjects.gameObject, "MicrowaveAnim/Futa/SideL");
			if (microwaveSprite != null)
			{
				microwaveSprite.spriteName = $"CookWare_MicrowaveWindowSideL_G{microwaveLevel:D2}";
			}
			microwaveSprite = Common.ComponentFindChild<UISprite>(microwaveObjects.gameObject, "MicrowaveAnim/Futa/FutaGlassTop");
			if (microwaveSprite != null)
			{
				microwaveSprite.spriteName = $"CookWare_MicrowaveWindowTop_G{microwaveLevel:D2}";
			}
			microwaveSprite = Common.ComponentFindChild<UISprite>(microwaveObjects.gameObject, "MicrowaveAnim/Futa/FutaGlassUnder");
			if (microwaveSprite != null)
			{
				microwaveSprite.spriteName = $"CookWare_MicrowaveWindowUnder_G{microwaveLevel:D2}";
			}
			microwaveObjects.gameObject.SetActive(true);
			cookingObject = microwaveObjects.FindChild("MicrowaveAnim").GetComponent<MainCookWareAnim>();
			cookingObject.Init("Microwave");
			break;
		}
		default:
			Debug.LogError("未知の調理器具が指定されてるよ = " + m_homeStateManagement.GetCurrentState());
			break;
		}
		// The flag is consumed here. One Init that keeps the page is followed by the normal reset
		// on the next one.
		if (!mIsReqKeepRecipePage)
		{
			resetRecipePage((Constants.CookWareType)mActiveCookWareIndex);
		}
		else
		{
			mIsReqKeepRecipePage = false;
		}
		// Saved progress is moved forward to finished cooking once the timer has run out, whether the
		// state is cooking or the start effect was interrupted.
		bool isCookingTimeUp = GDUtillity.IsFinshCooking(UserServer.GetNowDataTime(), activeCookWare.finishProcessingTime);
		if ((activeCookWare.cooking_state == eCOOKING_STATE.COOKING_GUDETAMA || activeCookWare.cooking_state == eCOOKING_STATE.START_GUDETAMA_EFF) && isCookingTimeUp)
		{
			activeCookWare.cooking_state = eCOOKING_STATE.COOKING_END_GUDETAMA;
		}
		// The grade-up button is hidden in every case. InitSelectRecipe alone decides whether to
		// show it again.
		Common.GoFindChild(mCookingUI.gameObject, "CookingObjects/ButtonGradeUp").SetActive(false);
		// Each saved state is mapped to the view to show. Running cooking resumes the timer view.
		// Finished cooking, or an interrupted curtain, shows the cooked dish. Any stage after the
		// roulette reopens the discovery popup. Every other value starts recipe selection.
		switch (activeCookWare.cooking_state)
		{
		case eCOOKING_STATE.COOKING_GUDETAMA:
		case eCOOKING_STATE.START_GUDETAMA_EFF:
			InitCookingGudeta();
			eCurrentCookingState = eCOOKING_STATE.COOKING_GUDETAMA;
			cookingObject.PlayAnimCooking();
			foodStuffs.Init(activeCookWare.cookingEggId, activeCookWare.cookWareId, true);
			// mSelectEgg and mSelectRecipe are empty after a fresh load, so they are rebuilt from
			// the ids saved on the tool.
			if (mSelectEgg == null)
			{
				mSelectEgg = StaticDataLoader.GetEggDataById(activeCookWare.cookingEggId);
			}
			if (mSelectRecipe == null)
			{
				mSelectRecipe = StaticDataLoader.GetCookRecipeRecord(mActiveCookWareIndex, activeCookWare.cookingRecipeId);
			}
			break;
		case eCOOKING_STATE.COOKING_END_GUDETAMA:
		case eCOOKING_STATE.CURTAIN_IN:
			cookingDuringParent.Init(this);
			cookingObject.PlayAnimCooked();
			eCurrentCookingState = eCOOKING_STATE.COOKING_END_GUDETAMA;
			foodStuffs.Init(activeCookWare.cookingEggId, activeCookWare.cookWareId, true);
			// The timer and item widgets are hidden, so the finished view shows only the dish and
			// the cooking frame.
			cookingDuringParent.cookingTimeObject.gameObject.SetActive(false);
			cookingDuringParent.userfulItemObject.gameObject.SetActive(false);
			cookingDuringParent.gameObject.SetActive(true);
			break;
		case eCOOKING_STATE.POPUP_DICSCOVER:
		case eCOOKING_STATE.COOKING_SERVER:
		case eCOOKING_STATE.SELECT_TABLE_GUDETAMA:
			InitPopupDiscover();
			// The later popup states all fold into SELECT_TABLE_GUDETAMA, so PushEventBackButton
			// treats them as leaving the result.
			eCurrentCookingState = eCOOKING_STATE.SELECT_TABLE_GUDETAMA;
			HeaderAccessor.footerObject.SetActive(false);
			break;
		default:
			InitSelectRecipe();
			eCurrentCookingState = eCOOKING_STATE.SELECT_RECIPE;
			cookingObject.PlayAnimIdle();
			break;
		}
		isPopUpEnable = true;
		isCookingArrow = false;
	}

	/// <summary>
	/// Only the two selection states are checked. Every other state leaves the flag true.
	/// </summary>
	public override void Step()
	{
		mIsFinishEffectAnimation = true;
		switch (eCurrentCookingState)
		{
		case eCOOKING_STATE.SELECT_RECIPE:
		{
			foreach (SelectRecipeObject selectRecipeObject in selectRecipeObjects)
			{
				if (!selectRecipeObject.IsPopAnimationFinish())
				{
					mIsFinishEffectAnimation = false;
				}
			}
			break;
		}
		case eCOOKING_STATE.SELECT_GUDETAMA:
		{
			foreach (SelectGudetamaObject gudetamaObject in selectGudetamaObject)
			{
				if (!gudetamaObject.IsPopAnimationFinish())
				{
					mIsFinishEffectAnimation = false;
				}
			}
			break;
		}
		}
	}

	/// <summary>
	/// Removes any recipe or egg buttons still in the scene when this state ends.
	/// </summary>
	public override void Final()
	{
		DestroyAllRecipeList();
		DestroyAllGudetamaList();
	}

	/// <summary>
	/// Rechecks that an upgrade is possible and that an item is needed. It then opens the buy popup
	/// with the shop record and an image name padded to four digits, for example image 12 gives
	/// Itemkitchen0012.
	/// </summary>
	private void OnTapGradeUp()
	{
		if (!canUpGradeActiveRecipe())
		{
			return;
		}
		int needItemIdActiveRecipe = getNeedItemIdActiveRecipe();
		if (needItemIdActiveRecipe == 0)
		{
			return;
		}
		s_shop_list.Record shopDataById = StaticDataLoader.GetShopDataById(needItemIdActiveRecipe);
		if (shopDataById != null)
		{
			GameObject popupObject = Resources.Load<PopupBuyItem>("Panels/BuyPopup_Item").OpenByChildAndGetInstance();
			PopupBuyItem buyPopup = popupObject.GetComponent<PopupBuyItem>();
			buyPopup.Init(shopDataById, $"Itemkitchen{shopDataById.image_id:D4}");
			buyPopup.EntryOnBuySuccess(onBuySuccess);
			BackButtonDispatcher.Add(buyPopup.OnClickClose);
		}
	}

	/// <summary>
	/// A full Init redraws the tool sprites at the new level. The keep flag is not set, so the
	/// recipe page goes back to 0.
	/// </summary>
	private void onBuySuccess()
	{
		Init();
	}

	/// <summary>
	/// A recipe whose is_event is 0 is always offered. Any other value must equal the mId of one of
	/// the running events passed in.
	/// </summary>
	private bool IsRunningEventRecipe(s_cooking_recipes.Record recipe, List<EventServer.EventInfo> recipe_events)
	{
		if (recipe.is_event == 0)
		{
			return true;
		}
		foreach (EventServer.EventInfo recipe_event in recipe_events)
		{
			if (recipe.is_event == recipe_event.mId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds the recipe buttons for the active tool and page. Recipes are filtered by running
	/// event, egg count, user level and unlock state. Each button is then placed from the placement
	/// table picked by the final count and animated in with a staggered delay.
	/// </summary>
	private void InitSelectRecipe()
	{
		DestroyAllRecipeList();
		SelectEnableParent(eCOOKING_STATE.SELECT_RECIPE, true);
		GameObject gradeUpButton = Common.GoFindChild(cookingParent.gameObject, "ButtonGradeUp");
		gradeUpButton.GetComponent<ButtonGradeUp>().Init(mActiveCookWareIndex);
		Common.GoSetCallBackButtonOnClickEvent(gradeUpButton, this, "OnTapGradeUp");
		// The button stays hidden in tutorial mode, when no upgrade is possible, when the needed
		// item id is 0, when the shop has no record for it, or when the user fails the shop
		// condition.
		bool showGradeUpButton = !SceneManager.Search().IsTutorialMode();
		if (showGradeUpButton)
		{
			showGradeUpButton = canUpGradeActiveRecipe();
		}
		if (showGradeUpButton)
		{
			showGradeUpButton = false;
			int needItemIdActiveRecipe = getNeedItemIdActiveRecipe();
			if (needItemIdActiveRecipe != 0)
			{
				s_shop_list.Record shopDataById = StaticDataLoader.GetShopDataById(needItemIdActiveRecipe);
				if (shopDataById != null && globalObject.user.IsConditionCheck(shopDataById))
				{
					showGradeUpButton = true;
				}
			}
		}
		Common.GoSetActive(gradeUpButton, showGradeUpButton);
		// Recipes come from the page stored for this tool. Init either reset this page to 0 or
		// kept it just before.
		s_cooking_recipes.Record[] reipeDatasByCookWareId = StaticDataLoader.GetReipeDatasByCookWareId(mActiveCookWareIndex, mActiveRecipePageList[mActiveCookWareIndex]);
		List<RecipeOpenState> recipeStates = new List<RecipeOpenState>();
		// Holds the active practice and party events and every active limited-recipe event, for
		// IsRunningEventRecipe below.
		List<EventServer.EventInfo> runningEvents = new List<EventServer.EventInfo>();
		EventServer.EventInfo practiceEvent = EventServer.GetEnableEventInfo(EventServer.eCategory.COOKING_PRACTICE);
		if (practiceEvent != null)
		{
			runningEvents.Add(practiceEvent);
		}
		EventServer.EventInfo partyEvent = EventServer.GetEnableEventInfo(EventServer.eCategory.COOKING_PARTY);
		if (partyEvent != null)
		{
			runningEvents.Add(partyEvent);
		}
		List<EventServer.EventInfo> enableEventInfos = EventServer.GetEnableEventInfos(EventServer.eCategory.LIMITED_RECIPES);
		runningEvents.AddRange(enableEventInfos);
		for (int i = 0; i < reipeDatasByCookWareId.Length; i++)
		{
			int recipe_id = reipeDatasByCookWareId[i].recipe_id;
			if (!IsRunningEventRecipe(reipeDatasByCookWareId[i], runningEvents))
			{
				continue;
			}
			s_egg.Record[] eggDatasByRecipeId = StaticDataLoader.GetEggDatasByRecipeId(recipe_id, -1, false, true);
			// A recipe is skipped if it has no eggs. An event recipe is also skipped below the
			// level in constant GACHA_OPEN_LEVEL, or while the tool has no unlocked recipes yet.
			if (eggDatasByRecipeId.Length <= 0 || (reipeDatasByCookWareId[i].is_event > 0 && ((globalObject.user.user_level < StaticDataLoader.GetConstantById((int)Constants.eConstants.GACHA_OPEN_LEVEL)) || activeCookWare.unlock_recipe_ids.Count <= 0)))
			{
				continue;
			}
			// Unlocked recipes are always shown as HAVED. During the tutorial, no other recipe is
			// shown.
			if (activeCookWare.unlock_recipe_ids.Contains(reipeDatasByCookWareId[i].recipe_id))
			{
				recipeStates.Add(new RecipeOpenState(reipeDatasByCookWareId[i], SelectRecipeObject.eRecipeOpenState.HAVED));
			}
			else if (!m_homeStateManagement.IsTutorial())
			{
				// LOCK recipes get no button. The three other states are shown with their own
				// look.
				SelectRecipeObject.eRecipeOpenState openState = GDUtillity.IsUnlockRecipeByRecipeId(reipeDatasByCookWareId[i]);
				switch (openState)
				{
				case SelectRecipeObject.eRecipeOpenState.LOCK:
					break;
				case SelectRecipeObject.eRecipeOpenState.OPEN_LOCK:
				case SelectRecipeObject.eRecipeOpenState.OPEN:
				case SelectRecipeObject.eRecipeOpenState.HAVED:
					recipeStates.Add(new RecipeOpenState(reipeDatasByCookWareId[i], openState));
					break;
				default:
					Debug.LogError("INVALID STATE:" + openState.ToString());
					break;
				}
			}
		}
		// The table is chosen by how many buttons will exist and is read by button index. The
		// filtering above has to end before this call.
		s_select_recipe_menu_pos.Record[] reipePlacementDatasByRecipeNum = StaticDataLoader.GetReipePlacementDatasByRecipeNum(recipeStates.Count);
		selectRecipeObjects = new SelectRecipeObject[recipeStates.Count];
		for (int j = 0; j < recipeStates.Count; j++)
		{
			GameObject recipeButton = UnityEngine.Object.Instantiate(selectRecipePrefab) as GameObject;
			recipeButton.transform.parent = selectRecipeParent.transform;
			recipeButton.transform.localPosition = Vector3.zero;
			recipeButton.transform.localScale = Vector3.one;
			SelectRecipeObject recipeObject = recipeButton.GetComponent<SelectRecipeObject>();
			selectRecipeObjects[j] = recipeObject;
			recipeObject.Init(this, recipeStates[j].recipe, recipeStates[j].openState);
			s_select_recipe_menu_pos.Record record = reipePlacementDatasByRecipeNum[j];
			// The scale is stored in hundredths, so 80 gives 0.8. The delay grows by 0.1 per
			// button, so the third button (j = 2) waits 0.2.
			recipeObject.SetTarget(new Vector3(record.pos_x, record.pos_y, 0f), new Vector2((float)record.scale / 100f, (float)record.scale / 100f), 0.18f, 0.1f * (float)j);
			mIsFinishEffectAnimation = false;
		}
	}

	private void CreateRecipeObjects()
	{
	}

	public void ReloadRecipeList()
	{
		DestroyAllRecipeList();
		InitSelectRecipe();
	}

	/// <summary>
	/// Destroy only removes objects at the end of the frame, so childCount does not shrink inside
	/// the loop. Hiding each child first makes it disappear at once.
	/// </summary>
	private void DestroyAllRecipeList()
	{
		selectRecipeObjects = null;
		for (int i = 0; i < selectRecipeParent.transform.childCount; i++)
		{
			selectRecipeParent.transform.GetChild(i).gameObject.SetActive(false);
			UnityEngine.Object.Destroy(selectRecipeParent.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Ignored outside SELECT_RECIPE, so an extra tap cannot start egg selection twice. The state
	/// changes before the list is destroyed, so Step stops walking the array that gets set to null.
	/// </summary>
	public void ClickEventRecipeMenu(s_cooking_recipes.Record select_recipe)
	{
		if (eCurrentCookingState != eCOOKING_STATE.SELECT_RECIPE)
		{
			return;
		}
		eCurrentCookingState = eCOOKING_STATE.SELECT_GUDETAMA;
		DestroyAllRecipeList();
		mSelectRecipe = select_recipe;
		InitSelectGudetama(mSelectRecipe.recipe_id);
	}

	/// <summary>
	/// Outside the tutorial, there is one button for each egg returned for the recipe, placed from
	/// the table for that count. The tutorial builds a single button for a fixed egg id in the
	/// first single-button slot.
	/// </summary>
	private void InitSelectGudetama(int recipe_id)
	{
		DestroyAllGudetamaList();
		SelectEnableParent(eCOOKING_STATE.SELECT_GUDETAMA, false, true);
		Common.GoSetActive(Common.GoFindChild(cookingParent.gameObject, "ButtonGradeUp"), false);
		// Worked out once and passed to every button, so all eggs of a recipe share the same
		// secret setting.
		bool is_secret = GDUtillity.IsSecretOpenCheck(recipe_id);
		if (!m_homeStateManagement.IsTutorial())
		{
			s_egg.Record[] eggDatasByRecipeId = StaticDataLoader.GetEggDatasByRecipeId(recipe_id, 0, true, true);
			s_select_gudetama_menu_pos.Record[] reipePlacementDatasByGudetamaNum = StaticDataLoader.GetReipePlacementDatasByGudetamaNum(eggDatasByRecipeId.Length);
			selectGudetamaObject = new SelectGudetamaObject[eggDatasByRecipeId.Length];
			for (int i = 0; i < eggDatasByRecipeId.Length; i++)
			{
				s_select_gudetama_menu_pos.Record placement = reipePlacementDatasByGudetamaNum[i];
				selectGudetamaObject[i] = CreateGudetamaButton(eggDatasByRecipeId[i].egg_id, is_secret, placement, 0.1f * (float)i);
			}
		}
		else
		{
			selectGudetamaObject = new SelectGudetamaObject[1];
			s_select_gudetama_menu_pos.Record[] tutorialPlacements = StaticDataLoader.GetReipePlacementDatasByGudetamaNum(1);
			s_select_gudetama_menu_pos.Record tutorialPlacement = tutorialPlacements[0];
			selectGudetamaObject[0] = CreateGudetamaButton(9, is_secret, tutorialPlacement, 0f);
		}
	}

	private SelectGudetamaObject CreateGudetamaButton(int egg_id, bool is_secret, s_select_gudetama_menu_pos.Record placement, float delay)
	{
		GameObject gudetamaButton = UnityEngine.Object.Instantiate(selectGudetamaPrefab) as GameObject;
		gudetamaButton.transform.parent = selectGudetamaParent.transform;
		gudetamaButton.transform.localPosition = new Vector3(0f, 0f, 0f);
		gudetamaButton.transform.localScale = Vector3.one;
		SelectGudetamaObject gudetamaObject = gudetamaButton.GetComponent<SelectGudetamaObject>();
		gudetamaObject.Init(this, egg_id, is_secret);
		// The egg's own scale is multiplied by the slot scale in hundredths. For example, 1.2 with
		// a slot of 50 gives 0.6.
		float scale = StaticDataLoader.GetReipeGudetamaScaleDataById(egg_id) * ((float)placement.scale / 100f);
		gudetamaObject.SetTarget(new Vector3(placement.pos_x, placement.pos_y, 0f), new Vector2(scale, scale), 0.18f, delay);
		return gudetamaObject;
	}

	private void DestroyAllGudetamaList()
	{
		selectGudetamaObject = null;
		for (int i = 0; i < selectGudetamaParent.transform.childCount; i++)
		{
			selectGudetamaParent.transform.GetChild(i).gameObject.SetActive(false);
			UnityEngine.Object.Destroy(selectGudetamaParent.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Accepted only in SELECT_GUDETAMA. It moves to GUDETAMA_CONFIRM, clears the egg buttons and
	/// opens the start popup with the chosen egg and recipe.
	/// </summary>
	public void ClickEventGudetamaMenu(s_egg.Record egg)
	{
		if (eCurrentCookingState != eCOOKING_STATE.SELECT_GUDETAMA)
		{
			return;
		}
		eCurrentCookingState = eCOOKING_STATE.GUDETAMA_CONFIRM;
		DestroyAllGudetamaList();
		mSelectEgg = egg;
		GameObject popupObject = Resources.Load<PopupCookingStart>("Panels/CookingPopup").OpenByChildAndGetInstance();
		PopupCookingStart cookingStartPopup = popupObject.GetComponent<PopupCookingStart>();
		cookingStartPopup.Init(this, mSelectEgg, mSelectRecipe);
	}

	/// <summary>
	/// Clears both selection lists and shows only the cooking-in-progress group. The timer view is
	/// then set up with this instance.
	/// </summary>
	private void InitCookingGudeta()
	{
		DestroyAllRecipeList();
		DestroyAllGudetamaList();
		SelectEnableParent(eCOOKING_STATE.COOKING_GUDETAMA, false, false, true);
		eCurrentCookingState = eCOOKING_STATE.COOKING_GUDETAMA;
		cookingDuringParent.Init(this);
	}

	/// <summary>
	/// Does nothing once EndCooking has cleared isPopUpEnable. This stops a curtain from starting
	/// while the camera zooms out. It stores the curtain Animator that InitRoulette and the
	/// ROULETTE_CLOSE step need later, and sets up the roulette before Update starts counting.
	/// </summary>
	private void InitCurtain()
	{
		if (isPopUpEnable)
		{
			mCurtain = curtainParent.GetComponent<Animator>();
			// CURTAIN_ANM_WAIT (one second) in frames. If Application.targetFrameRate is left at its
			// default of -1, this is -1 and the wait ends on the first frame.
			mCurtain_anm_wait_time = CURTAIN_ANM_WAIT * Application.targetFrameRate;
			curtainParent.gameObject.SetActive(true);
			mCurtain.Play("CurtainScrollIn");
			globalObject.soundManager.PlaySE(SoundManager.eSEName.curtain.ToString());
			roulette.Init(this);
			eCurrentCookingState = eCOOKING_STATE.COOKED_CHECK_EFFECT;
		}
	}

	/// <summary>
	/// Needs mCurtain, which only InitCurtain assigns. It swaps the cooking view for the roulette
	/// view and registers Back again. The footer is hidden in the tutorial, and otherwise shown
	/// without its reload button. The curtain then plays its scroll-out.
	/// </summary>
	private void InitRoulette()
	{
		cookingParent.gameObject.SetActive(false);
		cookingMoveBlinder.gameObject.SetActive(false);
		rouletteParent.gameObject.SetActive(true);
		// The egg and recipe are reloaded from the saved ids when this session did not choose
		// them, as when cooking was resumed after a restart.
		if (mSelectEgg == null)
		{
			mSelectEgg = StaticDataLoader.GetEggDataById(activeCookWare.cookingEggId);
		}
		if (mSelectRecipe == null)
		{
			mSelectRecipe = StaticDataLoader.GetCookRecipeRecord(mActiveCookWareIndex, activeCookWare.cookingRecipeId);
		}
		BackButtonDispatcher.Add(Back);
		if (m_homeStateManagement.IsTutorial())
		{
			HeaderAccessor.footerObject.SetActive(false);
		}
		else
		{
			HeaderAccessor.footerObject.SetActive(true);
			HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);
		}
		curtainParent.gameObject.SetActive(true);
		mCurtain.Play("CurtainScrollOut");
		globalObject.soundManager.PlaySE(SoundManager.eSEName.curtain.ToString());
	}

	/// <summary>
	/// Ignored while a popup is open or the mouse button is still held. The first tap spins the
	/// roulette and the next one asks it to stop. Update notices the result and calls RouletteStop.
	/// </summary>
	public void OnClickRoulette()
	{
		if (SceneManager.Search().sceneRoot.IsOpenPopup() || Input.GetMouseButton(0))
		{
			return;
		}
		switch (eCurrentCookingState)
		{
		case eCOOKING_STATE.ROULETTE_START:
			eCurrentCookingState = eCOOKING_STATE.ROULETTE;
			roulette.RouletteStart();
			HeaderAccessor.footerObject.SetActive(false);
			break;
		case eCOOKING_STATE.ROULETTE:
			roulette.OnClickRouletteStop();
			break;
		}
	}

	/// <summary>
	/// Applies the result. EntryGudetamaData records the egg and the roulette result. A won item is
	/// added to the user and replaces that result with FAILURE_ITEM, so this order matters. The
	/// tool is saved in POPUP_DICSCOVER, so a restart reopens the popup.
	/// </summary>
	private void RouletteStop()
	{
		eCurrentCookingState = eCOOKING_STATE.ROULETTE_STOP;
		RoulettePresent resultPresent = roulette.GetResultPresent();
		EntryGudetamaData(resultPresent.id);
		if (resultPresent.category == ePresentCategory.ITEM && resultPresent.item_id > 0)
		{
			globalObject.user.AddItem(resultPresent.item_id, 1, true);
			activeCookWare.failure_item_id = resultPresent.item_id;
			activeCookWare.cooking_result = eROULETTE_ATTRIBUTE.FAILURE_ITEM;
		}
		CompleteCheck(activeCookWare.completeEggId);
		activeCookWare.Save(true);
	}

	private void EntryGudetamaData(int egg_id)
	{
		activeCookWare.completeEggId = egg_id;
		activeCookWare.cooking_state = eCOOKING_STATE.POPUP_DICSCOVER;
		activeCookWare.cooking_result = roulette.GetResult();
	}

	/// <summary>
	/// Takes the recipe's normal and success completion before and after adding the egg. Nothing is
	/// announced for an egg already in the dictionary. A new egg reserves a level-up announce, then
	/// a gold announce if success completion changed. Only when it did not does it reserve a silver
	/// announce, if normal completion changed.
	/// </summary>
	private void CompleteCheck(int egg_id)
	{
		bool complet_normal_OnCurrentLevel = GDUtillity.IsCompleteRecipByRecipeId(activeCookWare.cookingRecipeId, false);
		bool complet_success_OnCurrentLevel = GDUtillity.IsCompleteRecipByRecipeId(activeCookWare.cookingRecipeId, true);
		// Add reports whether the egg is new. The result is kept in is_new_get and later passed to
		// SetIsLevelUp on leaving.
		bool isNewEgg = globalObject.userDictionary.Add(egg_id);
		activeCookWare.is_new_get = isNewEgg;
		if (!isNewEgg)
		{
			return;
		}
		globalObject.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.LEVEL_UP, globalObject.user.user_level);
		bool isNormalCompleteNow = GDUtillity.IsCompleteRecipByRecipeId(activeCookWare.cookingRecipeId, false);
		bool isSuccessCompleteNow = GDUtillity.IsCompleteRecipByRecipeId(activeCookWare.cookingRecipeId, true);
		if (!complet_success_OnCurrentLevel && isSuccessCompleteNow)
		{
			globalObject.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.RECIPE_COMPLETE_GOLD, activeCookWare.cookingRecipeId);
			activeCookWare.is_complete_flag = true;
		}
		else if (!complet_normal_OnCurrentLevel && isNormalCompleteNow)
		{
			globalObject.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.RECIPE_COMPLETE_SILVER, activeCookWare.cookingRecipeId);
		}
	}

	/// <summary>
	/// Shows the result popup. On first reaching the level in constant GACHA_OPEN_LEVEL, it also
	/// grants and announces the item with effect OPEN_GACHA. Home objects are then turned on for
	/// every owned cook item.
	/// </summary>
	private void InitPopupDiscover()
	{
		if (roulette != null)
		{
			roulette.FinishRouletteEffect();
		}
		eCurrentCookingState = eCOOKING_STATE.POPUP_DICSCOVER;
		GameObject popupObject = Resources.Load<PopupDiscover>("Panels/PopupDiscover").OpenAndGetInstance();
		PopupDiscover discoverPopup = popupObject.GetComponent<PopupDiscover>();
		discoverPopup.Init(this, activeCookWare.completeEggId, activeCookWare.is_complete_flag);
		HeaderAccessor.footerObject.SetActive(false);
		s_item_lists.Record[] homeObjectItems = StaticDataLoader.GetHomeObjectItems();
		s_item_lists.Record gachaOpenItem = StaticDataLoader.GetItemDataByEffectId((int)Constants.eItemEffectType.OPEN_GACHA);
		// The Contains check makes this grant happen at most once. It fires the first time the
		// popup shows at or above the level constant.
		if (!globalObject.user.cookItemIds.Contains(gachaOpenItem.id) && globalObject.user.user_level >= StaticDataLoader.GetConstantById((int)Constants.eConstants.GACHA_OPEN_LEVEL))
		{
			globalObject.user.cookItemIds.Add(gachaOpenItem.id);
			globalObject.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.SYSTEM_OPEN, gachaOpenItem.effect_id);
		}
		foreach (s_item_lists.Record record in homeObjectItems)
		{
			if (globalObject.user.cookItemIds.Contains(record.id))
			{
				// Every owned home item with a child of that name under CookWareItems is switched
				// on. Items with no such child are skipped.
				Transform cookWareItem = rootObject.transform.FindChild("CookWareItems/" + record.home_object);
				if (!(cookWareItem == null))
				{
					cookWareItem.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Advances the frame-driven states. Curtain wait → cut-in → roulette view → spin → result →
	/// popup. It also polls the timer while cooking and runs the closing curtain after a back press
	/// on the roulette screen.
	/// </summary>
	private void Update()
	{
		switch (eCurrentCookingState)
		{
		case eCOOKING_STATE.COOKED_CHECK_EFFECT:
			// Counts frames down from the value set in InitCurtain. For example, at 60 frames per
			// second it starts at 60 and goes below zero on the 61st update.
			mCurtain_anm_wait_time--;
			if (mCurtain_anm_wait_time < 0)
			{
				rouletteCutIn.gameObject.SetActive(true);
				rouletteCutIn.PlayCutIn();
				globalObject.soundManager.PlaySE("check");
				eCurrentCookingState = eCOOKING_STATE.ROULETTE_INIT;
			}
			break;
		case eCOOKING_STATE.ROULETTE_INIT:
			if (!rouletteCutIn.IsPlaying())
			{
				rouletteCutIn.gameObject.SetActive(false);
				InitRoulette();
				eCurrentCookingState = eCOOKING_STATE.ROULETTE_START;
				HeaderAccessor.headerUIObject.SetActive(false);
			}
			break;
		case eCOOKING_STATE.ROULETTE_START:
			if (curtainParent.gameObject.activeSelf)
			{
				// The scroll-out started by InitRoulette is done once the normalized time reaches
				// 1. The curtain is then hidden, and the state stays ROULETTE_START until a tap.
				AnimatorStateInfo currentAnimatorStateInfo = mCurtain.GetCurrentAnimatorStateInfo(0);
				if (currentAnimatorStateInfo.normalizedTime >= 1f)
				{
					curtainParent.gameObject.SetActive(false);
				}
			}
			break;
		case eCOOKING_STATE.ROULETTE:
			// Polled each frame. RouletteStop moves the state to ROULETTE_STOP, so it runs once
			// per result.
			if (roulette.IsResultRoulette())
			{
				RouletteStop();
			}
			break;
		case eCOOKING_STATE.ROULETTE_STOP:
			if (roulette.IsFinishRoulette())
			{
				HeaderAccessor.headerUIObject.SetActive(true);
				InitPopupDiscover();
			}
			break;
		case eCOOKING_STATE.COOKING_GUDETAMA:
			if (GDUtillity.IsFinshCooking(UserServer.GetNowDataTime(), activeCookWare.finishProcessingTime))
			{
				SetCurrentState(eCOOKING_STATE.COOKING_END_GUDETAMA);
			}
			break;
		case eCOOKING_STATE.COOKING_END_GUDETAMA:
			// The time-over icon is switched on whenever CheckCookingTimeOver returns false for
			// the saved finish time.
			if (!GDUtillity.CheckCookingTimeOver(activeCookWare.finishProcessingTime))
			{
				timeOverIcon.SetActive(true);
			}
			break;
		// Reached only from a back press in ROULETTE_START. After the curtain wait, it dismantles
		// the roulette and returns to the finished-dish view. The header comes back only outside
		// tutorial mode.
		case eCOOKING_STATE.ROULETTE_CLOSE:
			mCurtain_anm_wait_time--;
			if (mCurtain_anm_wait_time < 0)
			{
				roulette.Fin();
				cookingMoveBlinder.gameObject.SetActive(true);
				rouletteParent.gameObject.SetActive(false);
				mCurtain.Play("CurtainScrollOut");
				eCurrentCookingState = eCOOKING_STATE.COOKING_END_GUDETAMA;
				cookingParent.gameObject.SetActive(true);
				HeaderAccessor.footerObject.SetActive(true);
				HeaderAccessor.footerObject_ReloadHomeButton.SetActive(true);
				if (!SceneManager.Search().IsTutorialMode())
				{
					HeaderAccessor.headerUIObject.SetActive(true);
				}
				cookingObject.PlayAnimCooked();
			}
			break;
		}
	}

	/// <summary>
	/// The dispatcher is cleared first, because Init adds Back again. The page is kept so the
	/// player returns to the page they left.
	/// </summary>
	public void BackToSelectRecipe()
	{
		BackButtonDispatcher.Clear();
		if (roulette != null)
		{
			roulette.FinishRouletteEffect();
		}
		mIsReqKeepRecipePage = true;
		Init();
		eCurrentCookingState = eCOOKING_STATE.SELECT_RECIPE;
	}

	/// <summary>
	/// Each state chooses its back action. The first stages and the timer views leave the tool. Egg
	/// choice and the failure-item state rebuild recipe choice. Confirm returns to egg choice. The
	/// two effect states are finished. The result states leave through a reboot or a scene change.
	/// The roulette start screen starts the closing curtain.
	/// </summary>
	public void PushEventBackButton()
	{
		switch (eCurrentCookingState)
		{
		case eCOOKING_STATE.SELECT_RECIPE:
		case eCOOKING_STATE.COOKING_GUDETAMA:
		case eCOOKING_STATE.COOKING_END_GUDETAMA:
			EndCooking();
			break;
		case eCOOKING_STATE.SELECT_GUDETAMA:
		case eCOOKING_STATE.COOK_FAILURE_ITEM:
			if (roulette != null)
			{
				roulette.FinishRouletteEffect();
			}
			mIsReqKeepRecipePage = true;
			Init();
			eCurrentCookingState = eCOOKING_STATE.SELECT_RECIPE;
			break;
		case eCOOKING_STATE.GUDETAMA_CONFIRM:
			InitSelectGudetama(mSelectRecipe.recipe_id);
			eCurrentCookingState = eCOOKING_STATE.SELECT_GUDETAMA;
			break;
		case eCOOKING_STATE.START_GUDETAMA_EFF:
			InitCookingGudeta();
			break;
		case eCOOKING_STATE.CURTAIN_IN:
			InitCurtain();
			break;
		case eCOOKING_STATE.POPUP_DICSCOVER:
		case eCOOKING_STATE.SELECT_TABLE_GUDETAMA:
			// Before leaving, the home manager is told a new egg was cooked and whether this one
			// was new to the dictionary.
			m_homeStateManagement.SetIsNewGudetama(true);
			m_homeStateManagement.SetIsLevelUp(activeCookWare.is_new_get);
			if (!globalObject.user.isFeverFlag)
			{
				m_homeStateManagement.transform.parent.GetComponent<SceneRoot>().ReBoot();
			}
			else
			{
				SceneManager.Search().ChangeSceneWithAnimation("Ferver");
			}
			break;
		// Uses the same curtain wait as InitCurtain. Update's ROULETTE_CLOSE branch counts it
		// down.
		case eCOOKING_STATE.ROULETTE_START:
			HeaderAccessor.footerObject.SetActive(false);
			eCurrentCookingState = eCOOKING_STATE.ROULETTE_CLOSE;
			curtainParent.gameObject.SetActive(true);
			mCurtain_anm_wait_time = CURTAIN_ANM_WAIT * Application.targetFrameRate;
			mCurtain.Play("CurtainScrollIn");
			globalObject.soundManager.PlaySE(SoundManager.eSEName.curtain.ToString());
			break;
		}
	}

	/// <summary>
	/// Leaving is blocked while the curtain, the check effect or the spinning roulette is running,
	/// so those sequences cannot be cut off midway.
	/// </summary>
	public void PushEventHomeBackButton()
	{
		if (eCurrentCookingState != eCOOKING_STATE.CURTAIN_IN && eCurrentCookingState != eCOOKING_STATE.COOKED_CHECK_EFFECT && eCurrentCookingState != eCOOKING_STATE.CURTAIN_OUT && eCurrentCookingState != eCOOKING_STATE.ROULETTE_INIT && eCurrentCookingState != eCOOKING_STATE.ROULETTE)
		{
			EndCooking();
		}
	}

	/// <summary>
	/// Clears isPopUpEnable first, so a late InitCurtain call does nothing. It then asks the zoom
	/// controller to zoom out of the current tool. Any other home state does nothing.
	/// </summary>
	private void EndCooking()
	{
		isPopUpEnable = false;
		eHOME_STATE currentState = m_homeStateManagement.GetCurrentState();
		switch (currentState)
		{
		case eHOME_STATE.COOKING_MANAITA:
			homeZoomController.ZoomOut(eHOME_STATE.COOKING_MANAITA);
			break;
		case eHOME_STATE.COOKING_FLYPAN:
			homeZoomController.ZoomOut(eHOME_STATE.COOKING_FLYPAN);
			break;
		case eHOME_STATE.COOKING_NABE:
			homeZoomController.ZoomOut(eHOME_STATE.COOKING_NABE);
			break;
		case eHOME_STATE.COOKING_MICROWAVE:
			homeZoomController.ZoomOut(eHOME_STATE.COOKING_MICROWAVE);
			break;
		}
	}

	/// <summary>
	/// Hides the footer, the reload button and the timer view, and stops the tool animator, so
	/// nothing from this screen stays running after the zoom out.
	/// </summary>
	public void ZoomOut_Finish()
	{
		HeaderAccessor.footerObject.SetActive(false);
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);
		cookingDuringParent.gameObject.SetActive(false);
		cookingObject.AnimatorStop();
	}

	public eCOOKING_STATE GetCurrentState()
	{
		return eCurrentCookingState;
	}

	/// <summary>
	/// Only COOKING_END_GUDETAMA has side effects: the finish animation plays and the timer and
	/// item widgets are hidden. The stored new state is returned.
	/// </summary>
	public eCOOKING_STATE SetCurrentState(eCOOKING_STATE new_state)
	{
		switch (new_state)
		{
		case eCOOKING_STATE.COOKING_END_GUDETAMA:
			cookingObject.PlayAnimCookingFinish();
			cookingDuringParent.cookingTimeObject.gameObject.SetActive(false);
			cookingDuringParent.userfulItemObject.gameObject.SetActive(false);
			break;
		}
		return eCurrentCookingState = new_state;
	}

	public void PlayCookingAnimation(int eggId, int cookWareId)
	{
		cookingObject.PlayAnimStartCooking(0f);
		foodStuffs.Init(eggId, cookWareId, false);
	}

	/// <summary>
	/// Acts only for the states before cooking ends. Then the cooking group is shown, the curtain
	/// and roulette are hidden, and the three flags choose which of the recipe list, egg list and
	/// timer view is visible. Other states leave everything as it is.
	/// </summary>
	private void SelectEnableParent(eCOOKING_STATE state, bool select_recipe = false, bool select_gudetama = false, bool coooking_gudetama = false)
	{
		switch (state)
		{
		case eCOOKING_STATE.SELECT_RECIPE:
		case eCOOKING_STATE.SELECT_GUDETAMA:
		case eCOOKING_STATE.GUDETAMA_CONFIRM:
		case eCOOKING_STATE.START_GUDETAMA_EFF:
		case eCOOKING_STATE.COOKING_GUDETAMA:
			cookingParent.gameObject.SetActive(true);
			curtainParent.gameObject.SetActive(false);
			rouletteParent.gameObject.SetActive(false);
			selectRecipeParent.SetActive(select_recipe);
			selectGudetamaParent.SetActive(select_gudetama);
			cookingDuringParent.gameObject.SetActive(coooking_gudetama);
			break;
		}
	}

	public bool IsOpenPopup()
	{
		return isOpenPopup;
	}

	public void SetOpenPopup(bool flag)
	{
		isOpenPopup = flag;
	}

	public bool IsCookingArrow()
	{
		return isCookingArrow;
	}

	public void SetCookingArrow(bool flag)
	{
		isCookingArrow = flag;
	}

	public bool IsPopUpEnable()
	{
		return isPopUpEnable;
	}
}
