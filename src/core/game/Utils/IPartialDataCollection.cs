namespace Zaltanix.Core.Game.Utils
{
    /// <summary>
    /// A collection whose elements may hold only part of their data.
    /// </summary>
    public interface IPartialDataCollection<T>
    {
        bool IsComplete(T element);
        bool IsPartial(T element);
        void SetAsPartial(T element);
        void SetAsComplete(T element);
    }
}
