using System;

/// <summary>
/// Plays a movie ad through the network the server enables, checked in the order Vungle, Maio,
/// AdColony (the same order the ad popups check). Zones are the SDK placements: 1 gacha, 2 roulette.
/// </summary>
public static class AdMovieSelector
{
	private enum eNetwork { NONE, VUNGLE, MAIO, AD_COLONY }

	private static eNetwork enabledNetwork()
	{
		UserServer.Data data = UserServer.GetUserData();
		if (data == null) return eNetwork.NONE;
		if (data.mIsEnableVungle) return eNetwork.VUNGLE;
		if (data.mIsEnableMaio) return eNetwork.MAIO;
		if (data.mIsEnableAdColony) return eNetwork.AD_COLONY;
		return eNetwork.NONE;
	}

	/// <summary>
	/// True when the enabled network has an ad ready for the zone; false with none enabled.
	/// </summary>
	public static bool IsAdPlayable(int zone)
	{
		switch (enabledNetwork()) {
		case eNetwork.VUNGLE: return VungleHelper.IsAdPlayable(zone);
		case eNetwork.MAIO: return MaioHelper.IsAdPlayable(zone);
		case eNetwork.AD_COLONY: return AdColonyHelper.IsAdPlayable(zone);
		}
		return false;
	}

	/// <summary>
	/// Starts the ad; false when it could not start. onFinished gets true for a full watch,
	/// onResumed gets the pause flag when the app comes and goes around the ad.
	/// </summary>
	public static bool Play(int zone, GlobalObject global_object, Action<bool> onFinished, Action<bool> onResumed)
	{
		if (global_object == null || !IsAdPlayable(zone)) return false;
		switch (enabledNetwork()) {
		case eNetwork.VUNGLE: return VungleHelper.Play(zone, onFinished, onResumed);
		case eNetwork.MAIO: return MaioHelper.Play(zone, onFinished, onResumed);
		case eNetwork.AD_COLONY: return AdColonyHelper.Play(zone, onFinished, onResumed);
		}
		return false;
	}
}
