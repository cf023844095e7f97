/*
 * Analytics event for a reached level, with the score defaulting to 0.
 */
namespace Zaltanix.Core.Analytics {
	public class LevelAchievedEvent : IEvent {
		public readonly int level;
		public readonly int score;

		public LevelAchievedEvent(int newLevel, int newScore = 0) {
			level = newLevel;
			score = newScore;
		}
	}
}
