/*
 * Analytics event with no data, marking a login.
 */
namespace Zaltanix.Core.Analytics {
	public class LoginEvent : IEvent {
	}
}
