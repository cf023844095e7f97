// Stand-in for the device's local notification service: it keeps and logs what is scheduled instead of posting it.
using System;
using System.Collections.Generic;

namespace LocalNotifications
{
    public static class LocalNotificationScheduler
    {
        public class Notification
        {
            public string Title;
            public string SubTitle;
            public string Ticker;
            public string TrackingType;
            public DateTime Date;
        }

        private static readonly List<Notification> _scheduled = new List<Notification>();

        public static IReadOnlyList<Notification> Scheduled => _scheduled;

        public static void Schedule(string title, string subTitle, string ticker, string trackingType, DateTime date)
        {
            _scheduled.Add(new Notification { Title = title, SubTitle = subTitle, Ticker = ticker, TrackingType = trackingType, Date = date });
            UnityEngine.Debug.Log($"#LocalNotification# Scheduled {trackingType} at {date:yyyy-MM-dd HH:mm:ss}: {title} / {subTitle} / {ticker}");
        }

        public static void CancelAll()
        {
            if (_scheduled.Count > 0)
            {
                UnityEngine.Debug.Log($"#LocalNotification# Cancelled {_scheduled.Count} scheduled notifications.");
            }
            _scheduled.Clear();
        }
    }
}
