namespace Zaltanix.Core.Game.Funnel
{
    /// <summary>
    /// The funnel the server put the user in, by name.
    /// </summary>
    public interface IFunnelSystem
    {
        bool HasFunnel { get; }
        string FunnelId { get; }
    }
}
