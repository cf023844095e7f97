using System;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Parking;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Cars
{
    /// <summary>
    /// The pooled car object of a CarController. It decides where the car goes in the parking (a
    /// surface slot, else an underground slot, else the queue, else it drives by) and drives it there
    /// through its CarMovementView. IsParkingFinished turns true once the car has parked, or has
    /// driven by; hasArrivedToZone once it has left the parking.
    /// </summary>
    public class CarView : MonoBehaviour
    {
        [Header("References")]
        [SerializeField] protected CarMovementView _car;

        [Inject] protected MarketSystem _marketSystem;

        public Action<CarView> OnClicked;
        public Action OnParkInSlotFinished;
        public Action OnParkOutOfSlotFinised;

        protected CarModel _model;
        protected bool goingToParking;

        public string Id => _model == null ? string.Empty : _model.id.ToString();

        public GameObject VisualObject => _car.gameObject;

        public bool IsCarParked => _car.IsParked;

        public bool hasArrivedToZone { get; set; }

        protected ParkingController ParkingController => _marketSystem.parkingController;

        public void Initialize(CarModel model)
        {
            _model = model;
            goingToParking = false;
            hasArrivedToZone = false;

            _car.Initialize(this, model);
            _car.OnClicked = () => OnClicked?.Invoke(this);
        }

        public void SpawnCar()
        {
            gameObject.SetActive(true);
            _car.gameObject.SetActive(true);
        }

        public bool IsParkingFinished()
        {
            return !goingToParking;
        }

        /// <summary>
        /// Sends the car to a free place. Returns false when it can only drive by. A car already
        /// waiting in the queue leaves it for a slot that got free, or moves up in the queue.
        /// </summary>
        public virtual bool EnterParking()
        {
            goingToParking = true;
            hasArrivedToZone = false;

            bool isInQueue = _car.IsWaitingToEnterParking;
            int queueIndex = _model.QueueSlotIndex;

            ParkingSlot slot = ParkingController.GetRandomAvailableParkingSlot();
            if (slot != null)
            {
                _model.parkingSlotIndex = slot.GlobalIndex;
                if (isInQueue)
                    _car.GoToParkingSlotFromQueue(slot, queueIndex, OnParkingSlotReached);
                else
                    _car.GoToParkingSlot(slot, OnParkingSlotReached);
                return true;
            }

            if (ParkingController.HasAvailableUndergroundParkingSlot)
            {
                int undergroundIndex = ParkingController.GetRandomAvailableUndergroundParkingSlot();
                _model.parkingSlotIndex = CarModel.PARKING_SLOT_UNDERGROUND;
                _model.undergroundParkingSlotIndex = undergroundIndex;
                ParkingController.OnCarStartsGoingToUndergroundSlot(undergroundIndex);
                if (isInQueue)
                    _car.GoToUndergroundParkingFromQueue(queueIndex, OnParkingSlotReached);
                else
                    _car.GoToUndergroundParking(OnParkingSlotReached);
                return true;
            }

            if (isInQueue)
            {
                if (_car.TravelPhase == CarMovementView.Phase.WaitingOnParkingQueue)
                    _car.TryAdvanceInQueue();
                return true;
            }

            int queueSlotIndex = ParkingController.GetAvailableQueueSlotIndex();
            if (queueSlotIndex >= 0)
            {
                _car.GoToParkingQueueSlot(queueSlotIndex);
                return true;
            }

            _model.parkingSlotIndex = CarModel.NO_PARKING_SLOT_INDEX;
            _car.DriveBy(OnDriveByFinished);
            return false;
        }

        public virtual void ExitParking()
        {
            hasArrivedToZone = false;
            if (_model.IsParkingSlotUnderground)
                _car.LeaveParkingFromUndergroundParking(OnLeaveParkingFinished);
            else
                _car.LeaveParking(OnLeaveParkingFinished);
            // the car pulls out of its place now, which frees it for the next car (not once it has left)
            OnParkOutOfSlotFinised?.Invoke();
        }

        /// <summary>
        /// Ends at once whatever the car is doing: it parks in the place it was heading for, takes
        /// its queue place, or is out of the parking. The parking's layout may just have been
        /// rebuilt (a new level), so a surface car takes the slot of its global index in the new one
        /// and a waiting car its queue place there.
        /// </summary>
        public virtual void ForcePark()
        {
            switch (_car.TravelPhase)
            {
                case CarMovementView.Phase.TravelingToParking:
                case CarMovementView.Phase.ParkingIn:
                    _car.FinishCurrentTravelInstantly();
                    _car.ParkInstantly(ParkingController.GetSlot(_model.parkingSlotIndex));
                    break;

                case CarMovementView.Phase.Parked:
                    _car.PlaceParkedInSlot(ParkingController.GetSlot(_model.parkingSlotIndex));
                    break;

                case CarMovementView.Phase.TravelingToUndergroundParking:
                    _car.ParkUndergroundInstantly();
                    break;

                case CarMovementView.Phase.TravelingToParkingQueue:
                case CarMovementView.Phase.WaitingOnParkingQueue:
                    _car.PlaceWaitingInQueue(_model.QueueSlotIndex);
                    break;

                case CarMovementView.Phase.DrivingBy:
                    _car.FinishCurrentTravelInstantly();
                    _car.PlaceOutsideParking();
                    OnDriveByFinished();
                    break;

                case CarMovementView.Phase.ParkingOut:
                case CarMovementView.Phase.TravelingOutOfParking:
                    _car.FinishCurrentTravelInstantly();
                    _car.PlaceOutsideParking();
                    OnLeaveParkingFinished();
                    break;
            }
        }

        public void Dispose()
        {
            _car.Dispose();
            goingToParking = false;
            hasArrivedToZone = false;
            OnClicked = null;
            OnParkInSlotFinished = null;
            OnParkOutOfSlotFinised = null;
        }

        public void SetVisuals(CarMovementView.VisualSetup visualSetup)
        {
            _car.SetVisuals(visualSetup);
        }

        public void RandomizeVisuals()
        {
            _car.RandomizeVisuals();
        }

        private void OnParkingSlotReached()
        {
            goingToParking = false;
            OnParkInSlotFinished?.Invoke();
        }

        private void OnDriveByFinished()
        {
            goingToParking = false;
            hasArrivedToZone = true;
        }

        protected void OnLeaveParkingFinished()
        {
            hasArrivedToZone = true;
        }
    }
}
