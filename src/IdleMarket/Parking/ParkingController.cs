/*
 * Drives car arrivals for the parking generator and turns the parking view's scene transforms into
 * waypoint arrays for cars and pedestrians. Init stores the model, initialises the view, schedules
 * the first car and subscribes to a per-second bus event. Tick then accumulates time in the model
 * and asks the market system for a car whenever the production interval passes. Cars waiting in
 * queue slots are told to enter the parking once per second. Surface and underground slots go
 * through reserve, use and free calls, which the car code triggers as it drives and which are
 * forwarded to the view.
 */
using zaltanix.coreserver.controllers;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.Messaging;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Parking
{
    /**
     * Controla el flujo de produccion de coches y proporciona posiciones de salida reales.
     * 
     */
    public class ParkingController : GeneratorControllerBase
    {
        [Inject] MarketSystem _marketSystem;
        [Inject] private IMessageBus _messageBus;
        [Inject] private PremiumResearchRuntimeModel _researchModel;

        /// <summary>
        /// Casts the base class view to ParkingView; every slot count, path and slot operation
        /// below reads through it, so _view must hold a ParkingView before any member is used.
        /// </summary>
        [SerializeField] ParkingView _parkingView => (ParkingView)_view;
        /// <summary>
        /// First waypoint of the entry path and last waypoint of the exit path; both index the view
        /// arrays directly, so an empty array throws.
        /// </summary>
        public Vector3 ParkingEntryInitialPoint => _parkingView.EntryPath[0].position;
        public Vector3 ParkingExitFinalPoint
            => _parkingView.ExitPath[_parkingView.ExitPath.Length - 1].position;

        public string IconName => "icon_parking";

        public Vector3 VipParkingPoint => _parkingView.VipParkingPoint.position;
        public Vector3 VipClientPoint => _parkingView.VipClientPoint.position;
        public Vector3 CarSpawnPoint => _parkingView.CarSpawnPoint.position;
        public Vector3 CarDespawnPoint => _parkingView.CarDespawnPoint.position;
        public int SurfaceAvailableSlotsCount => _parkingView.AvailableSurfaceSlotsCount;
        public int SurfaceTotalSlotsCount => _parkingView.TotalSurfaceSlotsCount;
        public int UndergroundAvailableSlotsCount => _parkingView.UndergroundAvailableSlots;
        public int UndergroundTotalSlotsCount => _parkingView.TotalUndergroundSlotsCount;
        public int AvailableSlotsCount => _parkingView.AvailableSlotsCount;
        public int TotalSlotsCount => _parkingView.TotalSlotsCount;
        /// <summary>
        /// Each of these three flags is true when the matching available count is above zero.
        /// </summary>
        public bool HasAvailableSlot => AvailableSlotsCount > 0;
        public bool HasSurfaceParkingSlot => SurfaceAvailableSlotsCount > 0;
        public bool HasAvailableUndergroundParkingSlot => UndergroundAvailableSlotsCount > 0;
        public Vector3 UndergroundAccessPoint => _parkingView.UndergroundAccessPoint;

        public ParkingUsageDisplayer UsageDisplayer => _parkingView.UsageDisplayer;

        /// <summary>
        /// Fraction of all slots not available, computed as one minus available over total; with 10
        /// slots and 4 available it returns 1 - 0.4 = 0.6.
        /// </summary>
        public float OccupancyRate
        {
            get
            {
                var availableSlotsRate = _parkingView.AvailableSlotsCount * (1f / _parkingView.TotalSlotsCount);
                var occupancyRate = 1f - availableSlotsRate;
                return occupancyRate;
            }
        }

        /// <summary>
        /// Tracks the bus subscription so SubscribeToEvents and UnSubscribeToEvents can be called
        /// repeatedly without registering the handler twice or removing one that is not registered.
        /// </summary>
        bool _isSubscribedToEvents = false;
        /// <summary>
        /// The model is stored first because CreateNewParking reads and resets its elapsed time;
        /// subscription comes last, so the per-second queue handling starts only after the view is
        /// initialised.
        /// </summary>
        public override void Init(GeneratorModel model)
        {
            _model = model;
            _parkingView.Init(model);
            CreateNewParking();
            SubscribeToEvents();
        }

        public void SubscribeToEvents()
        {
            // Removing the existing handler before subscribing means repeated calls leave a single
            // OnSecondElapsed registration.
            if (_isSubscribedToEvents) { UnSubscribeToEvents(); }

            _messageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
            _isSubscribedToEvents = true;
        }

        public void UnSubscribeToEvents()
        {
            if (!_isSubscribedToEvents) { return; }

            _messageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
            _isSubscribedToEvents = false;
        }

        public void CreateNewParking()
        {
            _model._elapsedTime = 0;
            // The first interval is a random fraction of a full one, so the first car arrives
            // anywhere between now and one normal interval; Tick uses the full value for every
            // later car.
            _timeToProduce = UnityEngine.Random.Range(0f, (float)GetNextTimeToProduce());
        }

        /// <summary>
        /// Two-point walk from the market exit to the point where the VIP client stands.
        /// </summary>
        internal Vector3[] CreatePathFromMarketToVIPCar()
        {
            return new Vector3[] { _marketSystem.GetExitTransform().position, VipClientPoint };
        }

        public ParkingSlot GetSlot(int globalIndex)
        {
            return _parkingView.GetSlot(globalIndex);
        }

        public ParkingLane GetRandomAvailableParkingLane()
        {
            return _parkingView.GetRandomAvailableLane();
        }

        public ParkingSlot GetRandomAvailableParkingSlot()
        {
            return _parkingView.GetRandomAvailableSlot();
        }

        /// <summary>
        /// Returns an index rather than a slot object, because underground slots are reserved, used
        /// and freed by index further down.
        /// </summary>
        public int GetRandomAvailableUndergroundParkingSlot()
        {
            return _parkingView.UndergroundLane.SelectAvailableSlotIndex();
        }

        /// <summary>
        /// Builds the drive from the spawn point, through every entry waypoint, to the lane
        /// entrance and then the slot; returns null if the slot is null or the view finds no lane
        /// containing it, so callers must check the result.
        /// </summary>
        public Vector3[] CreatePathToEnterParkingSlot(ParkingSlot slot)
        {
            if (slot == null) { return null; }

            var lane = FindParentParkingLane(slot);

            if (lane == null) { return null; }

            var path = new List<Vector3>();
            path.Add(_parkingView.CarSpawnPoint.position);
            foreach (var point in _parkingView.EntryPath)
            {
                path.Add(point.position);
            }
            path.Add(lane.InPoint.position);
            path.Add(slot.InPoint.position);

            return path.ToArray();
        }

        /// <summary>
        /// Same route as CreatePathToEnterParkingSlot, but it starts at the queue slot the car is
        /// waiting in instead of the spawn point.
        /// </summary>
        public Vector3[] CreatePathToEnterParkingSlotFromQueue(ParkingSlot slot, int queueIndex)
        {
            if (slot == null) { return null; }
            var lane = FindParentParkingLane(slot);

            if (lane == null) { return null; }

            var path = new List<Vector3>();
            var spawnPoint = _parkingView.GetQueueSlot(queueIndex);
            path.Add(spawnPoint.Position);
            foreach (var point in _parkingView.EntryPath)
            {
                path.Add(point.position);
            }
            path.Add(lane.InPoint.position);
            path.Add(slot.InPoint.position);

            return path.ToArray();
        }

        /// <summary>
        /// Reverse of the entry route: slot, lane exit, every exit waypoint, then despawn; null for
        /// a null slot or one with no parent lane.
        /// </summary>
        public Vector3[] CreatePathToExitParkingFromSlot(ParkingSlot slot)
        {
            if (slot == null) { return null; }
            var lane = FindParentParkingLane(slot);

            if (lane == null) { return null; }
            ;
            var path = new List<Vector3>();
            path.Add(slot.InPoint.position);
            path.Add(lane.OutPoint.position);
            foreach (var point in _parkingView.ExitPath)
            {
                path.Add(point.position);
            }
            path.Add(_parkingView.CarDespawnPoint.position);
            return path.ToArray();
        }

        /// <summary>
        /// The VIP spot belongs to no lane, so the route goes straight from the last entry waypoint
        /// to it.
        /// </summary>
        public Vector3[] CreatePathToVipParkingSlot()
        {
            var path = new List<Vector3>();
            path.Add(_parkingView.CarSpawnPoint.position);
            foreach (var point in _parkingView.EntryPath)
            {
                path.Add(point.position);
            }
            path.Add(VipParkingPoint);
            return path.ToArray();
        }

        /// <summary>
        /// Leaving the VIP spot reuses the last lane's in and out points to join the exit path, so
        /// Lanes must not be empty.
        /// </summary>
        public Vector3[] CreatePathToLeaveVipParkingSlot()
        {
            var path = new List<Vector3>();
            path.Add(VipParkingPoint);
            path.Add(_parkingView.Lanes[_parkingView.Lanes.Length - 1].InPoint.position);
            path.Add(_parkingView.Lanes[_parkingView.Lanes.Length - 1].OutPoint.position);
            foreach (var point in _parkingView.ExitPath)
            {
                path.Add(point.position);
            }
            path.Add(_parkingView.CarDespawnPoint.position);
            return path.ToArray();
        }

        /// <summary>
        /// A pass-by that never enters the parking: spawn to despawn, both shifted 2.5 units along
        /// world forward.
        /// </summary>
        public Vector3[] CreatePathToDriveBy()
        {
            return new List<Vector3>
            {
                CarSpawnPoint + Vector3.forward * 2.5f,
                CarDespawnPoint + Vector3.forward * 2.5f
            }.ToArray();
        }

        /// <summary>
        /// Straight hop between two queue slots; both indices must map to existing slots, since a
        /// null slot throws on Position.
        /// </summary>
        public Vector3[] CreatePathToMoveInQueue(int currentQueueIndex, int nextQueueIndex)
        {
            var path = new List<Vector3>();
            var from = _parkingView.GetQueueSlot(currentQueueIndex);
            var to = _parkingView.GetQueueSlot(nextQueueIndex);
            path.Add(from.Position);
            path.Add(to.Position);

            return path.ToArray();
        }

        public ParkingLane FindParentParkingLane(ParkingSlot slot)
        {
            return _parkingView.FindParentLane(slot);
        }

        public override void Tick(float deltaTime)
        {
            // No time accumulates while the market disables car spawning, so a paused period is
            // never made up later.
            if (!_marketSystem.IsCarSpawnEnabled)
            {
                return;
            }

            _model._elapsedTime += deltaTime;

            // Subtracting the interval instead of zeroing keeps the overshoot: with a 5 s interval
            // and 5.3 s elapsed, 0.3 s carries into the next interval. At most one car is created
            // per tick, even if several intervals have passed.
            if (_model._elapsedTime > _timeToProduce)
            {
                int passengerCount = 1;
                // A car carries two people with the research model's probability, and one
                // otherwise.
                if(UnityEngine.Random.Range(0.0f, 1.0f) <= _researchModel.probailityTwoPeopleInside)
                {
                    passengerCount = 2;
                }
                _marketSystem.CreateNormalCarWithPeople(passengerCount);
                _model._elapsedTime -= _timeToProduce;
                // From here on the threshold is the full interval, not the random first one set by
                // CreateNewParking.
                _timeToProduce = GetNextTimeToProduce();
            }
        }

        /// <summary>
        /// Asks every queued car still in the waiting phase to enter the parking, in queue order;
        /// slots that are missing, empty or whose car is in another phase are skipped.
        /// </summary>
        public void TryAdvanceQueue()
        {
            for (int i = 0; i < _parkingView.QueueSlotsCount; i++)
            {
                var slot = _parkingView.GetQueueSlot(i);

                if (slot == null) { continue; }
                if (!slot.IsUsed) { continue; }
                if (slot.Car.TravelPhase != CarMovementView.Phase.WaitingOnParkingQueue) { continue; }

                slot.Car.Owner.EnterParking();
            }
        }

        /// <summary>
        /// Returns true only when a parking slot is free and queue slot 0 holds a car in the
        /// waiting phase; that car is sent in first, then the rest of the queue is prompted as
        /// well.
        /// </summary>
        public bool TryFirstInQueueEnterParking()
        {
            if (!HasAvailableSlot)
            {
                return false;
            }

            var slot = _parkingView.GetQueueSlot(0);

            if (slot == null)
            {
                return false;
            }
            if (!slot.IsUsed)
            {
                return false;
            }
            if (slot.Car.TravelPhase != CarMovementView.Phase.WaitingOnParkingQueue)
            {
                return false;
            }

            slot.Car.Owner.EnterParking();
            TryAdvanceQueue();
            return true;
        }
       

        /// <summary>
        /// Per-second bus handler, so the queue is polled on a timer rather than when a slot frees
        /// up.
        /// </summary>
        private void OnSecondElapsed(IMessageBusEvent eventData)
        {
            TryAdvanceQueue();
        }

        /// <summary>
        /// Elapsed-time threshold for the next car; the 100 default applies only until Init
        /// replaces it.
        /// </summary>
        private double _timeToProduce=100;
        /// <summary>
        /// The interval is 60 divided by the model's current production, so a production of 12
        /// gives 5 between cars; it is recomputed after each car, so production changes apply from
        /// the next one.
        /// </summary>
        private double GetNextTimeToProduce()
        {
            return 60 / _model.GetCurrentProduction();
        }

        public Vector3[] CreatePathFromSlotToMarket(int slotGlobalIndex)
        {
            var slot = GetSlot(slotGlobalIndex);
            return CreatePathFromSlotToMarket(slot);
        }

        private Vector3[] CreatePathFromSlotToMarket(ParkingSlot slot)
        {
            return _parkingView.CreatePathFromSlotToMarket(slot);
        }

        /// <summary>
        /// Where a person walking out of a slot appears: the first point of that slot's walk to the
        /// market.
        /// </summary>
        public Vector3 GetSlotStartManPosition(int slotNumber)
        {
            var slot = GetSlot(slotNumber);
            var path = CreatePathFromSlotToMarket(slot);
            return path[0];
        }

        public Vector3[] CreatePathFromMarketToSlot(int slotGlobalIndex)
        {
            var slot = GetSlot(slotGlobalIndex);
            return CreatePathFromMarketToSlot(slot);
        }

        private Vector3[] CreatePathFromMarketToSlot(ParkingSlot slot)
        {
            return _parkingView.CreatePathFromMarketToSlot(slot);
        }

        /// <summary>
        /// Converts a randomly chosen on-foot exit route into positions; each call may pick a
        /// different route.
        /// </summary>
        public Vector3[] CreatePathFromMarketToOutOfMap()
        {
            var path = _parkingView.SelectRandomOnFootExitPath();
            var points = new List<Vector3>();
            foreach (var t in path)
            {
                points.Add(t.position);
            }
            return points.ToArray();
        }

        /// <summary>
        /// The bus drives straight from the spawn point to its stop, and CreatePathForBusExit takes
        /// it from the stop to despawn, skipping the entry and exit paths.
        /// </summary>
        public Vector3[] CreatePathForBusEntry()
        {
            return new List<Vector3>
            {
                _parkingView.CarSpawnPoint.position,
                _parkingView.BusPoint.position
            }.ToArray();
        }

        public Vector3[] CreatePathForBusExit()
        {
            return new List<Vector3>
            {
                _parkingView.BusPoint.position,
                _parkingView.CarDespawnPoint.position
            }.ToArray();
        }

        /// <summary>
        /// Random on-foot route from the bus, chosen again on each call.
        /// </summary>
        public Vector3[] CreatePathFromBusToMarket()
        {
            var path = new List<Vector3>();
            foreach (var t in _parkingView.SelectRandomOnFootEntryPath())
            {
                path.Add(t.position);
            }
            return path.ToArray();
        }

        /// <summary>
        /// The visual level is the model's employee count.
        /// </summary>
        public int GetParkingVisualLevel()
        {
            return _model.TotalEmployees;
        }

        public double GetProduction()
        {
            return _model.GetCurrentProduction();
        }

        public double GetCostNextEmployee()
        {
            return _model.GetCostNextEmployee();
        }

        /// <summary>
        /// Resets the base generator state first, then the view.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _view.Reset();
        }


        #region Surface Parking

        private bool ReserveSurfaceSlot(ParkingSlot slot)
        {
            return _parkingView.ReserveSlot(slot);
        }

        private bool UseSurfaceSlot(ParkingSlot slot)
        {
            return _parkingView.UseSlot(slot);
        }

        private bool FreeSurfaceSlot(ParkingSlot slot)
        {
            return _parkingView.FreeSlot(slot);
        }

        /// <summary>
        /// Reserves the car's slot only if it is not already reserved, so a slot reserved when it
        /// was picked is not reserved twice; the view's result is ignored.
        /// </summary>
        public void OnCarStarstGoingToSurfaceSlot(CarModel car)
        {
            if (!car.UsedSlot.IsReserved)
            {
                ReserveSurfaceSlot(car.UsedSlot);
            }
        }

        /// <summary>
        /// Marks the slot as occupied once the car has stopped in it.
        /// </summary>
        public void OnCarParkInSurfaceSlotFinished(CarModel car)
        {
            UseSurfaceSlot(car.UsedSlot);
        }

        /// <summary>
        /// Frees the slot as soon as the car starts pulling out, so it is available again before
        /// the car has left.
        /// </summary>
        public void OnCarStartsParkingOutOfSurfaceSlot(CarModel car)
        {
            FreeSurfaceSlot(car.UsedSlot);
        }
        #endregion

        #region Underground Parking

        private bool ReserveUndergroundSlot(int slotIndex)
        {
            return _parkingView.ReserveUndergroundSlot(slotIndex);
        }

        private bool UseUndergroundSlot(int slotIndex)
        {
            return _parkingView.UseUndergroundSlot(slotIndex);
        }

        private bool FreeUndergroundSlot(int slotIndex)
        {
            return _parkingView.FreeUndergroundSlot(slotIndex);
        }

        /// <summary>
        /// Underground slots follow the same reserve, use and free sequence as surface ones, keyed
        /// by the index from GetRandomAvailableUndergroundParkingSlot.
        /// </summary>
        public void OnCarStartsGoingToUndergroundSlot(int slotIndex)
        {
            ReserveUndergroundSlot(slotIndex);
        }

        public void OnCarEntersUndergroundParking(int slotIndex)
        {
            UseUndergroundSlot(slotIndex);
        }

        public void OnCarLeavesUndergroundParking(int slotIndex)
        {
            FreeUndergroundSlot(slotIndex);
        }

        /// <summary>
        /// Underground lane exit waypoints first, then the shared exit path and the despawn point.
        /// </summary>
        public Vector3[] CreatePathToExitUndergroundParking()
        {
            var path = new List<Vector3>();
            foreach (var point in _parkingView.UndergroundLane.ExitPath)
            {
                path.Add(point.position);
            }
            foreach (var point in _parkingView.ExitPath)
            {
                path.Add(point.position);
            }
            path.Add(_parkingView.CarDespawnPoint.position);
            return path.ToArray();
        }

        /// <summary>
        /// The walkway in stored order leads from the underground parking to the market;
        /// CreatePathToMoveFromMarketToUndergroundParking walks it in reverse.
        /// </summary>
        public Vector3[] CreatePathToMoveFromUndergroundToMarket()
        {
            var path = new List<Vector3>();
            for (int i = 0; i < _parkingView.UndergroundLane.Walkway.Length; i++)
            {
                path.Add(_parkingView.UndergroundLane.Walkway[i].position);
            }

            return path.ToArray();
        }

        public Vector3 GetUndergroundStartManPosition()
        {
            // First walkway point, matching the start of CreatePathToMoveFromUndergroundToMarket.
            return _parkingView.UndergroundLane.Walkway[0].position;            
        }

        public Vector3[] CreatePathToMoveFromMarketToUndergroundParking()
        {
            var path = new List<Vector3>();
            for (int i = _parkingView.UndergroundLane.Walkway.Length - 1; i >= 0; i--)
            {
                path.Add(_parkingView.UndergroundLane.Walkway[i].position);
            }

            return path.ToArray();
        }

        /// <summary>
        /// Spawn point, shared entry path, then the underground lane's own entry waypoints.
        /// </summary>
        public Vector3[] CreatePathToEnterUndergroundParking()
        {
            var path = new List<Vector3>();
            path.Add(_parkingView.CarSpawnPoint.position);
            foreach (var point in _parkingView.EntryPath)
            {
                path.Add(point.position);
            }
            foreach (var point in _parkingView.UndergroundLane.EntryPath)
            {
                path.Add(point.position);
            }

            return path.ToArray();
        }

        /// <summary>
        /// Same as CreatePathToEnterUndergroundParking but starting at the given queue slot.
        /// </summary>
        public Vector3[] CreatePathToEnterUndergroundParkingFromQueue(int queueSlotIndex)
        {

            var path = new List<Vector3>();

            var spawnPointQueue = GetQueueSlot(queueSlotIndex);
            path.Add(spawnPointQueue.Position);
         
            foreach (var point in _parkingView.EntryPath)
            {
                path.Add(point.position);
            }
            foreach (var point in _parkingView.UndergroundLane.EntryPath)
            {
                path.Add(point.position);
            }

            return path.ToArray();
        }
        #endregion
        #region Queue Slots


        /// <summary>
        /// True when any queue slot is taken, i.e. fewer are available than exist.
        /// </summary>
        public bool HasCarsInQueue => _parkingView.AvailableQueueSlotsCount < _parkingView.QueueSlotsCount;
        /// <summary>
        /// The view returns -1 when no queue slot is free.
        /// </summary>
        public bool HasAvailableQueueSlot => _parkingView.GetFirstAvailableQueueSlotIndex() > -1;

        public int GetAvailableQueueSlotIndex()
        {
            return _parkingView.GetFirstAvailableQueueSlotIndex();
        }

        /// <summary>
        /// Walks from the slot just ahead toward index 0 while slots are free and returns the
        /// frontmost one reached, stopping at the first taken slot. With index 3, slots 2 and 1
        /// free and 0 taken it returns 1; if slot 2 is taken it returns 3, meaning the car stays
        /// put.
        /// </summary>
        public int GetNextAvailableQueueSlotIndex(int queueSlotIndex)
        {
            int nextAvailableIndex = queueSlotIndex;

            for (int i = queueSlotIndex - 1; i >= 0; i--)
            {
                if (!IsQueueSlotAvailable(i)) { break; }
                nextAvailableIndex = i;
            }

            return nextAvailableIndex;
        }

        public ParkingQueueSlot GetQueueSlot(int index)
        {
            return _parkingView.GetQueueSlot(index);
        }

        public bool UseQueueSlot(int index, CarMovementView car)
        {
            return _parkingView.UseQueueSlot(index, car);
        }

        public bool IsQueueSlotAvailable(int index)
        {
            return _parkingView.IsQueueSlotAvailable(index);
        }

        /// <summary>
        /// OnQueueSlotFreed runs only when the view reports that the slot was actually freed.
        /// </summary>
        public bool FreeQueueSlot(int index)
        {
            var result = _parkingView.FreeQueueSlot(index);

            if (result)
            {
                OnQueueSlotFreed(index);
            }

            return result;
        }

        /// <summary>
        /// Direct two-point drive from the spawn point to the given queue slot.
        /// </summary>
        public Vector3[] CreatePathToQueueSlot(int index)
        {
            var path = new List<Vector3>()
            {
                _parkingView.CarSpawnPoint.position
            };

            var slot = _parkingView.GetQueueSlot(index);
            path.Add(slot.Position);

            return path.ToArray();
        }

        private void OnQueueSlotFreed(int queueIndex)
        {
        }

        #endregion

    }
}
