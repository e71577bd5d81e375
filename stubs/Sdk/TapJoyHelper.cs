// Stand-in for the Tapjoy analytics SDK wrapper: records the user id, level and tracked events; sends nothing.
using System.Collections.Generic;

public static class TapJoyHelper
{
    public static bool initialized { get; private set; }
    public static string userId { get; private set; }
    public static int userLevel { get; private set; }
    public static readonly List<string> events = new List<string>();
    public static void Init() { initialized = true; }
    public static void SetUserId(string id) { userId = id; }
    public static void SetUserLevel(int level) { userLevel = level; }
    public static void TrackEvent(string category, string name, string p1, string p2) { events.Add(category + "/" + name + "/" + p1 + "/" + p2); }
    public static void TrackEvent(string category, string name, string p1, string p2, string valueName, long value)
    {
        events.Add(category + "/" + name + "/" + p1 + "/" + p2 + "/" + valueName + "=" + value);
    }
}
