/*
 * Popup that asks whether to draw again after a result. Init labels the button for the last price
 * type with the current course's price, pushes Cancel on the back-button stack, and shows the
 * header and footer. Continuing closes the result popup and this one, then asks the manager for
 * another draw. Cancelling closes both and ends the performance.
 */
using UnityEngine;

public class PopupGachaContinue : PopupController {

    GachaManager mManager;
    PopupGachaResult mParent;

    public void Init(GachaManager manager, PopupGachaResult parent) {
        mManager = manager;
        mParent = parent;

        transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>().text = StaticDataLoader.GetCommonTextByKey("gacha_continue_title");

        // Only the GOLD and GP branches activate their button. The free branch sets the
        // remaining-count text and leaves that button's active state as it was.
        if (manager.GetLastPriceType() == GachaTypes.eGachaPriceType.GOLD) {
            //ゴールドの場合
            Transform buttonGoldTransform = transform.FindChild("TransformObject/Base/ButtonGold");
            // The {0:#,0} format adds group separators, e.g. 12000 shows as 12,000 under a culture
            // that uses commas.
            buttonGoldTransform.FindChild("Sprite/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", manager.GetCurrentCourse().price_gold_egg);
            buttonGoldTransform.gameObject.SetActive(true);
        } else if (manager.GetLastPriceType() == GachaTypes.eGachaPriceType.GP) {
            //GPの場合
            Transform buttonGTransform = transform.FindChild("TransformObject/Base/ButtonGP");
            buttonGTransform.FindChild("Sprite/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", manager.GetCurrentCourse().price_gp);
            buttonGTransform.FindChild("Sprite/GpRest").GetComponent<UILabel>().text = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_gp_rest"), manager.GetCurrentCourse().gp_rest);
            buttonGTransform.gameObject.SetActive(true);
        } else {
            //フリーの場合
            Transform buttonFtransform = transform.FindChild("TransformObject/Base/ButtonFree");
            buttonFtransform.FindChild("Sprite/Label").GetComponent<UILabel>().text = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_free_rest"), manager.GetCurrentCourse().free_num);
        }

        BackButtonDispatcher.Add(Cancel);

        //ヘッダー・フッターを出す
        HeaderAccessor.headerObject.SetActive(true);
        HeaderAccessor.headerUIObject.SetActive(true);
        HeaderAccessor.footerObject.SetActive(true);

    }

    public void OnClickContinue() {
        // Ignores taps once the popup has left its idle state.
        if (popupState != ePopupState.IDLE) { return; }
        
        // Pop drops Cancel without running it, so the popups are not closed twice; closing the
        // result ends the performance, and GachaContinue then starts the next draw.
        BackButtonDispatcher.Pop();

        mParent.Close();
        Close();
        mManager.GachaContinue();
        
    }

    /// <summary>
    /// Back key or Cancel button: closes the result popup and this one, then asks the manager to
    /// finish the performance.
    /// </summary>
    void Cancel() {
        mParent.Close();
        Close();
        mManager.FinishPerformance();
    }

    /// <summary>
    /// Runs Cancel by popping it off the back-button stack, so it is not left registered.
    /// </summary>
    public void OnClickCancel() {
        if (popupState != ePopupState.IDLE) { return; }

        BackButtonDispatcher.PopAndExecute();
    }
}
