using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the ad banners: the footer banner, the popup banner shown every few openings of a screen
/// (the interval from s_ad_nend_data), and the pure ad banners the server lists.
/// </summary>
public class BannerManager : MonoBehaviour
{
	public static BannerManager Instance { get; private set; }

	public bool isFooterBannerActive { get; private set; }
	public Constants.eAdNendId lastPopupAdNendId { get; private set; }
	public List<AdServer.PureAdData> pureAdBanners = new List<AdServer.PureAdData>();

	readonly Dictionary<Constants.ePopupBannerId, int> mPopupOpenCounts = new Dictionary<Constants.ePopupBannerId, int>();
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

	/// <summary>Counts the openings of a screen and shows its popup banner once every interval.</summary>
	public void ShowPopupAdBanner(Constants.ePopupBannerId popup_banner_id, Constants.eAdNendId ios_id, Constants.eAdNendId android_id)
	{
		int count;
		mPopupOpenCounts.TryGetValue(popup_banner_id, out count);
		mPopupOpenCounts[popup_banner_id] = ++count;
		double interval = StaticDataLoader.GetAdNendIntervalByPopupBannerId(popup_banner_id);
		if (interval > 0 && count % (int)interval == 0) {
			lastPopupAdNendId = android_id;
		}
	}

	// Nothing in the game shows the fake-egg present banner or the app-end banner here (the nend
	// stand-in never fills), so there is nothing to hide before a scene change.
	public void HideNisetamaPresentBanner()
	{
	}

	public void HideAppEndBanner()
	{
	}
}
