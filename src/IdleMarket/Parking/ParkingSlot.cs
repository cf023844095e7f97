using UnityEngine;

namespace Zaltanix.IdleMarket.Parking
{
    /// <summary>
    /// One surface parking place of a lane. A car drives to InPoint and parks in at ParkedPoint. The
    /// owning ParkingLane sets GlobalIndex and keeps IsReserved and IsUsed.
    /// </summary>
    public class ParkingSlot : MonoBehaviour
    {
        [SerializeField] private Transform _inPoint;
        [SerializeField] private Transform _parkedPoint;

        public int GlobalIndex { get; set; }

        public Transform InPoint => _inPoint;
        public Transform ParkedPoint => _parkedPoint;

        /// <summary>
        /// A car is on its way to, or parked in, this slot.
        /// </summary>
        public bool IsReserved { get; set; }

        /// <summary>
        /// A car stands parked in this slot.
        /// </summary>
        public bool IsUsed { get; set; }

        public override string ToString()
        {
            return "ParkingSlot " + GlobalIndex;
        }
    }
}
