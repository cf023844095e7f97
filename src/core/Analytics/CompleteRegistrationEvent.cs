/*
 * Analytics event with no data, marking a completed registration.
 */
namespace Zaltanix.Core.Analytics {
	public class CompleteRegistrationEvent : IEvent {
	}
}
