/*
 * Achievement checks and unlocks for callers, keyed by the game's achievement names.
 */
namespace Zaltanix.Frameworks.Achievements.Systems
{
    public interface IAchievementSystem
    {
        bool IsUnlocked(string id);

        void Unlock(string id);
    }
}
