/*
 * Analytics event that carries the description of a social share.
 */
namespace Zaltanix.Core.Analytics {
	public class SocialShareEvent : IEvent {
		public readonly string description;

		public SocialShareEvent(string newDescription) {
			description = newDescription;
		}
	}
}
