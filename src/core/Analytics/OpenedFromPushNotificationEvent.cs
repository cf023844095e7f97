/*
 * Analytics event with no data, marking an app opened from a push notification.
 */
namespace Zaltanix.Core.Analytics {
	public class OpenedFromPushNotificationEvent : IEvent {
	}
}
