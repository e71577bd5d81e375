// Stand-ins for the Vungle, Maio and AdColony movie-ad SDK wrappers: ads never fill, pauses are recorded.
public static class VungleHelper
{
    public static bool paused { get; private set; }
    public static bool IsAdPlayable(int placement) { return false; }
    public static void OnApplicationPause(bool pause) { paused = pause; }
}
public static class MaioHelper
{
    public static bool paused { get; private set; }
    public static bool IsAdPlayable(int placement) { return false; }
    public static void OnApplicationPause(bool pause) { paused = pause; }
}
public static class AdColonyHelper
{
    public static bool paused { get; private set; }
    public static bool IsAdPlayable(int placement) { return false; }
    public static void OnApplicationPause(bool pause) { paused = pause; }
}
