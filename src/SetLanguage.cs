/*
 * On click, switches the current language, but only if LocalizationManager has it.
 */
using UnityEngine;
using I2.Loc;

public class SetLanguage : MonoBehaviour {
    public string Language;
    private void OnClick()
    {
        if (LocalizationManager.HasLanguage(Language))
            LocalizationManager.CurrentLanguage = Language;
    }
}
