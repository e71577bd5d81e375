/*
 * Popup showing one gacha draw: the first item's sprite, a Good or Normal banner from the win
 * flag, and a message built from item data. Init also decides, from the last price type and the
 * user's balance, whether another draw is offered. OK closes the popup, calls the manager's
 * CheckAdvertise before closing for free draws, or opens the continue popup. Share captures the
 * screen, waits one second and opens the share popup, whose close callback restores the buttons.
 * Every close finishes the manager's performance, and missing item data closes the popup at once
 * and reports an error.
 */
using UnityEngine;
using System.Collections;

public class PopupGachaResult : PopupController {
    const string AB_ATLAS_PATH = "Atlases/gacha";

    //----------------------------------------------------------------
    //開閉関連
    //----------------------------------------------------------------
    public enum eState {
        IDLE,       //!< 待機中
        OPEN_POPUP,  //!< 開くよ
        CLOSE,        //!< もう終りだよ
        OPEN_SHARE_PANEL,
    };
    /// <summary>
    /// Buttons act only in IDLE. OPEN_POPUP and OPEN_SHARE_PANEL block them while the continue
    /// popup or the share flow is active, and CLOSE blocks them after closing.
    /// </summary>
    [SerializeField]
    private eState m_eState;
    //----------------
    public eState GetState() {
        return m_eState;
    }
    public void SetNewState(eState new_satate) {
        m_eState = new_satate;
    }
    //----------------------------------------------------------------

    Transform mTransformShareObject = null;
    Transform transformShareObject {
        get {
            if(mTransformShareObject == null) {
                mTransformShareObject = transform.FindChild("TransformObject/Share");
            }
            return mTransformShareObject;
        }
    }

    Transform mTransformButtons = null;
    Transform transformButtons {
        get {
            if(mTransformButtons == null) {
                mTransformButtons = transform.FindChild("TransformObject/Buttons");
            }
            return mTransformButtons;
        }
    }

    /// <summary>
    /// Found by the BlinderPanel tag on first use. It is used to clear tap effects before a
    /// capture.
    /// </summary>
    BlinderPanel mBlinder = null;
    BlinderPanel blinder {
        get {
            if (mBlinder == null) {
                mBlinder = GameObject.FindGameObjectWithTag("BlinderPanel").GetComponent<BlinderPanel>();
            }
            return mBlinder;
        }
    }

    GachaManager mManager;
    string mExplain = string.Empty;

    /// <summary>
    /// Decided once in Init and read only by OnClickOK.
    /// </summary>
    bool m_bCanContinue;

    void ResultGood() {
        UISprite resultSprite = transform.FindChild("TransformObject/Result").GetComponent<UISprite>();
        resultSprite.spriteName = "Good";
        resultSprite.MakePixelPerfect();

        transform.FindChild("TransformObject/GoodBG").gameObject.SetActive(true);
        transform.FindChild("TransformObject/NormalBG").gameObject.SetActive(false);
    }

    void ResultNormal() {
        UISprite resultSprite = transform.FindChild("TransformObject/Result").GetComponent<UISprite>();
        resultSprite.spriteName = "Normal";
        resultSprite.MakePixelPerfect();

        transform.FindChild("TransformObject/NormalBG").gameObject.SetActive(true);
        transform.FindChild("TransformObject/GoodBG").gameObject.SetActive(false);
    }

    public void Init(GachaManager manager, GachaTypes.GachaResultData data, bool bCanContinue) {
        mManager = manager;


        // The caller's flag can only be narrowed here. Example: for GOLD with a price of 100 and
        // 80 gold eggs, 100 <= 80 fails and no continue is offered. GP also needs gp_rest above
        // zero. FREE stays true only when free_num is zero or less, and any other price type turns
        // it off.
        if (bCanContinue) {
            GachaTypes.GachaCourseInfo info = manager.GetCurrentCourse();

            // ガチャ代の設定
            if (manager.GetLastPriceType() == GachaTypes.eGachaPriceType.GOLD) {
                // ゴールドの場合
                bCanContinue = info.price_gold_egg <= globalObject.user.goldGP;
            } else if (manager.GetLastPriceType() == GachaTypes.eGachaPriceType.GP) {
                // GPの場合
                bCanContinue = info.gp_rest > 0 && !(info.price_gp > globalObject.user.gp);
            } else if (manager.GetLastPriceType() == GachaTypes.eGachaPriceType.FREE) {
                // フリーの場合
                if (info.free_num > 0) {
                    bCanContinue = false;
                }
            } else {
                bCanContinue = false;
            }
        }

        m_bCanContinue = bCanContinue;

        // Only the first item is shown. With no items, the id and count stay 0.
        int itemId = 0;
        int itemNum = 0;
        if(data.items.Count > 0) {
            itemId = data.items[0].item_id;
            itemNum = data.items[0].value;
        }

        //アイテム画像
        UISprite itemSprite = transform.FindChild("TransformObject/Item").GetComponent<UISprite>();

        //吹き出し
        UILabel messageLabel = transform.FindChild("TransformObject/MessageBG/Label").GetComponent<UILabel>();

        //---------------------------------------------
        //アイテム画像を設定
        //---------------------------------------------
        string spriteName = "ItemGacha" + itemId.ToString("D4");
        // The sprite name is the item id padded to four digits, e.g. item 42 gives ItemGacha0042.
        // The atlas containing that name is picked from the manager's gacha atlases.
        UIAtlas atlas = Atlases.GetAtlasBySpriteName(spriteName, manager.gachaItemAtlases);

        itemSprite.atlas = atlas;
        itemSprite.spriteName = spriteName;
        itemSprite.MakePixelPerfect(); //画像サイズ調整
        //---------------------------------------------

        if (data.win_flag == 1){
            // Only a win_flag of exactly 1 reaches the Good layout; every other value falls to
            // ResultNormal.
            ResultGood();
        } else {
            ResultNormal();
        }

        string itemName = StaticDataLoader.GetItemeNameByItemId(itemId);

        s_item_lists.Record record = StaticDataLoader.GetItemDataByItemId(itemId);

        // The sprite and banner are already set, but a missing record or empty name aborts. The
        // popup closes, which also finishes the performance, and then the manager is told an error
        // occurred.
        if (record == null || string.IsNullOrEmpty(itemName)) {
            Close();
            manager.OccurredErrorFinish();
            return;
        }

        // The message template depends on category: recipes, lunchbox items split into a box or a
        // side dish, and everything else, which also shows the item count.
        if (record.category == (int)Constants.ITEM_CATEGORY.Gacha_Gudetama) {
            //レシピの場合
            mExplain = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_result_text_recipes"), itemName);
        }
        else if (record.category == (int)Constants.ITEM_CATEGORY.Gacha_LunchBoxObject) {
            // Gacha_LunchBoxObject (9) needs a lunchbox record; this assumes the lookup finds one.
            s_lunchbox_objects.Record lunchboxData = StaticDataLoader.GetLunchboxDataByOpenGachaItemId(record.id);

            if (lunchboxData.category == (int)eFOOD_CATEGORY.LUNCHBOX) {
                //弁当箱の場合
                mExplain = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_result_text"), itemName);
            }
            else {
                //弁当箱のおかずの場合
                mExplain = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_result_lunchbox_object_text"), itemName);
            }
        }
        else {
            //ステータスアイテムの場合
            mExplain = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_result_text_with_num"), itemName, itemNum);
        }


        messageLabel.text = mExplain;

        m_eState = eState.IDLE;
        
        //SE
        globalObject.soundManager.PlaySE(SoundManager.eSEName.discover.ToString());
    }

    /// <summary>
    /// Runs on every close, including the error path in Init and closes started by the continue
    /// popup.
    /// </summary>
    public override void Close() {
        base.Close();
        mManager.FinishPerformance();
    }

    //----------------------------------------------------------------
    //ボタン系
    //----------------------------------------------------------------
    public void OnClickBackButton() {
        BackButton();
    }

    /// <summary>
    /// CLOSE is set before closing, so a repeated tap does nothing.
    /// </summary>
    void BackButton() {
        if (m_eState != eState.IDLE) { return; }
        m_eState = eState.CLOSE;
        Close();
    }

    public void OnClickOK() {
        if (m_eState != eState.IDLE) { return; }
        
        // Without a continue option, OK just closes. For a free draw it calls CheckAdvertise and
        // closes. For a paid draw it opens the continue popup, which closes this one later, and
        // OPEN_POPUP blocks further taps meanwhile.
        if(m_bCanContinue) {
            if (mManager.GetLastPriceType() == GachaTypes.eGachaPriceType.FREE) {

                //フリー後に動画広告
                mManager.CheckAdvertise();
                Close();

            } else {

                GameObject popup = Resources.Load<PopupGachaContinue>("Panels/PopupGachaContinue").OpenByChildAndGetInstance();
                popup.GetComponent<PopupGachaContinue>().Init(mManager, this);
                m_eState = eState.OPEN_POPUP;

            }
        } else {
            Close();
        }
    }

    public void OnClickButtonShare() {
        if(m_eState != eState.IDLE) { return; }

        // Set before capturing, so taps are ignored until CloseShareScreen resets the state.
        m_eState = eState.OPEN_SHARE_PANEL;

        CaptureStart();
    }

    /// <summary>
    /// Blocks input, removes tap effects, swaps the buttons for the share layout and hides the
    /// footer banner before the screenshot. CaptureEnd is passed as the screenshot's last callback.
    /// </summary>
    void CaptureStart() {
        globalObject.blinderPanel.inputStealer.SetActive(true);        
        blinder.DeleteTapEffectAll();

        globalObject.blinderPanel.inputStealer.SetActive(true);

        transformShareObject.gameObject.SetActive(true);
        transformButtons.gameObject.SetActive(false);

		BannerManager.Instance.SetFooterBannerActive(false);

        CaptureScreen screen = transform.FindChild("CaputureScreen").GetComponent<CaptureScreen>();
        screen.ScreenShot(Constants.gachaCapturePath, new EventDelegate(), new EventDelegate(CaptureEnd));
    }

    /// <summary>
    /// Restores the banner at once. The share popup opens through a one-second coroutine started by
    /// name.
    /// </summary>
    void CaptureEnd() {
        StartCoroutine("ClearTriggerDelay");

		BannerManager.Instance.SetFooterBannerActive(true);
    }

    GameObject objectPopupDiscoverShare;

    /// <summary>
    /// The guard keeps a single share popup. It receives the message text, the capture path and
    /// CloseShareScreen by name as its close callback. Input is unblocked only after it opens.
    /// </summary>
    public void OpenPopupDiscoverShare() {
        if(objectPopupDiscoverShare != null) { return; }

        EventDelegate eventDelegate = new EventDelegate(this, "CloseShareScreen");

        objectPopupDiscoverShare = Resources.Load<PopupDiscoverShare>("Panels/PopupDiscoverShare").OpenByChildAndGetInstance();
        objectPopupDiscoverShare.GetComponent<PopupDiscoverShare>().Init(mExplain, Constants.gachaCapturePath, eventDelegate, GDSns.ePlace.GACHA);
        globalObject.blinderPanel.inputStealer.SetActive(false);
    }

    IEnumerator ClearTriggerDelay() {
        yield return new WaitForSeconds(1.0f);
        OpenPopupDiscoverShare();
    }

    /// <summary>
    /// Undoes the layout swap from CaptureStart and clears the popup reference, then returns to
    /// IDLE so the buttons work again.
    /// </summary>
    public void CloseShareScreen() {
        transformShareObject.gameObject.SetActive(false);
        transformButtons.gameObject.SetActive(true);
        objectPopupDiscoverShare = null;
        m_eState = eState.IDLE;
    }
}
