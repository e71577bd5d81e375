/*
 * Controls the dictionary screen's three tabs: all eggs, by recipe and by category. Init sets the
 * banner title and builds the all-eggs list at once. It clears the flags so the recipe and
 * category lists are built only on their first visit, shows the all tab and marks the manager
 * ready for Update. Each ChangeTo method returns early when its tab is already current; otherwise
 * it deactivates the other two tab objects and activates its own. The state field is only stored
 * and read here, and Update merely logs any value outside the enum.
 */
using UnityEngine;

public class DictionaryManager : GMonoBehaviour
{
    public enum eState
    {
        STANDBY = 0,  

        OPEN_POPUP,   
        OPEN_POPUP_RECIPE,
    }

    public enum eTab
    {
        Number = 0,
        Recipe,
        Category,
    }

    /// <summary>
    /// Tab currently shown; the ChangeTo methods compare against it to skip redundant switches.
    /// </summary>
    eTab mCurrentTab;

    UILabel mDictionaryTitleLabel;
    UILabel dictionaryTitleLabel
    {
        get
        {
            if (mDictionaryTitleLabel == null)
                mDictionaryTitleLabel = transform.parent.FindChild("Banner/Label").GetComponent<UILabel>();
            return mDictionaryTitleLabel;
        }
    }

    GameObject mTabAll;
    GameObject tabAll
    {
        get
        {
            if (mTabAll == null)
                mTabAll = transform.FindChild("Tab/TabAll").gameObject;
            return mTabAll;
        }
    }

    GameObject mTabRecipe;
    GameObject tabRecipe
    {
        get
        {
            if (mTabRecipe == null)
                mTabRecipe = transform.FindChild("Tab/TabRecipe").gameObject;
            return mTabRecipe;
        }
    }

    GameObject mTabCategory;
    GameObject tabCategory
    {
        get
        {
            if (mTabCategory == null)
                mTabCategory = transform.FindChild("Tab/TabCategory").gameObject;
            return mTabCategory;
        }
    }
    DictionaryEggs mDictionaryEggs;
    DictionaryEggs dictionaryEggs
    {
        get
        {
            if (mDictionaryEggs == null)
                mDictionaryEggs = transform.FindChild("Tab/TabAll/DictionaryEggs").GetComponent<DictionaryEggs>();
            return mDictionaryEggs;
        }
    }

    DictionaryEggRecipes mDictionaryEggRecipes;
    DictionaryEggRecipes dictionaryEggRecipes
    {
        get
        {
            if (mDictionaryEggRecipes == null)
                mDictionaryEggRecipes = transform.FindChild("Tab/TabRecipe/DictionaryEggRecipes").GetComponent<DictionaryEggRecipes>();
            return mDictionaryEggRecipes;
        }
    }

    DictionaryEggCategories mDictionaryEggCategories;
    DictionaryEggCategories dictionaryEggCategories
    {
        get
        {
            if (mDictionaryEggCategories == null)
                mDictionaryEggCategories = transform.FindChild("Tab/TabCategory/DictionaryEggCategories").GetComponent<DictionaryEggCategories>();
            return mDictionaryEggCategories;
        }
    }

    /// <summary>
    /// Serialized so it can be set and seen in the inspector; besides Init, SetState is the only
    /// method here that writes it.
    /// </summary>
    [SerializeField]
    eState state = DictionaryManager.eState.STANDBY;
    /// <summary>
    /// Stays false until Init, so Update does nothing before then.
    /// </summary>
    bool isInitialized = false;
    /// <summary>
    /// Both flags are cleared by every Init, so the recipe and category lists are rebuilt the next
    /// time their tab is opened.
    /// </summary>
    bool mRecipTabInit = false;
	bool mCategoryTabInit = false;
	
    public DictionaryManager.eState State {
        get {
            return state;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if ( ! isInitialized) return;

        switch (this.state)
        {
        case DictionaryManager.eState.STANDBY:
        case DictionaryManager.eState.OPEN_POPUP:
        case DictionaryManager.eState.OPEN_POPUP_RECIPE:
            break;
        // Every enum member is listed above, so this only catches a value cast from outside the
        // enum.
        default:
            Debug.LogError("DictionaryManager：ありえないステートだよ");
            break;
        }
    }

    public void Init()
    {
        dictionaryTitleLabel.text = StaticDataLoader.GetCommonTextByKey("dictionary_title");

        // Only the all-eggs list is built eagerly here.
        dictionaryEggs.Init();
        mRecipTabInit = false;
        mCategoryTabInit = false;

        // Setting Number here means a later ChangeToAll returns at once until another tab has been
        // opened.
        mCurrentTab = eTab.Number;
        tabRecipe.SetActive(false);
        tabCategory.SetActive(false);
        tabAll.SetActive(true);
        state = eState.STANDBY;
        isInitialized = true;

        // The banner call runs on every Init, passing the dictionary popup id and the two platform
        // ad ids.
        BannerManager.Instance.ShowPopupAdBanner(Constants.ePopupBannerId.DICTIONARY,
                                                 Constants.eAdNendId.AD_NEND_ID_POPUP_DICTIONARY_300x250_IOS,
                                                 Constants.eAdNendId.AD_NEND_ID_POPUP_DICTIONARY_300x250_ANDROID);
    }

    public void ChangeToRecipe()
    {
        if (mCurrentTab == eTab.Recipe) return;
        mCurrentTab = eTab.Recipe;

        // The first visit after Init builds the recipe list; later visits only toggle visibility,
        // so changes to player data are not shown until Init runs again.
        if (!mRecipTabInit)
        {
            dictionaryEggRecipes.Init();
            mRecipTabInit = true;
        }

        tabCategory.SetActive(false);
        tabAll.SetActive(false);
        tabRecipe.SetActive(true);
    }

    public void ChangeToAll()
    {
        if (mCurrentTab == eTab.Number) return;
        mCurrentTab = eTab.Number;

        tabRecipe.SetActive(false);
        tabAll.SetActive(true);
		tabCategory.SetActive(false);

        // Only this switch resets scroll position; the recipe and category lists keep theirs.
        dictionaryEggs.ResetPosition();
    }

	public void ChangeToCategory()
    {
        if (mCurrentTab == eTab.Category) return;
        mCurrentTab = eTab.Category;

        // Same lazy build as the recipe tab, guarded by mCategoryTabInit.
        if (!mCategoryTabInit)
        {
            dictionaryEggCategories.Init();
            mCategoryTabInit = true;
        }
		tabRecipe.SetActive(false);
		tabAll.SetActive(false);
        tabCategory.SetActive(true);
    }

    public void SetState(DictionaryManager.eState newState)
    {
        // No validation is done; any eState value is stored as given.
        state = newState;
    }
}
