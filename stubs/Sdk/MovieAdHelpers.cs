// Stand-ins for the Vungle, Maio and AdColony movie-ad SDK wrappers: ads never fill (Play starts nothing and
// answers false).
using System;

public static class VungleHelper
{
    public static bool IsAdPlayable(int placement) { return false; }
    public static void OnApplicationPause(bool pause) { }
    public static bool Play(int placement, Action<bool> onFinished, Action<bool> onResumed) { return false; }
}
public static class MaioHelper
{
    public static bool IsAdPlayable(int placement) { return false; }
    public static void OnApplicationPause(bool pause) { }
    public static bool Play(int placement, Action<bool> onFinished, Action<bool> onResumed) { return false; }
}
public static class AdColonyHelper
{
    public static bool IsAdPlayable(int placement) { return false; }
    public static void OnApplicationPause(bool pause) { }
    public static bool Play(int placement, Action<bool> onFinished, Action<bool> onResumed) { return false; }
}
