// Stand-in for the GlSwat analytics SDK wrapper: records the event logs; sends nothing.
using System.Collections.Generic;

public static class GlSwatHelper
{
    public static readonly List<string> events = new List<string>();
    public static void SendEventLog(string eventName, string id, string value) { events.Add(eventName + "/" + id + "/" + value); }
}
