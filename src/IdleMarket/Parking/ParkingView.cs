/*
 * Drives the parking generator's visual: it loads a parking prefab chosen by market evolution and
 * employee count, keeps surface and underground occupancy in flat arrays, and answers slot, path
 * and queue queries for cars and pedestrians. The arrays outlive prefab swaps;
 * OnAfterVisualRefresh numbers the new prefab's lanes, allocates the arrays once, replays them
 * onto the lanes and then asks the car and VIP systems to park their cars. Surface changes go
 * through ReserveSlot, UseSlot and FreeSlot, and underground changes through the index-based
 * variants, each writing both the lane and the arrays. Reset discards the arrays so the next
 * refresh starts empty.
 */
using System.Collections.Generic;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.IdleMarket.VIP;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Parking
{
    public class ParkingView : GeneratorViewBase
    {
        /// <summary>
        /// Length of the four occupancy arrays; surface global indexes must stay below it or the
        /// array writes in ReserveSlot, UseSlot and FreeSlot throw, and underground indexes at or
        /// past it are rejected with an error.
        /// </summary>
        private readonly int MAX_PARKING_SLOTS = 256;

        private ParkingVisualModel _parkingVisualModel;
        /// <summary>
        /// Surface occupancy by global slot index; it survives prefab swaps and is replayed onto
        /// each new prefab's lanes.
        /// </summary>
        private bool[] _usedPositions;
        private bool[] _reservedPositions;
        /// <summary>
        /// Underground occupancy by underground slot index, kept apart from the surface arrays.
        /// </summary>
        private bool[] _undergroundReserved;
        private bool[] _undergroundUsed;

        [Inject] 
        PeopleSystem _peopleSystem = null;

        [Inject] 
        MarketSystem _marketSystem = null;

        [Inject]
        CarSystem _carSystem = null;

        [Inject]
        MarketGameStaticModel _marketGameStaticModel = null;

        [Inject] protected VIPSystem VIPSystem { get; private set; }

        public Transform VipParkingPoint => _parkingVisualModel.VipPoint;
        public Transform VipClientPoint => _parkingVisualModel.VipClientPoint;
        public Transform CarSpawnPoint => _parkingVisualModel.CarSpawnPoint;
        public Transform[] EntryPath => _parkingVisualModel.EntryPath;
        public Transform BusPoint => _parkingVisualModel.BusPoint;
        public Transform CarDespawnPoint => _parkingVisualModel.CarDespawnPoint;
        public Transform[] ExitPath => _parkingVisualModel.ExitPath;

        public ParkingLane[] Lanes => _parkingVisualModel.Lanes;
        public ParkingUndergroundLane UndergroundLane => _parkingVisualModel.UndergroundParking;
        public ParkingQueueSlot[] QueueSlots => _parkingVisualModel.QueueSlots;
        public ParkingUsageDisplayer UsageDisplayer => _parkingVisualModel.UsageDisplayer;


        public override void Init(GeneratorModel model)
        {
            base.Init(model);

            if (UndergroundLane != null)
            {
                // Underground capacity is six slots for each employee beyond eight: 10 employees
                // give (10 - 8) * 6 = 12 slots, and 8 or fewer give 0. Initialize first makes sure
                // the lane's arrays exist before the resize.
                int underGroundCount = Mathf.Max(0, model.TotalEmployees - 8);
                UndergroundLane.Initialize();
                UndergroundLane.Resize(underGroundCount * 6);
            }

            UsageDisplayer.Show(_parkingVisualModel);
            RefreshUsage();
        }

        public void RefreshUsage()
        {
            // Recomputed on every refresh so the underground capacity follows the current employee
            // count; Resize keeps the flags of indexes that still fit.
            if (_model != null && UndergroundLane != null)
            {
                int underGroundCount = Mathf.Max(0, _model.TotalEmployees - 8);
                UndergroundLane.Resize(underGroundCount * 6);
            }

            int maxAvailable = _parkingVisualModel.TotalAvailableSlots;

            UsageDisplayer.Refresh();
        }

        /// <summary>
        /// Linear scan over all lanes; logs an error and returns null when no slot on the current
        /// prefab carries that global index.
        /// </summary>
        public ParkingSlot GetSlot(int globalIndex)
        {
            foreach (ParkingLane lane in Lanes)
            {
                for (int i = 0; i < lane.SlotsCount; i++)
                {
                    ParkingSlot slot = lane.GetSlot(i);
                    if (slot.GlobalIndex == globalIndex)
                    {
                        return slot;
                    }
                }
            }

            Debug.LogError("Unable to find slot with global index " + globalIndex);
            return null;
        }

        /// <summary>
        /// Records the reservation both in the lane and in the view's array so it survives a prefab
        /// swap; returns false when the slot belongs to no current lane. Unlike UseSlot and
        /// FreeSlot, it does not refresh the label.
        /// </summary>
        public bool ReserveSlot(ParkingSlot slot)
        {
            ParkingLane lane = FindParentLane(slot);
            if (lane == null) return false;
            lane.ReserveSlot(slot);
            _reservedPositions[slot.GlobalIndex] = true;
            return true;
        }

        public bool UseSlot(ParkingSlot slot)
        {
            ParkingLane lane = FindParentLane(slot);
            if (lane == null) return false;
            lane.UseSlot(slot);
            _usedPositions[slot.GlobalIndex] = true;
            UsageDisplayer.Refresh();
            return true;
        }

        public bool FreeSlot(ParkingSlot slot)
        {
            ParkingLane lane = FindParentLane(slot);
            if (lane == null) return false;
            lane.FreeSlot(slot);
            _usedPositions[slot.GlobalIndex] = false;
            _reservedPositions[slot.GlobalIndex] = false;
            UsageDisplayer.Refresh();
            return true;
        }

        /// <summary>
        /// Replays stored occupancy onto lanes: a used slot is reserved and then used, a reserved
        /// one is only reserved, and every other slot is freed so the lane keeps no stale state.
        /// The arrays must cover every slot's global index.
        /// </summary>
        public void SyncParkingSlotsUsage(bool[] reservedPositions, bool[] usedPositions, ParkingLane[] destination)
        {
            foreach (ParkingLane lane in destination)
            {
                for (int i = 0; i < lane.SlotsCount; i++)
                {
                    ParkingSlot slot = lane.GetSlot(i);
                    bool used = usedPositions[slot.GlobalIndex];
                    bool reserved = reservedPositions[slot.GlobalIndex];

                    if (used)
                    {
                        lane.ReserveSlot(slot);
                        lane.UseSlot(slot);
                        continue;
                    }

                    if (reserved)
                    {
                        lane.ReserveSlot(slot);
                        continue;
                    }

                    lane.FreeSlot(slot);
                }
            }
        }

        /// <summary>
        /// Re-initializes the lane at its current capacity and then sets flags from the arrays
        /// without clearing any; the lane's bounds checks drop indexes at or past its capacity,
        /// while the arrays keep them.
        /// </summary>
        public void SyncParkingSlotsUsage(bool[] reserved, bool[] used, ParkingUndergroundLane destination)
        {
            destination.Initialize();
            for (int i = 0; i < reserved.Length; i++)
            {
                if (reserved[i])
                {
                    destination.ReserveSlot(i);
                }
            }

            for (int i = 0; i < used.Length; i++)
            {
                if (used[i])
                {
                    destination.UseSlot(i);
                }
            }
        }

        protected override string GetVisualPrefabPath()
        {
            // Looks up a prefab for the current evolution prefix and employee count, and repeats
            // the lookup without a prefix when the first one returns null or empty.
            int evolution = _marketSystem.GetModel().evolution;
            int employees = _model.TotalEmployees;
            string prefabPath = ResourcesUtils.FindParkingPrefabPath(FindPrefabPrefix(evolution), employees);
            if (string.IsNullOrEmpty(prefabPath))
            {
                prefabPath = ResourcesUtils.FindParkingPrefabPath(string.Empty, employees);
            }
            return prefabPath;
        }

        private string FindPrefabPrefix(int evolution)
        {
            return _marketSystem.View.EvolutionVisualSetup.PrefabPrefix;
        }

        /// <summary>
        /// Returns the first lane that reports holding the slot, or null for a slot from another
        /// prefab; ReserveSlot, UseSlot and FreeSlot treat null as failure.
        /// </summary>
        public ParkingLane FindParentLane(ParkingSlot slot)
        {
            foreach (ParkingLane lane in Lanes)
            {
                if (lane.HasSlot(slot))
                {
                    return lane;
                }
            }
            return null;
        }

        protected override void OnAfterVisualRefresh(Transform prefab)
        {
            _parkingVisualModel = prefab.GetComponent<ParkingVisualModel>();
            if (_parkingVisualModel == null)
            {
                Debug.LogError($"parking {GetVisualPrefabPath()} has no ParkingVisualModel object!");
            }

            // Collects the new prefab's lanes, queue slots and underground parking; every step
            // below reads them.
            _parkingVisualModel.Initialize();

            // Passes each lane the running total of the earlier lanes' slot counts: lanes with 4,
            // 6 and 5 slots receive 0, 4 and 10.
            int index = 0;
            foreach (ParkingLane lane in Lanes)
            {
                lane.Initialize(index);
                index += lane.SlotsCount;
            }

            // Allocated only when null, so occupancy from the previous prefab is kept and
            // replayed; Reset nulls these arrays to start over.
            if (_usedPositions == null)
            {
                _usedPositions = new bool[MAX_PARKING_SLOTS];
            }

            if (_reservedPositions == null)
            {
                _reservedPositions = new bool[MAX_PARKING_SLOTS];
            }

            if (_undergroundReserved == null)
            {
                _undergroundReserved = new bool[MAX_PARKING_SLOTS];
            }

            if (_undergroundUsed == null)
            {
                _undergroundUsed = new bool[MAX_PARKING_SLOTS];
            }

            UsageDisplayer.Show(_parkingVisualModel);

            // Replay runs after lane numbering and array allocation, and before RefreshUsage
            // resizes the underground lane, so the replayed flags below the new size are kept.
            SyncParkingSlotsUsage(_reservedPositions, _usedPositions, Lanes);
            if (UndergroundLane != null)
            {
                SyncParkingSlotsUsage(_undergroundReserved, _undergroundUsed, UndergroundLane);
            }

            RefreshUsage();

            // Rebuilt here because the old list held lane indexes of the previous prefab; it is
            // refilled from the lanes that currently have a free slot.
            _availableIndexes = new List<int>();
            ResetRandomLaneGenerator();
            _carSystem.ParkAllCars();
            VIPSystem.ForceParkVIPCars();
        }

        /// <summary>
        /// Returns null instead of throwing for an out-of-range index.
        /// </summary>
        public ParkingLane GetLane(int index)
        {
            if (index < 0) return null;
            if (index >= Lanes.Length) return null;
            return Lanes[index];
        }

        /// <summary>
        /// Lane indexes not yet handed out since the last reset; null until OnAfterVisualRefresh
        /// creates it.
        /// </summary>
        List<int> _availableIndexes;
        /// <summary>
        /// Draws lanes without replacement: with lanes 0, 2 and 3 listed, three calls return each
        /// lane once in random order, and the fourth call rebuilds the list. Availability is as of
        /// the last rebuild, so a returned lane may have filled since then; null means no lane had
        /// a free slot at the rebuild.
        /// </summary>
        public ParkingLane GetRandomAvailableLane()
        {
            if (_availableIndexes.Count < 1)
            {
                ResetRandomLaneGenerator();
            }

            if (_availableIndexes.Count < 1)
            {
                return null;
            }

            // Random.Range with ints excludes the upper bound, so every listed position can be
            // picked.
            int index = Random.Range(0, _availableIndexes.Count);
            ParkingLane result = GetLane(_availableIndexes[index]);
            _availableIndexes.RemoveAt(index);
            return result;
        }

        public void ResetRandomLaneGenerator()
        {
            _availableIndexes.Clear();
            for (int i = 0; i < Lanes.Length; i++)
            {
                if (Lanes[i].HasSlotAvailable)
                {
                    _availableIndexes.Add(i);
                }
            }
        }

        /// <summary>
        /// Null when no lane is available; otherwise the lane chooses the slot.
        /// </summary>
        public ParkingSlot GetRandomAvailableSlot()
        {
            ParkingLane randomLane = GetRandomAvailableLane();
            if (randomLane == null)
            {
                return null;
            }
            return randomLane.GetRandomAvailableSlot();
        }

        /// <summary>
        /// Both path methods turn the slot into its position within its lane and let that lane
        /// build the path.
        /// </summary>
        public Vector3[] CreatePathFromSlotToMarket(ParkingSlot slot)
        {
            if (slot == null)
            {
                Debug.LogError("NULL slot used whn trying to create path to slot.");
            }
            ParkingLane lane = FindParentLane(slot);
            int index = lane.IndexOf(slot);
            return lane.CreatePathFromSlotToMarket(index);
        }

        public Vector3[] CreatePathFromMarketToSlot(ParkingSlot slot)
        {
            ParkingLane lane = FindParentLane(slot);
            int index = lane.IndexOf(slot);
            return lane.CreatePathFromMarketToSlot(index);
        }

        public int TotalSlotsCount => TotalSurfaceSlotsCount + TotalUndergroundSlotsCount;
        /// <summary>
        /// The underground part of VisuallyAvailableSlotsCount counts slots with no parked car,
        /// while that of AvailableSlotsCount counts unreserved slots.
        /// </summary>
        public int VisuallyAvailableSlotsCount => _parkingVisualModel.VisuallyAvailableSurfaceSlots + UndergroundVisuallyAvailableSlots;

        public int AvailableSlotsCount => _parkingVisualModel.AvailableSurfaceSlots + UndergroundAvailableSlots;

        public int TotalSurfaceSlotsCount => _parkingVisualModel.TotalSurfaceSlots;

        public int AvailableSurfaceSlotsCount => _parkingVisualModel.AvailableSurfaceSlots;

        /// <summary>
        /// Drops all occupancy so the next OnAfterVisualRefresh allocates empty arrays instead of
        /// replaying the old state.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _usedPositions = null;
            _reservedPositions = null;
            _undergroundReserved = null;
            _undergroundUsed = null;
        }

        public Transform[] SelectRandomOnFootExitPath()
        {
            // Chooses one exit container uniformly; the entry side has a single container and
            // offers no choice.
            int selectedIndex = Random.Range(0, _parkingVisualModel.OnFootExitPathContainers.Length);
            return _parkingVisualModel.OnFootExitPathContainers[selectedIndex].GetAllChildPoints();
        }

        public Transform[] SelectRandomOnFootEntryPath()
        {
            return _parkingVisualModel.OnFootEntryPathContainer.GetAllChildPoints();
        }



        public int TotalUndergroundSlotsCount => _parkingVisualModel.TotalUndergroundSlotsCount;
        /// <summary>
        /// Both report zero when the current prefab has no underground lane.
        /// </summary>
        public int UndergroundAvailableSlots => UndergroundLane == null ? 0 : UndergroundLane.AvailableSlotsCount;
        public int UndergroundVisuallyAvailableSlots => UndergroundLane == null ? 0 : UndergroundLane.VisuallyAvailableSlotsCount;

        /// <summary>
        /// Bounds are checked against the 256-entry array, not against the lane's capacity, so an
        /// index past the lane's capacity is stored here but ignored by the lane.
        /// </summary>
        public bool ReserveUndergroundSlot(int slotIndex)
        {
            if (slotIndex < 0 || slotIndex >= _undergroundReserved.Length)
            {
                Debug.LogError($"#Parking# Trying to reserve underground slot {slotIndex} but that's out of bounds.");
                return false;
            }

            _undergroundReserved[slotIndex] = true;
            UndergroundLane.ReserveSlot(slotIndex);
            return true;
        }

        public bool UseUndergroundSlot(int slotIndex)
        {
            if (slotIndex < 0 || slotIndex >= _undergroundUsed.Length)
            {
                Debug.LogError($"#Parking# Trying to use underground slot {slotIndex} but that's out of bounds.");
                return false;
            }

            // When no underground lane exists, nothing is recorded and false is returned.
            if (UndergroundLane == null)
            {
                Debug.LogError($"#Parking# No parking is currently present when trying to use it. This may occur while playing the evolution animation.");
                return false;
            }

            _undergroundUsed[slotIndex] = true;
            UndergroundLane.UseSlot(slotIndex);
            UsageDisplayer.Refresh();
            return true;
        }

        public bool FreeUndergroundSlot(int slotIndex)
        {
            if (slotIndex < 0 || slotIndex >= _undergroundReserved.Length || slotIndex >= _undergroundUsed.Length)
            {
                Debug.LogError($"#Parking# Trying to free underground slot {slotIndex} but that's out of bounds.");
                return false;
            }

            // The view's flags are cleared even without a lane, so a car that leaves during a
            // prefab swap is not replayed onto the next prefab.
            _undergroundReserved[slotIndex] = false;
            _undergroundUsed[slotIndex] = false;
            if (UndergroundLane != null)
            {
                UndergroundLane.FreeSlot(slotIndex);
            }
            UsageDisplayer.Refresh();
            return true;
        }


        /// <summary>
        /// True only when an underground lane exists and has an unreserved slot.
        /// </summary>
        public bool HasUndergroundSlot
        {
            get
            {
                if (UndergroundLane == null)
                    return false;
                return UndergroundLane.HasSlotAvailable;
            }
        }

        /// <summary>
        /// Vector3.zero stands for no access point, meaning no lane or a lane with an empty
        /// walkway; otherwise the first walkway point is returned.
        /// </summary>
        public Vector3 UndergroundAccessPoint
        {
            get
            {
                if (UndergroundLane == null)
                    return Vector3.zero;
                if (UndergroundLane.Walkway.Length < 1)
                    return Vector3.zero;
                return UndergroundLane.Walkway[0].position;
            }
        }

        public int QueueSlotsCount => QueueSlots.Length;
        public int AvailableQueueSlotsCount => _parkingVisualModel.AvailableQueueSlotsCount;

        /// <summary>
        /// The queue methods return false or null for indexes outside the queue instead of
        /// throwing.
        /// </summary>
        public bool UseQueueSlot(int queueSlotIndex, CarMovementView car)
        {
            if (queueSlotIndex < 0) return false;
            if (queueSlotIndex >= QueueSlotsCount) return false;
            QueueSlots[queueSlotIndex].Use(car);
            return true;
        }

        public bool IsQueueSlotAvailable(int queueSlotIndex)
        {
            if (queueSlotIndex < 0) return false;
            if (queueSlotIndex >= QueueSlotsCount) return false;
            return QueueSlots[queueSlotIndex].IsUsed == false;
        }

        public bool FreeQueueSlot(int queueSlotIndex)
        {
            if (queueSlotIndex < 0) return false;
            if (queueSlotIndex >= QueueSlotsCount) return false;
            QueueSlots[queueSlotIndex].Free();
            return true;
        }

        public ParkingQueueSlot GetQueueSlot(int index)
        {
            if (index < 0) return null;
            if (index >= QueueSlotsCount) return null;
            return QueueSlots[index];
        }
        /// <summary>
        /// Returns the first free slot at or after the last used one, so a car never joins a gap
        /// ahead of queued cars. With slots [free, used, free, used, free] the last used is 3 and 4
        /// is returned; with [used, free, used] the result is -1 although slot 1 is free. With no
        /// slot used, the search starts at 0.
        /// </summary>
        public int GetFirstAvailableQueueSlotIndex()
        {
            int lastUsedIndex = 0;
            for (int i = 0; i < QueueSlotsCount; i ++)
            {
                if (QueueSlots[i].IsUsed)
                {
                    lastUsedIndex = i;
                }
            }
            for (int i = lastUsedIndex; i < QueueSlotsCount; i ++)
            {
                if (QueueSlots[i].IsUsed == false)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
