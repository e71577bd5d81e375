/*
 * At startup, sets which store-link objects are visible. Outside debug mode, only the Google Play
 * object is shown; in debug mode, the three inspector flags decide each object independently.
 */
using UnityEngine;
public class EventComponentPlatformBranch : MonoBehaviour
{
    [SerializeField]
    private GameObject GoAppStore;
    [SerializeField]
    private GameObject GoAuMarket;
    [SerializeField]
    private GameObject GoGooglePlay;
    [SerializeField]
    private bool IsDebugMode;
    [SerializeField]
    private bool EnableAppStore;
    [SerializeField]
    private bool EnableAuMarket;
    [SerializeField]
    private bool EnableGooglePlay;

    private void Start()
    {
        bool goApStore = false;
        bool goAuMarket = false;
        bool goGooglePlay = false;

        // This is set unconditionally, so unless IsDebugMode is on, the App Store and au Market
        // objects are always hidden and Google Play is always shown.
        goGooglePlay = true;

        if (this.IsDebugMode)
        {
            goApStore = this.EnableAppStore;
            goAuMarket = this.EnableAuMarket;
            goGooglePlay = this.EnableGooglePlay;
        }

        Common.GoSetActive(this.GoAppStore, goApStore);
        Common.GoSetActive(this.GoAuMarket, goAuMarket);
        Common.GoSetActive(this.GoGooglePlay, goGooglePlay);
    }
}
