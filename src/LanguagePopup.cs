/*
 * Fills a popup list with three language names and shows the current language on the label. It
 * switches LocalizationManager's language whenever the selection changes.
 */
using UnityEngine;

using I2.Loc;

public class LanguagePopup : MonoBehaviour {

    void Start()
    {
        gameObject.GetComponent<UILabel>().text = LocalizationManager.CurrentLanguage;

        UIPopupList list = GetComponent<UIPopupList>();
        list.items.Clear();
        list.items.Add("English (United States)");
        list.items.Add("Japanese");
        list.items.Add("Chinese (Taiwan)");
        EventDelegate.Add(list.onChange, this.OnValueChange);
        list.value = LocalizationManager.CurrentLanguage;
     }
    public void OnValueChange()
    {
        // UIPopupList.current is the list whose change triggered this call.
        LocalizationManager.CurrentLanguage = UIPopupList.current.value;
        gameObject.GetComponent<UILabel>().text = UIPopupList.current.value;
    }

}
