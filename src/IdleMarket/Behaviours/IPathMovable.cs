using UnityEngine;

namespace Zaltanix.IdleMarket.Behaviours
{
    /// <summary>
    /// Something that follows a path of points, one after the other.
    /// </summary>
    public interface IPathMovable
    {
        Vector3[] CurrentPath { get; }

        bool HasFinishedPath { get; }

        void Move(Vector3[] path);
    }
}
