namespace Zaltanix.Frameworks.CombatLog.Model
{
    /// <summary>
    /// A combat of the user's log: its context, whether the user won and whether they defended.
    /// </summary>
    public interface ICombatLogEntry
    {
        string Id { get; set; }
        void AssociateWith(CombatLogEntryDynamicModel data);
        string Context { get; }
        bool IsVictory { get; }
        bool IsDefense { get; }
    }
}
