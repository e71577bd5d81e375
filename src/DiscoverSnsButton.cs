/*
 * Runs a share flow for one discovered egg. Init stores the egg id and lets taps through.
 * OnShareButton then blocks input, hides the header, tap effects and footer banner, shows the
 * share screen filled from the egg record, and captures a screenshot to
 * Constants.discoverCapturePath. When the capture ends, input is released, and a coroutine waits
 * one second, clears the trigger flag and opens the share popup with text built from the egg's
 * cookware and name. Closing that popup through CloseShareScreen restores the header and banner,
 * hides the share screen and clears the popup reference so the flow can run again.
 */
using UnityEngine;
using System.Collections;

public class DiscoverSnsButton : GMonoBehaviour {
    /// <summary>
    /// Stays false until Init runs, and OnShareButton ignores taps until then.
    /// </summary>
    private bool m_isInit = false;
    /// <summary>
    /// Holds -1 until Init sets it; every egg and recipe lookup here uses this id.
    /// </summary>
    private int m_eggId = -1;
    /// <summary>
    /// Set while a capture is running and for one second afterwards, so repeated taps cannot start
    /// a second capture.
    /// </summary>
    private bool mIsTrigger;
    private BlinderPanel mBlinder;
    private GameObject    objectPopupDiscoverShare    = null;

	// Use this for initialization
    void Start()
    {
        // チュートリアル状態
        if (SceneManager.Search().IsTutorialMode())
        {
            // During the tutorial the collider on the child "Button" is turned off, so the share
            // flow cannot start.
            this.OffCollider();
        }
    }

    public void Init(int eggId)
    {
        this.m_isInit = true;
        this.m_eggId = eggId;
    }


    public void OffCollider()
    {
        GameObject button = this.transform.FindChild("Button").gameObject;
        button.GetComponent<BoxCollider>().enabled = false;
    }
    
  /// <summary>
  /// Finds the object tagged "BlinderPanel" on first use and caches its component.
  /// </summary>
  private BlinderPanel blinder {
	get {
		if (mBlinder == null) {
			mBlinder = GameObject.FindGameObjectWithTag("BlinderPanel").GetComponent<BlinderPanel>();
		}
		return mBlinder;
	}
}
    public void OnShareButton() {
        if (this.mIsTrigger || !this.m_isInit) return;
        // Multi-touch presses are ignored.
        if (InputWrapper.touchCount > 1) return;
    
        this.mIsTrigger = true;
        // The input stealer blocks other input until CaptureEnd turns it off again.
        globalObject.blinderPanel.inputStealer.SetActive(true);
        HeaderAccessor.SetActiveAll(false);
        BlinderPanel bp = this.blinder;
        bp.DeleteTapEffectAll();
        BannerManager.Instance.SetFooterBannerActive(false);
        GameObject shareScreen = this.transform.FindChild("ShareScreen").gameObject;
        shareScreen.SetActive(true);
        s_egg.Record record = StaticDataLoader.GetEggDataById(this.m_eggId);
        DiscoverEggShare share = shareScreen.GetComponent<DiscoverEggShare>();
        share.Init(record);
        CaptureScreen screen = this.transform.FindChild("CaptureScreen").GetComponent<CaptureScreen>();
        // Only the second delegate carries a callback, CaptureEnd, which continues the flow after
        // the shot.
        screen.ScreenShot(Constants.discoverCapturePath, new EventDelegate(), new EventDelegate(new EventDelegate.Callback(this.CaptureEnd)));
    }

    private void CaptureEnd() {
        // The coroutine is started by its string name, so renaming ClearTriggerDelay means
        // changing this string too.
        this.StartCoroutine("ClearTriggerDelay");
        globalObject.blinderPanel.inputStealer.SetActive(false);
    }

    public void OpenPopupDiscoverShare() {
        // Keeps a second popup from opening while one is alive; CloseShareScreen clears the field.
        if( this.objectPopupDiscoverShare != null )   return;
        globalObject.blinderPanel.inputStealer.SetActive(false);
        var onClose = new EventDelegate(this, "CloseShareScreen");

        this.objectPopupDiscoverShare = Resources.Load<PopupDiscoverShare>("Panels/PopupDiscoverShare").OpenByChildAndGetInstance();
        int recipeId = StaticDataLoader.GetEggDataById(this.m_eggId).recipe_id;
        // A recipe_id of 0 means the egg has no direct recipe, so the recipe is found through the
        // failure-egg lookup instead.
        if(recipeId==0){
            recipeId= StaticDataLoader.GetRecipeDataByFailureEggId(this.m_eggId).recipe_id;
        }
        s_cooking_recipes.Record record = StaticDataLoader.GetRecipeDataByRecipeId(recipeId);
        string cookwareText = StaticDataLoader.GetCookwareNameById(record.coock_ware);
        string eggName = StaticDataLoader.GetEggNameById(this.m_eggId);
        // Slot {0} of the system text receives the cookware name and slot {1} the egg name.
        string sns_text = string.Format(StaticDataLoader.GetSystemTextByKey("sns_discover_egg"), cookwareText, eggName);
        objectPopupDiscoverShare.GetComponent<PopupDiscoverShare>().Init(sns_text, Constants.discoverCapturePath, onClose, (GDSns.ePlace.COOKING));

    }

    public void CloseShareScreen() {
        HeaderAccessor.SetActiveAll(true);
        // The header parts are shown again, but the footer object stays hidden.
        HeaderAccessor.footerObject.SetActive(false);
        GameObject shareScreen = this.transform.FindChild("ShareScreen").gameObject;
        shareScreen.SetActive(false);
        BannerManager.Instance.SetFooterBannerActive(true);
        this.objectPopupDiscoverShare = null;
    }

    private IEnumerator ClearTriggerDelay() {
        // One-second pause before the trigger clears and the share popup opens.
        yield return new WaitForSeconds(1);
        this.mIsTrigger = false;
        OpenPopupDiscoverShare();
    }
}
