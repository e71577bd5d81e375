// Stand-in for the GlSwat analytics SDK wrapper: sends nothing.
public static class GlSwatHelper
{
    public static void SendEventLog(string eventName, string id, string value) { }
}
