/*
 * Confirmation popup for running a gacha course with GP or gold eggs. Init stores the course,
 * price type and two callbacks. Refresh then shows the price on the matching button, and
 * Purchasable checks the user's balance to enable that button or, for gold, swap in a button that
 * opens the purchase popup. Buying runs the purchase callback and then closes through the
 * back-button stack, so the close callback runs too. When the purchase popup returns,
 * PurchaseClose re-checks the balance.
 */
using UnityEngine;

public class PopupExecuteGacha : PopupController {
    public delegate void OnBuySuccess();
    enum eState {
        IDLE,
        REQ,
        REQ_WAIT,
        USER_DATA_REQ,
        USER_DATA_REQ_WAIT
    }
    /// <summary>
    /// OnClickBuyButton accepts taps only in IDLE, and Refresh resets this to IDLE.
    /// </summary>
    eState m_eState = eState.IDLE;

    GameObject mExecuteButtonGold = null;
    /// <summary>
    /// Found under TransformObject on first use and cached; each getter here works the same way and
    /// depends on this hierarchy path.
    /// </summary>
    GameObject executeButtonGold {
        get {
            if(mExecuteButtonGold == null) {
                mExecuteButtonGold = transform.FindChild("TransformObject/Purchaseable/ButtonGoldPurchase").gameObject;
            }
            return mExecuteButtonGold;
        }
    }

    GameObject mExecuteButtonGP = null;
    GameObject executeButtonGP {
        get {
            if(mExecuteButtonGP == null) {
                mExecuteButtonGP = transform.FindChild("TransformObject/Purchaseable/ButtonGPPurchase").gameObject;
            }
            return mExecuteButtonGP;
        }
    }
    GameObject mCloseButton = null;
    GameObject closeButton {
        get {
            if(mCloseButton == null) {
                mCloseButton = transform.FindChild("TransformObject/Close").gameObject;
            }
            return mCloseButton;
        }
    }
    UILabel mLabelPriceGP = null;
    UILabel labelPriceGP {
        get {
            if(mLabelPriceGP == null) {
                // The price label is a child of the GP button, so this lookup goes through that
                // button's getter.
                mLabelPriceGP = executeButtonGP.transform.FindChild("Label").GetComponent<UILabel>();
            }
            return mLabelPriceGP;
        }
    }
    UILabel mLabelPriceGold = null;
    UILabel labelPriceGold {
        get {
            if(mLabelPriceGold == null) {
                mLabelPriceGold = executeButtonGold.transform.FindChild("Label").GetComponent<UILabel>();
            }
            return mLabelPriceGold;
        }
    }
    UILabel mLabelNotEnough = null;
    UILabel labelNotEnough {
        get {
            if(mLabelNotEnough == null) {
                mLabelNotEnough = transform.FindChild("TransformObject/Purchaseable/LabelNotEnough").GetComponent<UILabel>();
            }
            return mLabelNotEnough;
        }
    }

    GameObject mButtonBuyGoldEgg = null;
    protected GameObject buttonBuyGoldEgg {
        get {
            if (mButtonBuyGoldEgg == null) {
                mButtonBuyGoldEgg = transform.FindChild("TransformObject/ButtonBuyGoldEgg").gameObject;
            }
            return mButtonBuyGoldEgg;
        }
    }

    UILabel mNameLabel = null;
    protected UILabel nameLabel {
        get {
            if(mNameLabel == null) {
                mNameLabel = transform.FindChild("TransformObject/LabelName").GetComponent<UILabel>();
            }
            return mNameLabel;
        }
    }

    /// <summary>
    /// Set once in Init. mPurchaseEvent runs on buy, and mPopupCloseEvent runs on every Close.
    /// </summary>
    GachaTypes.GachaCourseInfo mInfo;
    GachaTypes.eGachaPriceType mPriceType;
    EventDelegate mPurchaseEvent;
    EventDelegate mPopupCloseEvent;

    /// <summary>
    /// Order matters: Refresh picks which price button is visible before Purchasable greys it or
    /// hides it. Close is pushed on the back-button stack so the back key and OnClickClose both
    /// close this popup.
    /// </summary>
    public void Init(GachaTypes.GachaCourseInfo info, GachaTypes.eGachaPriceType priceType, EventDelegate purchaseEvent, EventDelegate popupCloseEvent) {
        mInfo = info;
        mPriceType = priceType;
        mPurchaseEvent = purchaseEvent;
        mPopupCloseEvent = popupCloseEvent;

        Refresh();
        Purchasable();
        BackButtonDispatcher.Add(Close);
    }

    void Purchasable() {

        // buttonObject defaults to the GP button, so any price type other than GP or GOLD is
        // treated as not purchasable. In that case it greys the GP button and leaves the title
        // label empty.
        bool isPurchasable = false;
        GameObject buttonObject = executeButtonGP;
        string labelString = string.Empty;

        switch (mPriceType) {
        case GachaTypes.eGachaPriceType.GP:
            // Equality counts as affordable: with 300 GP and a price of 300 the check passes.
            isPurchasable = globalObject.user.gp >= mInfo.price_gp;
            buttonObject = this.executeButtonGP;
            if (isPurchasable) {
                labelString = StaticDataLoader.GetCommonTextByKey("gacha_execute_gp_title");
            }
            else {
                labelString = StaticDataLoader.GetCommonTextByKey("gacha_execute_no_gp_title");
            }
            break;
        case GachaTypes.eGachaPriceType.GOLD:
            isPurchasable = globalObject.user.goldGP >= mInfo.price_gold_egg;
            buttonObject = this.executeButtonGold;
            if (isPurchasable) {
                labelString = StaticDataLoader.GetCommonTextByKey("gacha_execute_gold_title");
            } else {
                labelString = StaticDataLoader.GetCommonTextByKey("gacha_execute_no_gold_title");
            }
            break;
        }

        nameLabel.text = labelString;

        // Affordable: the button is clickable and white, and the gold-egg shop button is hidden.
        if (isPurchasable) {
            buttonObject.collider.enabled = true;
            buttonObject.GetComponent<UISprite>().color = Color.white;
            buttonBuyGoldEgg.SetActive(false);
            buttonObject.SetActive(true);
        }
        else {
            // Unaffordable GP leaves the greyed, unclickable button visible. Unaffordable gold
            // hides it and shows the buy-gold-egg button instead.
            buttonObject.collider.enabled = false;
            buttonObject.GetComponent<UISprite>().color = Color.gray;

            switch (mPriceType) {
            case GachaTypes.eGachaPriceType.GP:
                buttonBuyGoldEgg.SetActive(false);
                executeButtonGP.gameObject.SetActive(true);
                break;
            case GachaTypes.eGachaPriceType.GOLD:
                buttonBuyGoldEgg.SetActive(true);
                buttonObject.SetActive(false);
                break;
            }
        }

    }

    /// <summary>
    /// Taps count only while idle and not closing. The purchase callback runs before the popup
    /// closes.
    /// </summary>
    public void OnClickBuyButton() {
        if (m_eState != eState.IDLE || popupState == ePopupState.CLOSE) { return; }

        mPurchaseEvent.Execute();

        OnClickClose();
    }

    public void OnClickClose() {
        // Pops the Close registered in Init, which notifies the caller.
        BackButtonDispatcher.PopAndExecute();
    }

    /// <summary>
    /// Every close path, the back button too, tells the caller the popup closed.
    /// </summary>
    public override void Close() {
        base.Close();
        mPopupCloseEvent.Execute();
    }

    /// <summary>
    /// Shows only the button for the current price type with its price text, hides the other one,
    /// and returns the state to IDLE.
    /// </summary>
    public override void Refresh() {
        base.Refresh();

        if(mPriceType == GachaTypes.eGachaPriceType.GOLD) {
            labelPriceGold.text = GDUtillity.IntToCommaString(mInfo.price_gold_egg);
            executeButtonGold.gameObject.SetActive(true);
            executeButtonGP.gameObject.SetActive(false);
        } else {
            labelPriceGP.text = GDUtillity.IntToCommaString(mInfo.price_gp);
            executeButtonGP.gameObject.SetActive(true);
            executeButtonGold.gameObject.SetActive(false);
        }

        m_eState = eState.IDLE;
    }

    /// <summary>
    /// Hides this popup instead of closing it, so its back-button entry survives. PurchaseClose is
    /// handed to the purchase popup by method name as its close callback.
    /// </summary>
    public void OnClickButtonBuyGoldEgg() {
        gameObject.SetActive(false);

        GameObject popup = Resources.Load<PopupController>("Panels/PopupPurchase").OpenByChildAndGetInstance();

        EventDelegate eventDelegate = new EventDelegate(this, "PurchaseClose");
        popup.GetComponent<PopupPurchase>().Init(eventDelegate);
    }

    /// <summary>
    /// Shows this popup again and re-runs the balance check, so the buttons match the gold-egg
    /// count after purchasing.
    /// </summary>
    void PurchaseClose() {
        gameObject.SetActive(true);
        Purchasable();
    }
}
