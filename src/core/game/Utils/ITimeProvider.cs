namespace Zaltanix.Core.Game.Utils
{
    /// <summary>
    /// The current time, in whole seconds.
    /// </summary>
    public interface ITimeProvider
    {
        int Time { get; }
    }
}
