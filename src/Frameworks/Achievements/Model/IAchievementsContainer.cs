namespace Zaltanix.Frameworks.Achievements.Model
{
    /// <summary>
    /// Maps the game's achievement names to the ids of one platform's achievements; an empty id
    /// means the platform has no such achievement.
    /// </summary>
    public interface IAchievementsContainer
    {
        string GetAchivementNativeId(string name);
    }
}
