/*
 * Receives animation events for the gacha result animation. The Play methods play sound effects.
 * Finish freezes the animation, hides the skip button, takes the first stored draw result and
 * passes it to the manager's result popup.
 */
using UnityEngine;

public class GachaResultAnim : GMonoBehaviour {

    GachaManager mManager;

    public void Init(GachaManager manager) {
        mManager = manager;
    }

    public void PlayBrokenSE()
    {
        globalObject.soundManager.PlaySE("broken_roof");
    }

    public void PlayRisingSE()
    {
        globalObject.soundManager.PlaySE("take_off");
    }

    public void PlayCrackSE()
    {
        globalObject.soundManager.PlaySE("egg_crack");
    }

    public void Finish()
    {
        transform.GetComponent<Animator>().speed = 0;

        transform.parent.FindChild("SkipButton").gameObject.SetActive(false);

        // Reads index 0 before clearing, so at least one result must be stored. The list is
        // emptied and saved before the popup opens, so the stored results are already empty by the
        // time the result is shown.
        GachaTypes.GachaResultData result = globalObject.userGacha.gachaResults[0];

        globalObject.userGacha.gachaResults.Clear();

        globalObject.userGacha.Save(false);


        mManager.ResultPopupOpen(result, true);
    }
}
