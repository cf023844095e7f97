/*
 * Tracks the occupancy of an underground parking area as two parallel flag arrays indexed by slot:
 * one marks slots claimed for an arriving car, the other marks slots where a car actually stands.
 * Initialize or Resize must run before any query, because both arrays start null. Availability for
 * booking counts reservations, while the visually available count counts parked cars, so a
 * reserved but still empty slot lowers the first and not the second. Every method that takes a
 * slot index ignores an out-of-range index instead of throwing.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.Parking
{
    public class ParkingUndergroundLane : MonoBehaviour
    {
        #region Unity Inspector

        [Header("Parameters")]
        [SerializeField]
        public int Capacity;

        [Header("References")]
        [SerializeField]
        public Transform[] EntryPath;

        [SerializeField]
        public Transform[] ExitPath;

        [SerializeField]
        public Transform[] Walkway;

        #endregion

        /// <summary>
        /// Set by UseSlot when a car arrives; UseSlot does not also set the matching reservation
        /// flag.
        /// </summary>
        private bool[] _isCarParked;
        private bool[] _isReserved;

        public int ReservedSlotsCount
        {
            get
            {
                int result = 0;
                for (int i = 0; i < _isReserved.Length; i++)
                {
                    if (_isReserved[i])
                    {
                        result++;
                    }
                }

                return result;
            }
        }

        public int UsedSlotsCount
        {
            get
            {
                int result = 0;
                for (int i = 0; i < _isCarParked.Length; i++)
                {
                    if (_isCarParked[i])
                    {
                        result++;
                    }
                }

                return result;
            }
        }

        public int TotalSlotsCount => Capacity;
        /// <summary>
        /// Counts unreserved slots: Capacity 6 with 2 reserved and 1 parked gives 4 here and 5 for
        /// VisuallyAvailableSlotsCount.
        /// </summary>
        public int AvailableSlotsCount => TotalSlotsCount - ReservedSlotsCount;

        public int VisuallyAvailableSlotsCount => TotalSlotsCount - UsedSlotsCount;

        public bool HasSlotAvailable => AvailableSlotsCount > 0;

        public void Initialize()
        {
            Resize(Capacity);
        }

        /// <summary>
        /// Sets Capacity and copies the existing flags into new arrays, so growing from 6 to 12
        /// keeps slots 0 to 5 and adds free slots 6 to 11, while shrinking drops the flags past the
        /// new size.
        /// </summary>
        public void Resize(int capacity)
        {
            Debug.Log($"#Parking# Resizing underground parking to {capacity}");
            Capacity = capacity;
            _isCarParked = Resize(_isCarParked, capacity);
            _isReserved = Resize(_isReserved, capacity);
        }

        static private bool[] Resize(bool[] source, int size)
        {
            bool[] result = new bool[size];
            if (source != null)
            {
                for (int i = 0; i < source.Length && i < size; i++)
                {
                    result[i] = source[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the lowest unreserved index and ignores the parked flag; returns -1 when every
        /// slot is reserved or the capacity is zero.
        /// </summary>
        public int SelectAvailableSlotIndex()
        {
            for (int i = 0; i < _isReserved.Length; i ++)
            {
                if (_isReserved[i] == false)
                {
                    return i;
                }
            }

            return -1;
        }

        public bool IsSlotReserved(int slotIndex)
        {
            if (slotIndex < 0) return false;
            if (slotIndex >= _isReserved.Length) return false;

            return _isReserved[slotIndex];
        }

        public bool IsCarParked(int slotIndex)
        {
            if (slotIndex < 0) return false;
            if (slotIndex >= _isCarParked.Length) return false;

            return _isCarParked[slotIndex];
        }

        /// <summary>
        /// A slot is free only when it is in range of both arrays and is neither reserved nor
        /// parked.
        /// </summary>
        public bool IsFree(int slotIndex)
        {
            if (slotIndex < 0) return false;
            if (slotIndex >= _isReserved.Length) return false;
            if (slotIndex >= _isCarParked.Length) return false;
            if (_isReserved[slotIndex]) return false;
            if (_isCarParked[slotIndex]) return false;
            return true;
        }

        public void ReserveSlot(int slotIndex)
        {
            if (slotIndex < 0) return;
            if (slotIndex >= _isReserved.Length) return;
            _isReserved[slotIndex] = true;
        }

        public void UseSlot(int slotIndex)
        {
            if (slotIndex < 0) return;
            if (slotIndex >= _isCarParked.Length) return;
            _isCarParked[slotIndex] = true;
        }

        /// <summary>
        /// Clears both flags together, so a freed slot counts as available for booking and as
        /// visually available at once.
        /// </summary>
        public void FreeSlot(int slotIndex)
        {
            if (slotIndex < 0) return;
            if (slotIndex >= _isReserved.Length) return;
            if (slotIndex >= _isCarParked.Length) return;
            _isReserved[slotIndex] = false;
            _isCarParked[slotIndex] = false;
        }
    }
}
