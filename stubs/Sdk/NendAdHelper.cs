// Stand-in for the nend ad SDK wrapper: a plain object; ads never fill, so nothing is shown.
using UnityEngine;

public class NendAdHelper : MonoBehaviour
{
    public static NendAdHelper Instance { get; private set; }
    public bool initialized { get; private set; }
    public static NendAdHelper Setup()
    {
        if (Instance == null) Instance = new GameObject("NendAdHelper").AddComponent<NendAdHelper>();
        return Instance;
    }
    public int interstitialRequests { get; private set; }
    public void Init() { initialized = true; }
    /// <summary>Ads never fill: the request is counted, nothing is shown.</summary>
    public void ShowHomeInterstitial() { interstitialRequests++; }
    /// <summary>Whether the icon ad was asked for (ads never fill: nothing is drawn).</summary>
    public bool iconAdRequested { get; private set; }
    public void ShowIconAd() { iconAdRequested = true; }
    public void HideIconAd() { iconAdRequested = false; }
}
