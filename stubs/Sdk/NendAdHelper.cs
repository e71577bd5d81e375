// Stand-in for the nend ad SDK wrapper: a plain object; ads never fill, so nothing is shown.
using UnityEngine;

public class NendAdHelper : MonoBehaviour
{
    public static NendAdHelper Instance { get; private set; }
    public static NendAdHelper Setup()
    {
        if (Instance == null) Instance = new GameObject("NendAdHelper").AddComponent<NendAdHelper>();
        return Instance;
    }
    public void Init() { }
    public void ShowHomeInterstitial() { }
    public void ShowIconAd() { }
    public void HideIconAd() { }
}
