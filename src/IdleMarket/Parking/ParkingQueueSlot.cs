/*
 * Marks one waiting position in the parking queue and remembers which car holds it; Use and Free
 * set the flag and the car reference together so the two stay consistent.
 */
using Zaltanix.IdleMarket.Cars;
using System;
using UnityEngine;

namespace Zaltanix.IdleMarket.Parking
{
    public class ParkingQueueSlot : MonoBehaviour
    {
        public bool IsUsed = false;
        public int Index;

        public Vector3 Position => transform.position;

        public CarMovementView Car { get; private set; }

        public void Use(CarMovementView car)
        {
            IsUsed = true;
            Car = car;
        }

        public void Free()
        {
            IsUsed = false;
            Car = null;
        }

        /// <summary>
        /// Scene-view aid: a 1x1 square around the slot, red when used and green when free, plus a
        /// line to the car holding it.
        /// </summary>
        protected void OnDrawGizmos()
        {
            Gizmos.color = IsUsed ? Color.red : Color.green;

            var halfWidth = 0.5f;
            var halfLenght = 0.5f;
            var topLeft = transform.position + new Vector3(halfWidth, 0, halfLenght);
            var topRight = transform.position + new Vector3(halfWidth, 0, -halfLenght);
            var bottomRight = transform.position + new Vector3(-halfWidth, 0, -halfLenght);
            var bottomLeft = transform.position + new Vector3(-halfWidth, 0, halfLenght);

            Gizmos.DrawLine(topLeft, topRight);
            Gizmos.DrawLine(topRight, bottomRight);
            Gizmos.DrawLine(bottomRight, bottomLeft);
            Gizmos.DrawLine(bottomLeft, topLeft);

            if (IsUsed)
            {
                Gizmos.DrawLine(transform.position, Car.transform.position);
            }
        }
    }
}
