// Plain stand-in for the device notification service: it keeps the scheduled notifications by key and
// logs them; nothing reaches a device.
using System.Collections.Generic;
using UnityEngine;

public static class NotificationsManager
{
    public static readonly Dictionary<string, string> scheduled = new Dictionary<string, string>();

    public static void CreateNotification(string key, string title, string text, int seconds)
    {
        scheduled[key] = title + ": " + text + " (in " + seconds + " s)";
        Debug.Log("Notification " + key + " scheduled: " + scheduled[key]);
    }

    public static void CancelNotification(string key)
    {
        scheduled.Remove(key);
        Debug.Log("Notification " + key + " cancelled");
    }
}
