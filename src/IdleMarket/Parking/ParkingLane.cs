using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.IdleMarket.Parking
{
    /// <summary>
    /// A row of surface parking slots (its child ParkingSlots). Cars enter the lane at InPoint and
    /// leave it at OutPoint; people walk between their slot and the market along the walkway.
    /// A slot is reserved when a car heads for it, used once the car has parked, and freed when the
    /// car parks out.
    /// </summary>
    public class ParkingLane : MonoBehaviour
    {
        [SerializeField] private Transform _inPoint;
        [SerializeField] private Transform _outPoint;

        [Tooltip("Points from the lane to the market entrance, walked by the people of its cars.")]
        [SerializeField] private Transform[] _walkwayToMarket = new Transform[0];

        private ParkingSlot[] _slots = new ParkingSlot[0];

        public Transform InPoint => _inPoint;
        public Transform OutPoint => _outPoint;

        public int SlotsCount => _slots.Length;

        public int AvailableSlotsCount
        {
            get
            {
                int result = 0;
                foreach (ParkingSlot slot in _slots)
                {
                    if (!slot.IsReserved) result++;
                }
                return result;
            }
        }

        public int VisuallyAvailableSlotsCount
        {
            get
            {
                int result = 0;
                foreach (ParkingSlot slot in _slots)
                {
                    if (!slot.IsUsed) result++;
                }
                return result;
            }
        }

        public bool HasSlotAvailable => AvailableSlotsCount > 0;

        /// <summary>
        /// Numbers the lane's slots from firstGlobalIndex on, in hierarchy order, all free.
        /// </summary>
        public void Initialize(int firstGlobalIndex)
        {
            _slots = GetComponentsInChildren<ParkingSlot>(true);
            for (int i = 0; i < _slots.Length; i++)
            {
                _slots[i].GlobalIndex = firstGlobalIndex + i;
                _slots[i].IsReserved = false;
                _slots[i].IsUsed = false;
            }
        }

        public ParkingSlot GetSlot(int index)
        {
            if (index < 0 || index >= _slots.Length) return null;
            return _slots[index];
        }

        public bool HasSlot(ParkingSlot slot)
        {
            return IndexOf(slot) >= 0;
        }

        public int IndexOf(ParkingSlot slot)
        {
            return System.Array.IndexOf(_slots, slot);
        }

        public void ReserveSlot(ParkingSlot slot)
        {
            if (!HasSlot(slot)) return;
            slot.IsReserved = true;
        }

        public void UseSlot(ParkingSlot slot)
        {
            if (!HasSlot(slot)) return;
            slot.IsReserved = true;
            slot.IsUsed = true;
        }

        public void FreeSlot(ParkingSlot slot)
        {
            if (!HasSlot(slot)) return;
            slot.IsReserved = false;
            slot.IsUsed = false;
        }

        /// <summary>
        /// A random slot that no car has reserved, or null when the lane is full.
        /// </summary>
        public ParkingSlot GetRandomAvailableSlot()
        {
            var available = new List<ParkingSlot>();
            foreach (ParkingSlot slot in _slots)
            {
                if (!slot.IsReserved) available.Add(slot);
            }

            if (available.Count == 0) return null;
            return available[Random.Range(0, available.Count)];
        }

        /// <summary>
        /// From the side of the parked car in slot index, along the walkway, to the market entrance.
        /// </summary>
        public Vector3[] CreatePathFromSlotToMarket(int index)
        {
            var path = new List<Vector3>();
            ParkingSlot slot = GetSlot(index);
            if (slot != null)
            {
                path.Add(slot.ParkedPoint.position);
            }
            foreach (Transform point in _walkwayToMarket)
            {
                path.Add(point.position);
            }
            return path.ToArray();
        }

        /// <summary>
        /// The way back: the walkway in reverse, ending beside the car in slot index.
        /// </summary>
        public Vector3[] CreatePathFromMarketToSlot(int index)
        {
            Vector3[] path = CreatePathFromSlotToMarket(index);
            System.Array.Reverse(path);
            return path;
        }
    }
}
