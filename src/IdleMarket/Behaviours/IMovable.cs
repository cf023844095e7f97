using UnityEngine;

namespace Zaltanix.IdleMarket.Behaviours
{
    /// <summary>
    /// Something that moves towards a single point or turns to look at it.
    /// </summary>
    public interface IMovable
    {
        float MovementSpeed { get; set; }

        void Move(Vector3 position);

        void Stop();

        void LookAt(Vector3 point);
    }
}
