/*
 * Analytics event that carries the description of a social invite.
 */
namespace Zaltanix.Core.Analytics {
	public class SocialInviteEvent : IEvent {
		public readonly string description;

		public SocialInviteEvent(string newDescription) {
			description = newDescription;
		}
	}
}
