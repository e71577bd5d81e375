/*
 * Opens the ad listing on Android through a static Java call, and does nothing when
 * Constants.DISPLAY_ADWARE is off.
 */
using UnityEngine;

public class HeaderRecommend : GMonoBehaviour
{

    //広告用のやつら
    static AndroidJavaClass AdcropsPlugin;

    public void OpenAd()
    {
        if( !Constants.DISPLAY_ADWARE ){
            return;
        }
        // プラットフォームの初期化
        if (GL3UIUtility.IsOperatinSystem(GL3UIUtility.OsType.Android))
        {
            // A new Java class wrapper is made on each call and replaces the one in the static
            // field.
            AdcropsPlugin = new AndroidJavaClass("net.adcrops.listing.AdcropsCustomizeDemoActivity");

            AdcropsPlugin.CallStatic("adcrops");
        }
        else
        {
            Debug.LogError("Error: Android以外の広告は未実装です");
        }
    }
}
