/*
 * Opens the configured URL through Application.OpenURL when OnClick runs. It can first ask for
 * confirmation in a yes/no popup, and only the popup's OK callback opens the link.
 */
using UnityEngine;
public class EventComponentOpenURL : MonoBehaviour
{
    [SerializeField]
    private bool IsOpenConfirmPopup = true;
    [SerializeField]
    private string ConfirmTitle = "確認";
    [SerializeField]
    private string ConfirmText = "外部サイトへ接続しますか？";
    [SerializeField]
    private string URL = string.Empty;
    
    private void OnClick()
    {
        // A null or empty URL makes the click do nothing, so no popup appears either.
        if (string.IsNullOrEmpty(this.URL))
        {
            return;
        }
        if (this.IsOpenConfirmPopup)
        {
			PopupCommon.Open(PopupCommon.eType.YES_NO_YNC, ConfirmTitle, ConfirmText, this.onTapOk, null );
        }
        else
        {
            this.onTapOk();
        }
    }

    private void onTapOk()
    {
        Application.OpenURL(URL);
    }
}
