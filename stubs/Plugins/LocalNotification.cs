// Stand-in for the LocalNotification plug-in (the phone's local notifications); not the real thing.
// Keeps the scheduled notifications by id in Scheduled and prints each change.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotification
{
    [Serializable]
    public class NotificationData
    {
        public string title;
        public string message;
    }

    public class Entry
    {
        public TimeSpan delay;
        public DateTime due;
        public string title;
        public string message;
    }

    public static Dictionary<int, Entry> Scheduled = new Dictionary<int, Entry>();

    public static void SendNotification(int id, TimeSpan delay, NotificationData data, Color color, string icon)
    {
        SendNotification(id, delay, data.title, data.message, color, icon);
    }

    // Sending an id again replaces it; due is counted from the device clock (UnbiasedTime's).
    public static void SendNotification(int id, TimeSpan delay, string title, string message, Color color, string icon)
    {
        Entry entry = new Entry { delay = delay, due = UnbiasedTime.Instance.Now() + delay, title = title, message = message };
        Scheduled[id] = entry;
        Debug.Log("[LocalNotification] scheduled " + id + " in " + delay + " (due " + entry.due.ToString("yyyy-MM-dd HH:mm") + "): " + title + " / " + message);
    }

    public static void CancelNotification(int id)
    {
        if (Scheduled.Remove(id))
            Debug.Log("[LocalNotification] cancelled " + id);
    }

    public static void ClearNotifications()
    {
        Scheduled.Clear();
        Debug.Log("[LocalNotification] cleared all");
    }
}
