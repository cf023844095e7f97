/*
 * Role filter for combat log searches; FindEntries defaults to None.
 */
namespace Zaltanix.Frameworks.CombatLog.Systems
{
    public enum ETypeFilter
    {
        None,
        Attack,
        Defense
    }
}
