// Stand-in for the Tapjoy analytics SDK wrapper: records the tracked events; sends nothing.
using System.Collections.Generic;

public static class TapJoyHelper
{
    public static readonly List<string> events = new List<string>();
    public static void Init() { }
    public static void SetUserId(string id) { }
    public static void SetUserLevel(int level) { }
    public static void TrackEvent(string category, string name, string p1, string p2) { events.Add(category + "/" + name + "/" + p1 + "/" + p2); }
    public static void TrackEvent(string category, string name, string p1, string p2, string valueName, long value)
    {
        events.Add(category + "/" + name + "/" + p1 + "/" + p2 + "/" + valueName + "=" + value);
    }
}
