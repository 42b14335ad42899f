/*
 * Schedules local notifications from save data, with each kind under a fixed ID: 666 for the
 * uncollected reminder, 69 to 71 for the harvest reminders and 777 for the daily greeting. Each
 * scheduling method first cancels its own IDs, so calling it again replaces its reminders instead
 * of stacking them. It then does nothing more if the save's notification flag is off. The player's
 * location chooses between carrot content with notifColor in MushroomVillage and mail content in
 * blue anywhere else. Callers reach it through the static instance set in Awake.
 */
using System;
using UnityEngine;

public class Notification_Manager : MonoBehaviour
{
    public static Notification_Manager instance;

    public string[] Words;

    public LocalNotification.NotificationData[] mailNotifications;
    public LocalNotification.NotificationData mailNotCollected;
    public LocalNotification.NotificationData mailLate;
    public LocalNotification.NotificationData mailVeryLate;

    public LocalNotification.NotificationData[] carrotNotifications;
    public LocalNotification.NotificationData carrotNotCollected;
    public LocalNotification.NotificationData carrotLate;
    public LocalNotification.NotificationData carrotVeryLate;
    
    public Color notifColor;

    void Awake()
    {
        // The most recently woken instance becomes the shared one, and any pending notifications
        // are cleared at that moment.
        instance = this;
        LocalNotification.ClearNotifications();
    }

    public void ForgotCarrots()
    {
        LocalNotification.CancelNotification(666);
        if(GameManager.instance._save._notification)
        {
            TimeSpan timeToNotify = new TimeSpan(0, 5, 0);
            if(GameManager.instance._save._location == GameManager.Location.MushroomVillage)
            {
                LocalNotification.SendNotification(666, timeToNotify, carrotNotCollected, notifColor, icon: "farm_notif");
            }
            else
                LocalNotification.SendNotification(666, timeToNotify, mailNotCollected, Color.blue, icon: "farm_notif");
        }
    }

    public void FarmCountdown()
    {
        LocalNotification.CancelNotification(69);
        LocalNotification.CancelNotification(70);
        LocalNotification.CancelNotification(71);
        
        if (GameManager.instance._save._notification)
        {
            // Harvest is two hours after the saved carrot start, and the delay is measured from
            // GameManager's CurrentTime. For example, a start 30 minutes ago gives a delay of 1.5
            // hours.
            DateTime endTime = GameManager.instance._save._CarrotStartTime.AddHours(2);
            TimeSpan timeToNotify = endTime.Subtract(GameManager.instance.CurrentTime);
            // These fire 12 and 18 hours after the harvest time. With a start of 10:00, they fire
            // at 12:00, 00:00 and 06:00.
            TimeSpan twelveHourLater = timeToNotify.Add(new TimeSpan(12, 0, 0));
            TimeSpan eighteenHourLater = timeToNotify.Add(new TimeSpan(18, 0, 0));
            if(GameManager.instance._save._location == GameManager.Location.MushroomVillage)
            {
                // Random.Range with ints excludes the upper bound, so any entry can be picked. The
                // array must not be empty.
                LocalNotification.SendNotification(69, timeToNotify, carrotNotifications[UnityEngine.Random.Range(0, carrotNotifications.Length)], notifColor, icon: "farm_notif");
                LocalNotification.SendNotification(70, twelveHourLater, carrotLate, notifColor, icon: "farm_notif");
                LocalNotification.SendNotification(71, eighteenHourLater, carrotVeryLate, notifColor, icon: "farm_notif");
            }
            else
            {
                LocalNotification.SendNotification(69, timeToNotify, mailNotifications[UnityEngine.Random.Range(0, mailNotifications.Length)], Color.blue, icon: "farm_notif");
                LocalNotification.SendNotification(70, twelveHourLater, mailLate, Color.blue, icon: "farm_notif");
                LocalNotification.SendNotification(71, eighteenHourLater, mailVeryLate, Color.blue, icon: "farm_notif");
            }
        }
    }

    public void DailyNotif()
    {
        LocalNotification.CancelNotification(777);

        if (GameManager.instance._save._notification)
        {
            DateTime startTime = GameManager.instance._save._GameStartTime.AddDays(1);
            // The time is 08:00 on the day after the saved game start, not the day after now. A
            // start at 23:30 on one day gives 08:00 the next day, 8.5 hours later.
            startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, 8, 0, 0);
            TimeSpan timeToNotify = startTime.Subtract(GameManager.instance.CurrentTime);
            LocalNotification.SendNotification(777, timeToNotify, "It's a new day!", Words[UnityEngine.Random.Range(0, Words.Length)], notifColor, icon: "farm_notif");
        }
    }

    public void CancelAll()
    {
        // Along with clearing, each ID this class uses is also cancelled one at a time.
        LocalNotification.ClearNotifications();
        LocalNotification.CancelNotification(777);
        LocalNotification.CancelNotification(69);
        LocalNotification.CancelNotification(70);
        LocalNotification.CancelNotification(71);
        LocalNotification.CancelNotification(666);
    }
    /// <summary>
    /// Restores the harvest reminders and the daily one.
    /// </summary>
    public void EnableAll()
    {
        // Both methods check the notification flag, so it must already be true. The five-minute
        // 666 reminder is not rescheduled here.
        FarmCountdown();
        DailyNotif();
    }
}
