/*
 * Result filter for combat log searches; FindEntries defaults to None.
 */
namespace Zaltanix.Frameworks.CombatLog.Systems
{
    public enum EVictoryFilter
    {
        None,
        Victory,
        Defeat
    }
}
