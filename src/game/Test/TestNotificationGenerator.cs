/*
 * Test generator that returns two fixed notifications titled TITLE_0 and TITLE_1, whose last
 * argument is 5 * (i + 1): 5 for the first and 10 for the second.
 */
using zaltanix.localpushnotification;

namespace zaltanix.game.Test
{
    public class TestNotificationGenerator : LocalPushNotificationGenerator
    {
        public override PendingNotification[] GenerateNotifications()
        {
            PendingNotification[] pendingNotifications = new PendingNotification[2];
            for (int i = 0; i < pendingNotifications.Length; i++)
            {
                PendingNotification notification = new PendingNotification($"TITLE_{i}", $"SUBTITLE_{i}", $"DESCRIPTION_{i}", $"TEST_{i}", 5 * (i + 1));
                pendingNotifications[i] = notification;
            }
            return pendingNotifications;
        }
    }
}
