namespace Zaltanix.Core.Game.Utils
{
    /// <summary>
    /// A collection whose elements go stale a while after they were last updated.
    /// </summary>
    public interface IExpirableCollection<T>
    {
        bool IsExpired(T element);
        float LastUpdateTime(T element);
        void SetAsUpdated(T element);
        int CalculateTimeToExpire(T element);
    }
}
