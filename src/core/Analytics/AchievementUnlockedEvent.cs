/*
 * Analytics event that carries the description of an unlocked achievement.
 */
namespace Zaltanix.Core.Analytics {
	public class AchievementUnlockedEvent : IEvent {
		public readonly string description;

		public AchievementUnlockedEvent(string newDescription) {
			description = newDescription;
		}
	}
}
