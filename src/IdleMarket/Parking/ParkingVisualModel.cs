/*
 * Holds a parking prefab's hand-placed anchor points and paths, grouped into inspector tabs, and,
 * once Initialize has run, the lanes, queue slots and optional underground parking found among its
 * children. The counting properties sum over those collections: surface figures add up per-lane
 * counts, underground figures fall back to zero when the prefab has none, and the totals combine
 * both. Initialize must run before any counting property, because the collections are null until
 * then.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zaltanix.IdleMarket.Parking
{
    public class ParkingVisualModel : MonoBehaviour
    {
        [TabGroup("Entry")]
        public Transform CarSpawnPoint;

        [TabGroup("Entry")]
        public Transform[] EntryPath;

        [TabGroup("Exit")]
        public Transform CarDespawnPoint;

        [TabGroup("Exit")]
        public Transform[] ExitPath;

        [TabGroup("Bus")]
        public Transform BusPoint;

        [TabGroup("Bus")]
        public Transform OnFootEntryPathContainer;

        [TabGroup("Bus")]
        public Transform[] OnFootExitPathContainers;

        [TabGroup("VIP")]
        public Transform VipPoint;
        [TabGroup("VIP")] 
        public Transform VipClientPoint;
        [TabGroup("Others")]
        public ParkingUsageDisplayer UsageDisplayer;

        /// <summary>
        /// Filled by Initialize from child components; null before it runs.
        /// </summary>
        public ParkingLane[] Lanes { get; private set; }

        public ParkingQueueSlot[] QueueSlots { get; private set; }
        public ParkingUndergroundLane UndergroundParking { get; private set; }

        public int TotalSurfaceSlots
        {
            get
            {
                int result = 0;
                for (int i = 0; i < Lanes.Length; i++)
                {
                    result += Lanes[i].SlotsCount;
                }
                return result;
            }
        }
        /// <summary>
        /// Per-lane sums; each lane decides what it counts as available or as visually available.
        /// </summary>
        public int AvailableSurfaceSlots
        {
            get 
            { 
                int result = 0;
                for(int i = 0; i < Lanes.Length; i ++)
                {
                    result += Lanes[i].AvailableSlotsCount;
                }
                return result;
            }
        }
        public int VisuallyAvailableSurfaceSlots
        {
            get
            {
                int result = 0;
                for (int i = 0; i < Lanes.Length; i++)
                {
                    result += Lanes[i].VisuallyAvailableSlotsCount;
                }
                return result;
            }
        }

        /// <summary>
        /// Each underground property returns 0 when this prefab has no underground parking, so
        /// callers need no null check.
        /// </summary>
        public int TotalUndergroundSlotsCount
        {
            get
            {
                if (UndergroundParking == null)
                    return 0;
                return UndergroundParking.TotalSlotsCount;
            }
        }

        public int AvailableUndergroundSlotsCount
        {
            get
            {
                if (UndergroundParking == null)
                    return 0;
                return UndergroundParking.AvailableSlotsCount;
            }
        }
        public int VisuallyAvailableUndergroundSlotsCount
        {
            get
            {
                if (UndergroundParking == null)
                    return 0;
                return UndergroundParking.VisuallyAvailableSlotsCount;
            }
        }

        public int UsedUndergroundSlotsCount
        {
            get
            {
                if (UndergroundParking == null)
                    return 0;
                return UndergroundParking.UsedSlotsCount;
            }
        }

        public int QueueSlotsCount => QueueSlots.Length;

        /// <summary>
        /// Counts every unused queue slot, wherever it sits in the queue.
        /// </summary>
        public int AvailableQueueSlotsCount
        {
            get
            {
                int total = 0;
                foreach (ParkingQueueSlot slot in QueueSlots)
                {
                    if (!slot.IsUsed)
                    {
                        total++;
                    }
                }

                return total;
            }
        }

        /// <summary>
        /// Built from the available counts, so its underground part follows reservations rather
        /// than parked cars.
        /// </summary>
        public int TotalAvailableSlots => AvailableSurfaceSlots + AvailableUndergroundSlotsCount;
        public int TotalSlots => TotalSurfaceSlots + TotalUndergroundSlotsCount;

        public void Initialize()
        {
            Debug.Log("#Parking# Initializing parking visuals.");
            // GetComponentsInChildren searches this object and its descendants, skipping inactive
            // ones by default, in hierarchy order; that order decides how ParkingView numbers the
            // lanes and how queue slots are indexed.
            Lanes = GetComponentsInChildren<ParkingLane>();
            QueueSlots = GetComponentsInChildren<ParkingQueueSlot>();
            UndergroundParking = GetComponentInChildren<ParkingUndergroundLane>();
            if (UndergroundParking != null)
            {
                Debug.Log("#Parking# Underground parking found.");
                // Sizes the underground flags to the capacity set in the inspector; ParkingView
                // later resizes them from the employee count.
                UndergroundParking.Initialize();
            }
            else
            {
                Debug.Log("#Parking# Underground parking not found for this parking level");
            }

            // Gives each queue slot its array position as Index, so a slot's Index matches the
            // index that ParkingView's queue methods use.
            for (int i = 0; i < QueueSlots.Length; i ++)
            {
                QueueSlots[i].Index = i;
            }
        }
    }
}
