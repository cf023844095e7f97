// Stand-in for the device's local notification service: it logs what is scheduled and cancelled instead of posting it.
using System;

namespace LocalNotifications
{
    public static class LocalNotificationScheduler
    {
        private static int _scheduled;

        public static void Schedule(string title, string subTitle, string ticker, string trackingType, DateTime date)
        {
            _scheduled++;
            UnityEngine.Debug.Log($"#LocalNotification# Scheduled {trackingType} at {date:yyyy-MM-dd HH:mm:ss}: {title} / {subTitle} / {ticker}");
        }

        public static void CancelAll()
        {
            if (_scheduled > 0)
            {
                UnityEngine.Debug.Log($"#LocalNotification# Cancelled {_scheduled} scheduled notifications.");
            }
            _scheduled = 0;
        }
    }
}
