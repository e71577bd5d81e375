/*
 * Shows the player's GP, gold GP and level in the header bar, and animates changes to the two GP
 * figures. Each child object is found by its path on first use and then kept in a field. Init
 * fills the labels from globalObject.user and turns on the coin animators that Awake turned off.
 * StartDrumrollGp then sets a step per frame and switches the state to DRUMROLL. After that,
 * Update moves each label one step per frame toward the stored user values until both match, and
 * the other methods toggle tab buttons and header parts by path.
 */
using UnityEngine;

public class Header : GMonoBehaviour
{
	/// <summary>
	/// Bit flags for SetActiveButtons. The values combine with |, and All sets every bit, so it
	/// covers all five buttons.
	/// </summary>
	public enum ButtonMask : ushort
	{
		Option		=1,
		Dictionary	=2,
		Home		=4,
		Recommand	=8,
		Shop		=16,
		
		All			= ushort.MaxValue,
	}
	
    private eState state;
    private UILabel mGpLabel;
    private UILabel mGoldGpLabel;
    private UILabel mLevelLabel;
    private GameObject mGoldGpOfflineIcon;
    private GameObject mFlashObject;
    private UILabel mFooterObject;

    /// <summary>
    /// Seconds of rolling per character of the difference. StartDrumrollGp multiplies it by the
    /// character count and the target frame rate to get the number of frames.
    /// </summary>
    private float DRUMROLL_TIME = 0.3f;
    /// <summary>
    /// Signed amounts added to the matching label each frame while rolling. StartDrumrollGp sets
    /// them and UpdateDrumrollGp reads them.
    /// </summary>
    private int gpDrumrollSpeed;
    private int goldGpDrumrollSpeed;

    private Animator mGoldAnim;
    private Animator mSilverAnim;

    private GameObject mHomeButton;
    private SceneManager mSceneManager;

    /// <summary>
    /// Each property below finds its child by hierarchy path on first access and keeps it. If a
    /// path no longer matches, FindChild gives null and the access throws.
    /// </summary>
    private UILabel gpLabel
    {
        get
        {
            if (mGpLabel == null)
            {
                mGpLabel = transform.FindChild("Header/HeaderUI/GP/LabelGP").GetComponent<UILabel>();
            }
            return mGpLabel;
        }
    }
    private UILabel goldGpLabel
    {
        get
        {
            if (mGoldGpLabel == null)
            {
                mGoldGpLabel = transform.FindChild("Header/HeaderUI/Gold/LabelGoldGP").GetComponent< UILabel>();
            }
            return mGoldGpLabel;
        }
    }
    private UILabel levelLabel
    {
        get
        {
            if (mLevelLabel == null)
            {
                mLevelLabel = transform.FindChild("Header/HeaderUI/Lv/LabelLevel").GetComponent<UILabel>();
            }
            return mLevelLabel;
        }
    }
    private GameObject goldGpOfflineIcon
    {
        get
        {
            if (mGoldGpOfflineIcon == null)
            {
                mGoldGpOfflineIcon = transform.FindChild("Header/HeaderUI/Gold/OffLineIcon").gameObject;
            }
            return mGoldGpOfflineIcon;
        }
    }
    public GameObject flashObject
    {
        get
        {
            if (mFlashObject == null)
            {
                mFlashObject = transform.FindChild("Header/Flash").gameObject;
            }
            return mFlashObject;
        }
    }
    private UILabel footerObject
    {
        get
        {
            if (mFooterObject == null)
            {
                // This one is searched from the parent transform, not from this one.
                mFooterObject = transform.parent.FindChild("Header/HeaderUI/Lv/LabelLevel").GetComponent<UILabel>();
            }
            return mFooterObject;
        }
    }

    private Animator goldAnim
    {
        get
        {
            if (mGoldAnim == null)
            {
                mGoldAnim = transform.FindChild("Header/HeaderUI/Gold/CoinGold").GetComponent<Animator>();
            }
            return mGoldAnim;
        }
    }
    private Animator silverAnim
    {
        get
        {
            if (mSilverAnim == null)
            {
                mSilverAnim = transform.FindChild("Header/HeaderUI/GP/CoinSilver").GetComponent<Animator>();
            }
            return mSilverAnim;
        }
    }
    private GameObject homeButton
    {
        get
        {
            if (mHomeButton == null)
            {
                mHomeButton = transform.FindChild("Footer/HomeButton").gameObject;
            }
            return mHomeButton;
        }
    }
    private SceneManager sceneManager
    {
        get
        {
            if (mSceneManager == null)
            {
                mSceneManager = SceneManager.Search();
            }
            return mSceneManager;
        }
    }

    /// <summary>
    /// The animators start off so that no coin animation plays before Init has filled the labels;
    /// Init turns them back on.
    /// </summary>
    void Awake()
    {
        goldAnim.enabled = false;
        silverAnim.enabled = false;
    }

    public void Init()
    {
        // Until globalObject reports standby, nothing is set: the labels keep their old text, the
        // state is unchanged and the header is not activated.
        if (!globalObject.IsStandby())
        {
            return;
		}

        gpLabel.text = GDUtillity.IntToCommaString(globalObject.user.gp);
        goldGpLabel.text = GDUtillity.IntToCommaString(globalObject.user.goldGP);
        levelLabel.text = globalObject.user.user_level.ToString();
        state = eState.IDLE;
        goldAnim.enabled = true;
        silverAnim.enabled = true;

        // The home button is hidden only when the current scene root is named "Home". When there
        // is no scene root, the button is left as it is.
        if (sceneManager.sceneRoot)
        {
            homeButton.SetActive(sceneManager.sceneRoot.name != "Home");
        }

        gameObject.SetActive(true);
    }

    public void UpdateLevel()
    {
        levelLabel.text = globalObject.user.user_level.ToString();
    }

    /// <summary>
    /// Only sets up the roll; the label itself changes in Update. targetGp sizes the step, but each
    /// frame moves toward globalObject.user.gp or goldGP, so those values decide where the roll
    /// stops.
    /// </summary>
    public void StartDrumrollGp(int targetGp, bool isGoldGp ,float offsetY, float emitTime, int depth = 35)
    {
        // An empty gold label is treated as 0 so that the parse below gets a number.
        if (isGoldGp && string.IsNullOrEmpty(goldGpLabel.text))
        {
            goldGpLabel.text = "0";
        }
        int currentGp = isGoldGp ? GDUtillity.CommmaStringToInt(goldGpLabel.text) : GDUtillity.CommmaStringToInt(gpLabel.text);
        if (!isGoldGp)
        {
            // The pop-up amount is measured from the stored user GP rather than from the label,
            // and it is shown only for normal GP.
            gpLabel.GetComponent<AddedNumberVisualizer>().Emit(targetGp - globalObject.user.gp, offsetY, emitTime, depth);
        }
        // When the values are equal, the state and speeds are left untouched and no roll starts.
        float remainGp = targetGp - currentGp;
        if (remainGp == 0)
        {
            return;
        }
        // Example at 60 fps, from 1000 to 1500: remain 500 has 3 characters, so 0.3*3*60 = 54
        // frames, and 500/54 ≈ 9.26 rounds up to 10 per frame. A minus sign counts as a character,
        // so -500 gives 72 frames and ceil(-6.94) = -6.
        float frameCount = (DRUMROLL_TIME * remainGp.ToString().Length) * Application.targetFrameRate;
        float speed = remainGp / frameCount;
        int speedRound = (int)Mathf.Ceil(speed);
        state = eState.DRUMROLL;
        // The ceiling pulls small negative steps to 0; for example, -5 over 36 frames gives
        // ceil(-0.14) = 0. Forcing ±1 keeps the label moving.
        if (speedRound == 0)
        {
            speedRound = (remainGp > 0) ? 1 : -1;
        }
        // Only the chosen label's speed changes. The other keeps its last value, which
        // UpdateDrumrollGp still applies.
        if (isGoldGp)
        {
            goldGpDrumrollSpeed = speedRound;
        }
        else 
        {
            gpDrumrollSpeed = speedRound;
        }
        
    }

    void Update()
    {
        // IDLE does nothing, so the labels change only while DRUMROLL is set.
        switch (state)
        {
            case eState.IDLE:
                break;
            case eState.DRUMROLL:
                UpdateDrumrollGp();
                break;
            default:
                Debug.LogError("Header:ありえないステートだお");
                break;
        }

    }

    private void UpdateDrumrollGp()
    {
        // Both labels are stepped every frame. The state goes back to IDLE only when both report
        // that they showed their target.
        bool gp = DrumrollGp(gpLabel, globalObject.user.gp, gpDrumrollSpeed, false);
        bool goldGp = DrumrollGp(goldGpLabel, globalObject.user.goldGP, goldGpDrumrollSpeed, true);
        
        if (gp && goldGp)
        {
            state = eState.IDLE;
        }
    }

    /// <summary>
    /// Parses the label, adds one step and clamps so the value never passes the target. It returns
    /// true only when the label already showed the target on entry, so a label needs one more frame
    /// after landing before it counts as done.
    /// </summary>
    private bool DrumrollGp(UILabel label, int targetValue, int speed , bool isGold)
    {
        int gp = GDUtillity.CommmaStringToInt(label.text);
        if (targetValue == gp)
        {
            label.text = GDUtillity.IntToCommaString(targetValue);
            return true;
        }

        // Play coin move animatoin when coin.text have been moved.
        if (speed > 0)
        {
            // A coin animation plays only for increases, and only if Init has enabled that coin's
            // animator.
            if (isGold && goldAnim.enabled)
            {
                goldAnim.Play("CoinMove");
            }
            else if(!isGold && silverAnim.enabled)
            {
                silverAnim.Play("CoinMove");
            }
        }

        gp += speed;
        // Example of the clamp: with target 1500, value 1495 and step 10, the sum 1505 is cut to
        // 1500.
        if ((speed > 0 && gp >= targetValue) || (speed < 0 && gp <= targetValue))
        {
            gp = targetValue;
        }
        label.text = GDUtillity.IntToCommaString(gp);
        return false;
    }

	/// <summary>
	/// Writes the label directly without touching the state. If a roll is running, the next frame
	/// continues from this value.
	/// </summary>
	public void SetGP(int gp){
		gpLabel.text = GDUtillity.IntToCommaString(gp);
	}

	public void SetGoldGP(int goldgp){
		goldGpLabel.text = GDUtillity.IntToCommaString(goldgp);
	}

	/// <summary>
	/// Applies isActive to each button whose flag is in mask; for example, Home|Shop (20) changes
	/// only ButtonHome and ButtonShop. The Recommand flag maps to the child named ButtonRecommend.
	/// </summary>
	public void SetActiveButtons(bool isActive , ButtonMask mask = ButtonMask.All)
	{
		if((mask&ButtonMask.Option) != 0){
			transform.FindChild("SceneTab/ButtonOption").GetComponent<UIButton>().isEnabled = isActive;
		}
		if((mask&ButtonMask.Dictionary) != 0){
			transform.FindChild("SceneTab/ButtonDictionary").GetComponent<UIButton>().isEnabled = isActive;
		}
		if((mask&ButtonMask.Home) != 0){
			transform.FindChild("SceneTab/ButtonHome").GetComponent<UIButton>().isEnabled = isActive;
		}
		if((mask&ButtonMask.Recommand) != 0){
			transform.FindChild("SceneTab/ButtonRecommend").GetComponent<UIButton>().isEnabled = isActive;
		}
		if((mask&ButtonMask.Shop) != 0){
			transform.FindChild("SceneTab/ButtonShop").GetComponent<UIButton>().isEnabled = isActive;
		}
	}
	
	//	指定したボタンのActiveを操作
	public void SetActiveButtonWithName(string buttonName , bool isActive){
		// buttonName is a path relative to this transform, such as "SceneTab/ButtonShop"; a path
		// that matches nothing throws.
		transform.FindChild( buttonName ).GetComponent<UIButton>().isEnabled = isActive;
	}
	public UIButton GetButton( string buttonName ){
		return transform.FindChild( buttonName ).GetComponent<UIButton>();
	}

    /// <summary>
    /// 最上部のUIのみをアクティブにします
    /// </summary>
    public void TopUIOnlyActive()
    {
        // Hides the bottom background, the plus-point object and the top band, and keeps HeaderUI
        // shown. SetUIActive turns all four back on.
        transform.FindChild("Header/BGBottom").gameObject.SetActive(false);
        transform.FindChild("Header/GPPlusPoint").gameObject.SetActive(false);
        transform.FindChild("Header/BGTopObi").gameObject.SetActive(false);
        transform.FindChild("Header/HeaderUI").gameObject.SetActive(true);
    }

    public void SetUIActive( bool isActive)
    {
        // Undoes TopUIOnlyActive by turning all four header parts back on.
        transform.FindChild("Header/BGBottom").gameObject.SetActive(true);
        transform.FindChild("Header/GPPlusPoint").gameObject.SetActive(true);
        transform.FindChild("Header/BGTopObi").gameObject.SetActive(true);
        transform.FindChild("Header/HeaderUI").gameObject.SetActive(true);
    }

    /// <summary>
    /// States read by Update. StartDrumrollGp sets DRUMROLL and UpdateDrumrollGp clears it.
    /// </summary>
    private enum eState
    {
        IDLE = 0,
        DRUMROLL
    }
}
