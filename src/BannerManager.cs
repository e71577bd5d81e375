using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the ad banners: the footer banner and the pure ad banners the server lists.
/// </summary>
public class BannerManager : MonoBehaviour
{
	public static BannerManager Instance { get; private set; }

	public bool isFooterBannerActive { get; private set; }
	public List<AdServer.PureAdData> pureAdBanners = new List<AdServer.PureAdData>();

	string mGuid;

	public static void Init(string guid)
	{
		if (Instance == null) {
			GameObject go = new GameObject("BannerManager");
			DontDestroyOnLoad(go);
			Instance = go.AddComponent<BannerManager>();
		}
		Instance.mGuid = guid;
		Instance.SetFooterBannerActive(true);
	}

	/// <summary>Takes the pure ad banners from the server's answer (passed as the request's callback).</summary>
	public static void InitPureAdBanner()
	{
		if (Instance == null) return;
		Instance.pureAdBanners = AdServer.GetPureAdBannerDataList() ?? new List<AdServer.PureAdData>();
	}

	/// <summary>After the content packs are deleted, asks the server for the banners again.</summary>
	public static void ReloadAbData()
	{
		if (Instance == null) return;
		AdServer.PureBannerAdRequest(Instance.mGuid, new ServerResult.OnFinished(InitPureAdBanner));
	}

	public void SetFooterBannerActive(bool active)
	{
		isFooterBannerActive = active;
	}

	// The nend stand-in never fills: no popup banner, fake-egg present banner or app-end banner is
	// shown here, so there is nothing to show, nor to hide before a scene change.
	public void ShowPopupAdBanner(Constants.ePopupBannerId popup_banner_id, Constants.eAdNendId ios_id, Constants.eAdNendId android_id)
	{
	}

	public void HideNisetamaPresentBanner()
	{
	}

	public void HideAppEndBanner()
	{
	}
}
