using LocalNotifications;
using UnityEngine;

namespace zaltanix.localpushnotification
{
    /// <summary>
    /// Builds the local notifications of one part of the game. When the game goes to the
    /// background they are scheduled on the device; when it comes back the scheduled ones are
    /// cancelled, since the next pause builds them again from the state of that moment.
    /// </summary>
    public abstract class LocalPushNotificationGenerator : MonoBehaviour
    {
        public abstract PendingNotification[] GenerateNotifications();

        private void OnApplicationPause(bool isPaused)
        {
            if (!isPaused)
            {
                LocalNotificationScheduler.CancelAll();
                return;
            }

            PendingNotification[] notifications = GenerateNotifications();
            if (notifications == null)
            {
                return;
            }

            foreach (PendingNotification notification in notifications)
            {
                LocalNotificationScheduler.Schedule(notification.title, notification.subTitle, notification.tickerText, notification.trackingType, notification.date);
            }
        }
    }
}
