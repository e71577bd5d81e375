// Stand-in for the ELAN local-notification plugin: a notification sent is recorded as scheduled (one per
// ID, a later one replacing it) and CancelAllNotifications clears them; nothing is shown.
using System;
using System.Collections.Generic;

public static class ELANManager
{
    public static readonly Dictionary<int, ELANNotification> scheduled = new Dictionary<int, ELANNotification>();
    public static int cancelCount { get; private set; }
    public static void Schedule(ELANNotification notification) { scheduled[notification.ID] = notification; }
    public static void CancelAllNotifications() { scheduled.Clear(); cancelCount++; }
}

public class ELANNotification
{
    public int ID;
    public string title;
    public string message;
    public bool useSound;
    public string soundName;
    public DateTime fireDate { get; private set; }
    public void setFireDate(DateTime date) { fireDate = date; }
    public void send() { ELANManager.Schedule(this); }
}
