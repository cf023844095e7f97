/*
 * Moves one car along parking-lot paths and plays its park-in and park-out animations, keeping the
 * car's travel phase, slot and queue index in a shared CarModel. Each Go, Leave and DriveBy method
 * sets the phase, asks the market's parking controller for a path, stores a one-shot continuation
 * in _onCompletePathFunction and starts the unit walk controller; when the walk ends,
 * OnPathCompleted runs that continuation. Surface and VIP parking add a second stage: the
 * continuation starts an animator transition, and the animator binder later calls a finish handler
 * such as OnParkInFinished. Initialize must run before anything else, since every method reads
 * _model.
 */
using System;
using System.Collections.Generic;
using Zaltanix.IdleMarket.Behaviours;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Parking;
using UnityEngine;
using Zenject;
using Zaltanix.UnitWalk;

namespace Zaltanix.IdleMarket.Cars
{
    public class CarMovementView : MonoBehaviour, IDisposable, IUnitWalkEvents
    {
        /// <summary>
        /// Phases of a car's trip; the getters above group them, for example both queue phases
        /// count as waiting to enter parking.
        /// </summary>
        public enum Phase
        {
            None,
            TravelingToParking,
            ParkingIn,
            Parked,
            ParkingOut,
            TravelingOutOfParking,
            DrivingBy,
            TravelingToParkingQueue,
            WaitingOnParkingQueue,
            TravelingToUndergroundParking,
            ParkedUnderground,
            TravelingToVipSlot,
            ParkedInVipSlot
        }

        /// <summary>
        /// The park-in and VIP states are played at normalized time 1 to jump straight to the end
        /// of the clip when a car is placed without animating.
        /// </summary>
        private readonly string PARK_IN_RIGHT_ANIMATION_STATE = "A_Car@ParkInRight";
        private readonly string PARK_IN_LEFT_ANIMATION_STATE = "A_Car@ParkInLeft";
        private readonly string PARKED_IN_RIGHT_ANIMATION_STATE = "A_Car@ParkedRight";
        private readonly string PARKED_IN_LEFT_ANIMATION_STATE = "A_Car@ParkedLeft";
        private readonly string PARKED_IN_VIP_ANIATION_STATE = "A_Car@ParkedVIP";

        public readonly int NO_PARKING_SLOT_INDEX = -1;
        public readonly int NO_QUEUE_SLOT_INDEX = -1;

        [HeaderAttribute("References")]
        [SerializeField] private SplineMovable _movable;
        [SerializeField] private CarAnimatorBinder _animatorBinder;
        [SerializeField] private MeshFilter _bodyMeshFilter;
        [SerializeField] private MeshFilter _wheelsMeshFilter;
        [SerializeField] private UnitWalkController _unitWalkController;

        /// <summary>
        /// One-shot continuation for the current path: OnPathCompleted clears it before running it,
        /// and each new travel overwrites it, so only the latest request's follow-up runs.
        /// </summary>
        private Action _onCompletePathFunction;

        [HeaderAttribute("Resources")]
        [SerializeField] private VisualSetup[] _visuals;

        [Inject] protected MarketSystem _marketSystem;
        [Inject] protected UnitWalkSystem _unitWalkSystem;

        /// <summary>
        /// Built from the owner's id, so Initialize must have set the owner first; an owner with id
        /// 7 gives "Car_7".
        /// </summary>
        public string Id { get { return "Car_" + _model.Owner.Id; } }
        /// <summary>
        /// True only for surface and underground parking; ParkedInVipSlot is not counted here.
        /// </summary>
        public bool IsParked { get { return _model.TravelPhase == Phase.Parked || _model.TravelPhase == Phase.ParkedUnderground; } }
        public CarView Owner { get { return _model.Owner; } }
        public Phase TravelPhase { get { return _model.TravelPhase; } }
        public Vector3 VisualWorldPoint { get { return _animatorBinder.Animator.transform.position; } }
        protected Zaltanix.IdleMarket.Parking.ParkingController ParkingController { get { return _marketSystem.parkingController; } }
        public bool IsWaitingToEnterParking
        {
            get { return _model.TravelPhase == Phase.WaitingOnParkingQueue || _model.TravelPhase == Phase.TravelingToParkingQueue; }
        }
        public bool IsUnderGround
        {
            get { return _model.TravelPhase == Phase.ParkedUnderground; }
        }

        /// <summary>
        /// The click handler reads this field at the moment of the click, so callers can assign it
        /// after Initialize.
        /// </summary>
        public Action OnClicked;
        private Action OnGoToParkingFinished;
        private Action OnDriveByFinished;
        private Action OnLeaveParkingFinished;
        private Action OnGoToUndergroundParkingFinished;
        private CarModel _model;

        private Action OnGoToVipSlotFinishedAction;
        private Action OnLeaveParkingFromVipSlotAction;

        /// <summary>
        /// Resets slot and queue state on the model and passes this view to the walk controller as
        /// its event receiver, which routes OnPathCompleted and OnSegmentCompleted back here.
        /// </summary>
        public void Initialize(CarView Owner, CarModel model)
        {
            _model = model;
            _model.Owner = Owner;
            _model.UsedSlot = null;
            _model.QueueSlotIndex = NO_QUEUE_SLOT_INDEX;

            _unitWalkController.Initialize(_unitWalkSystem, _movable.transform, this, true);
            _animatorBinder.OnClicked = OnClickedEvent;
        }

        public void RandomizeVisuals()
        {
            // Range is exclusive at the top, so with three setups the index is 0, 1 or 2; the
            // array must not be empty.
            int selectedIndex = UnityEngine.Random.Range(0, _visuals.Length);
            _bodyMeshFilter.mesh = _visuals[selectedIndex].Body;
            _wheelsMeshFilter.mesh = _visuals[selectedIndex].Wheels;
        }

        public void SetVisuals(VisualSetup visualSetup)
        {
            _bodyMeshFilter.mesh = visualSetup.Body;
            _wheelsMeshFilter.mesh = visualSetup.Wheels;
        }

        /// <summary>
        /// Places the car with no visible travel by teleporting to the last node of the walk
        /// controller's current path, so the path toward this slot must already be loaded, as
        /// PlaceParkedInSlot does.
        /// </summary>
        public void ParkInstantly(ParkingSlot slot)
        {
            _model.UsedSlot = slot;
            _model.QueueSlotIndex = NO_QUEUE_SLOT_INDEX;
            // Same notification GoToParkingSlot sends, so the parking controller sees both routes
            // into a slot alike.
            ParkingController.OnCarStarstGoingToSurfaceSlot(_model);
            _movable.TeleportToLastPathNode();
            _unitWalkController.FinishInstantly(false);
            string animStateName = string.Empty;
            float animDirection = 0;
            // If the parked point has exactly the car's x, neither branch runs, leaving the state
            // name empty and the direction 0.
            if (IsPointToRight(slot.ParkedPoint.position))
            {
                _model.IsParkedFacingLeft = false;
                _model.IsParkedFacingRight = true;
                animStateName = PARK_IN_RIGHT_ANIMATION_STATE;
                animDirection = 1;
            }
            else if (IsPointToLeft(slot.ParkedPoint.position))
            {
                _model.IsParkedFacingLeft = true;
                _model.IsParkedFacingRight = false;
                animStateName = PARK_IN_LEFT_ANIMATION_STATE;
                animDirection = -1;
            }

            // Normalized time 1 starts the park-in state at its end, so the car appears already
            // parked.
            _animatorBinder.Animator.Play(animStateName, 0, 1);
            _animatorBinder.Animator.SetFloat("ParkDirection", animDirection);
            // Sets Parked and runs any stored OnGoToParkingFinished, unless the car already counts
            // as parked.
            OnParkInFinished();
        }

        /// <summary>
        /// Stops any walk, enters the underground phase and notifies the controller, running the
        /// callback stored by an earlier GoToUndergroundParking if one exists.
        /// </summary>
        public void ParkUndergroundInstantly()
        {
            _model.UsedSlot = null;
            _model.QueueSlotIndex = NO_QUEUE_SLOT_INDEX;
            FinishCurrentTravelInstantly();
            OnUndergroundSlotReached();
        }

        /// <summary>
        /// The phase stays TravelingToParking during the drive; ParkIn runs on arrival, and
        /// onFinished fires only once the park-in animation ends.
        /// </summary>
        public void GoToParkingSlot(ParkingSlot slot, Action onFinished = null)
        {
            _model.TravelPhase = Phase.TravelingToParking;
            _model.UsedSlot = slot;
            _model.QueueSlotIndex = NO_QUEUE_SLOT_INDEX;
            OnGoToParkingFinished = onFinished;

            Vector3[] pathToExitSlot = _marketSystem.parkingController.CreatePathToEnterParkingSlot(slot);
            ParkingController.OnCarStarstGoingToSurfaceSlot(_model);
            _onCompletePathFunction = ParkIn;
            _unitWalkController.MoveWithPath(new List<Vector3>(pathToExitSlot));
        }

        /// <summary>
        /// Frees the queue slot recorded on the model, not queueIndex; queueIndex only picks where
        /// the path starts.
        /// </summary>
        public void GoToParkingSlotFromQueue(ParkingSlot slot, int queueIndex, Action onFinished = null)
        {
            ParkingController.FreeQueueSlot(_model.QueueSlotIndex);
            _model.TravelPhase = Phase.TravelingToParking;
            _model.UsedSlot = slot;
            _model.QueueSlotIndex = NO_QUEUE_SLOT_INDEX;
            OnGoToParkingFinished = onFinished;

            Vector3[] pathToExitSlot = ParkingController.CreatePathToEnterParkingSlotFromQueue(slot, queueIndex);
            ParkingController.OnCarStarstGoingToSurfaceSlot(_model);
            _onCompletePathFunction = ParkIn;
            _unitWalkController.MoveWithPath(new List<Vector3>(pathToExitSlot));
        }

        /// <summary>
        /// The queue slot is claimed at departure rather than on arrival; onFinished runs on
        /// arrival, after the phase becomes WaitingOnParkingQueue.
        /// </summary>
        public void GoToParkingQueueSlot(int queueSlotIndex, Action onFinished = null)
        {
            _model.TravelPhase = Phase.TravelingToParkingQueue;
            _model.QueueSlotIndex = queueSlotIndex;

            Vector3[] pathToExitSlot = ParkingController.CreatePathToQueueSlot(queueSlotIndex);
            ParkingController.UseQueueSlot(queueSlotIndex, this);
            _onCompletePathFunction = () =>
            {
                _model.TravelPhase = Phase.WaitingOnParkingQueue;
                onFinished?.Invoke();
            };
            _unitWalkController.MoveWithPath(new List<Vector3>(pathToExitSlot));
        }

        /// <summary>
        /// Moves only to a smaller index: with current 3, an available 2 moves the car, while -1, 3
        /// or 4 fail. onFinished runs either way, immediately when no move happens, and the return
        /// value says which case occurred.
        /// </summary>
        public bool TryAdvanceInQueue(Action onFinished = null)
        {
            int currentIndex = _model.QueueSlotIndex;
            int newIndex = ParkingController.GetNextAvailableQueueSlotIndex(currentIndex);
            bool foundSlotPositionInQueue = (newIndex >= 0 && newIndex < currentIndex);
            bool nextQueueSlotAvailable = ParkingController.IsQueueSlotAvailable(newIndex);
            // Tries to move to the next queue slot
            if (foundSlotPositionInQueue && nextQueueSlotAvailable)
            {
                _model.TravelPhase = Phase.TravelingToParkingQueue;
                _model.QueueSlotIndex = newIndex;
                // The new slot is claimed before the old one is released, so the car holds a queue
                // slot throughout the move.
                ParkingController.UseQueueSlot(newIndex, this);
                ParkingController.FreeQueueSlot(currentIndex);
                Vector3[] pathToExitSlot = ParkingController.CreatePathToMoveInQueue(currentIndex, newIndex);
                _onCompletePathFunction = () =>
                {
                    _model.TravelPhase = Phase.WaitingOnParkingQueue;
                    onFinished?.Invoke();
                };
                _unitWalkController.MoveWithPath(new List<Vector3>(pathToExitSlot));
                return true;
            }
            onFinished?.Invoke();
            return false;
        }

        /// <summary>
        /// Unlike the queue variant, arrival goes through OnUndergroundSlotReached and the stored
        /// callback field.
        /// </summary>
        public void GoToUndergroundParking(Action onFinished = null)
        {
            OnGoToUndergroundParkingFinished = onFinished;
            _model.TravelPhase = Phase.TravelingToUndergroundParking;
            Vector3[] pathToEnterSlot = ParkingController.CreatePathToEnterUndergroundParking();
            _onCompletePathFunction = OnUndergroundSlotReached;
            _unitWalkController.MoveWithPath(new List<Vector3>(pathToEnterSlot));
        }

        public void GoToUndergroundParkingFromQueue(int queueSlotIndex, Action onFinished = null)
        {
            _model.TravelPhase = Phase.TravelingToUndergroundParking;
            // The model's queue index is freed; the queueSlotIndex argument only selects the path.
            ParkingController.FreeQueueSlot(_model.QueueSlotIndex);
            _model.QueueSlotIndex = NO_QUEUE_SLOT_INDEX;
            Vector3[] pathToEnterSlot = ParkingController.CreatePathToEnterUndergroundParkingFromQueue(queueSlotIndex);
            // Same steps as OnUndergroundSlotReached, but invoking this call's onFinished rather
            // than the stored field.
            _onCompletePathFunction = () =>
            {
                _model.TravelPhase = Phase.ParkedUnderground;
                ParkingController.OnCarEntersUndergroundParking(_model.undergroundParkingSlotIndex);
                onFinished?.Invoke();
            };
            _unitWalkController.MoveWithPath(new List<Vector3>(pathToEnterSlot));
        }

        /// <summary>
        /// Two stages: the path ends in ParkInVipSlot, and onFinished waits until the animator
        /// reports the VIP park-in as done.
        /// </summary>
        public void GoToVipParkingSlot(Action onFinished = null)
        {
            OnGoToVipSlotFinishedAction = onFinished;
            _model.TravelPhase = Phase.TravelingToVipSlot;
            Vector3[] pathToEnterSlot = ParkingController.CreatePathToVipParkingSlot();
            _onCompletePathFunction = ParkInVipSlot;
            _unitWalkController.MoveWithPath(new List<Vector3>(pathToEnterSlot));
        }

        /// <summary>
        /// Clears slot and queue state first, since a drive-by never parks; the phase returns to
        /// None on arrival.
        /// </summary>
        public void DriveBy(Action onFinished = null)
        {
            _model.TravelPhase = Phase.DrivingBy;
            _model.UsedSlot = null;
            _model.QueueSlotIndex = NO_QUEUE_SLOT_INDEX;
            OnDriveByFinished = onFinished;
            Vector3[] pathToDriveBy = _marketSystem.parkingController.CreatePathToDriveBy();
            _onCompletePathFunction = () =>
            {
                _model.TravelPhase = Phase.None;
                onFinished?.Invoke();
            };
            _unitWalkController.MoveWithPath(new List<Vector3>(pathToDriveBy));
        }

        /// <summary>
        /// The callback fires after both the park-out animation and the exit path finish, via
        /// OnParkOutFinished.
        /// </summary>
        public void LeaveParking(Action onFinished = null)
        {
            OnLeaveParkingFinished = onFinished;
            ParkOut();
        }

        public void LeaveParkingFromUndergroundParking(Action onFinished = null)
        {
            // The controller is told the underground slot is vacated at departure, before the exit
            // path is driven.
            _model.TravelPhase = Phase.TravelingOutOfParking;
            ParkingController.OnCarLeavesUndergroundParking(_model.undergroundParkingSlotIndex);
            Vector3[] pathToExitParking = _marketSystem.parkingController.CreatePathToExitUndergroundParking();
            _onCompletePathFunction = () =>
            {
                _model.TravelPhase = Phase.None;
                onFinished?.Invoke();
            };
            _unitWalkController.MoveWithPath(new List<Vector3>(pathToExitParking));
        }

        public void LeaveParkingFromVipSlot(Action onFinished = null)
        {
            OnLeaveParkingFromVipSlotAction = onFinished;
            ParkOutVipSlot();
        }

        /// <summary>
        /// Path continuation for surface slots. With no slot set it returns and leaves the phase as
        /// it was; a slot without a parked point is logged and skipped. Direction 1 or -1 tells the
        /// animator which side to turn into, and equal x counts as left here.
        /// </summary>
        public void ParkIn()
        {

            if (_model.UsedSlot == null) { return; }
            if (_model.UsedSlot.ParkedPoint == null)
            {
                Debug.LogError($"#Parking# Slot {_model.UsedSlot} is missing a reference to the parked point.");
                return;
            }

            _model.TravelPhase = Phase.ParkingIn;
            _animatorBinder.OnParkInFinished = OnParkInFinished;
            if (IsPointToRight(_model.UsedSlot.ParkedPoint.position))
            {
                _model.IsParkedFacingLeft = false;
                _model.IsParkedFacingRight = true;
                _animatorBinder.Animator.SetFloat("ParkDirection", 1);
                _animatorBinder.Animator.SetTrigger("ParkIn");
            }
            else
            {
                _model.IsParkedFacingLeft = true;
                _model.IsParkedFacingRight = false;
                _animatorBinder.Animator.SetFloat("ParkDirection", -1);
                _animatorBinder.Animator.SetTrigger("ParkIn");
            }
        }

        /// <summary>
        /// Reuses the side recorded at park-in; with neither facing flag set it parks out to the
        /// left (-1).
        /// </summary>
        public void ParkOut()
        {
            _model.TravelPhase = Phase.ParkingOut;
            _animatorBinder.OnParkOutFinished = OnParkOutFinished;
            ParkingController.OnCarStartsParkingOutOfSurfaceSlot(_model);
            if (_model.IsParkedFacingRight)
            {
                _animatorBinder.Animator.SetFloat("ParkDirection", 1);
                _animatorBinder.Animator.SetTrigger("ParkOut");
            }
            else
            {
                _animatorBinder.Animator.SetFloat("ParkDirection", -1);
                _animatorBinder.Animator.SetTrigger("ParkOut");
            }
        }

        /// <summary>
        /// The VIP animation is driven by a bool instead of a trigger; OnParkInVipFinished runs
        /// when the binder reports the end.
        /// </summary>
        public void ParkInVipSlot()
        {
            _model.TravelPhase = Phase.ParkingIn;
            _animatorBinder.OnParkInFinished = OnParkInVipFinished;
            _animatorBinder.Animator.SetBool("ParkedInVIP", true);
        }

        public void ParkInVipSlotInstantly()
        {
            // Starts the parked VIP state at its end and keeps the bool set so the animator stays
            // there; no finish callback runs.
            _animatorBinder.Animator.Play(PARKED_IN_VIP_ANIATION_STATE, 0, 1);
            _animatorBinder.Animator.SetBool("ParkedInVIP", true);
            _model.TravelPhase = Phase.ParkedInVipSlot;
        }

        public void ParkOutVipSlot()
        {
            _model.TravelPhase = Phase.ParkingOut;
            _animatorBinder.OnParkOutFinished = OnParkOutVipFinished;
            _animatorBinder.Animator.SetBool("ParkedInVIP", false);
        }

        /// <summary>
        /// Used by Dispose and the instant placement methods; the phase becomes None even if the
        /// car was parked.
        /// </summary>
        public void FinishCurrentTravelInstantly()
        {
            _model.TravelPhase = Phase.None;
            _unitWalkController.FinishInstantly(false);
        }

        /// <summary>
        /// Halts movement only; the phase and any pending continuation are left as they were.
        /// </summary>
        public void CancelTravel()
        {
            _unitWalkController.ForceStopWalk();
        }

        /// <summary>
        /// Loads the path to the slot and finishes it at once, so ParkInstantly's teleport to the
        /// last path node lands at this slot.
        /// </summary>
        public void PlaceParkedInSlot(ParkingSlot slot)
        {
            Vector3[] pathToExitSlot = _marketSystem.parkingController.CreatePathToEnterParkingSlot(slot);
            _unitWalkController.MoveWithPath(new List<Vector3>(pathToExitSlot));
            _unitWalkController.FinishInstantly(false);
            ParkInstantly(slot);
        }

        public void PlaceWaitingInQueue(int queueSlotIndex)
        {
            // This resets the phase to None, which is why WaitingOnParkingQueue is assigned last.
            FinishCurrentTravelInstantly();
            _model.QueueSlotIndex = queueSlotIndex;
            Vector3 slotPosition = ParkingController.GetQueueSlot(queueSlotIndex).Position;
            Teleport(slotPosition);
            ParkingController.UseQueueSlot(queueSlotIndex, this);
            _model.TravelPhase = Phase.WaitingOnParkingQueue;
        }

        /// <summary>
        /// Stops the walk first so an unfinished path doesn't keep moving the car from its new
        /// position.
        /// </summary>
        private void Teleport(Vector3 position)
        {
            _unitWalkController.ForceStopWalk();
            _movable.transform.position = position;
        }

        public void PlaceOutsideParking()
        {
            Vector3 finalPosition = _marketSystem.parkingController.ParkingExitFinalPoint;
            Teleport(finalPosition);
        }

        /// <summary>
        /// True when the point's x is below this object's x. Normalizing keeps the sign, and equal
        /// positions give a zero vector, so both side tests are false.
        /// </summary>
        private bool IsPointToRight(Vector3 point)
        {
            return (transform.position - point).normalized.x > 0;
        }

        private bool IsPointToLeft(Vector3 point)
        {
            return (transform.position - point).normalized.x < 0;
        }

        /// <summary>
        /// The guard keeps the finish callback from running again once the car is Parked or
        /// ParkedUnderground.
        /// </summary>
        private void OnParkInFinished()
        {
            if (IsParked) { return; }
            _model.TravelPhase = Phase.Parked;
            OnGoToParkingFinished?.Invoke();
        }

        /// <summary>
        /// Animator callback after park-out; the exit path from the slot is requested only now, so
        /// the car leaves from where the animation ended.
        /// </summary>
        private void OnParkOutFinished()
        {
            _model.TravelPhase = Phase.TravelingOutOfParking;
            Vector3[] pathToExitParking = _marketSystem.parkingController.CreatePathToExitParkingFromSlot(_model.UsedSlot);
            _onCompletePathFunction = () =>
            {
                _model.TravelPhase = Phase.None;
                OnLeaveParkingFinished?.Invoke();
            };
            _unitWalkController.MoveWithPath(new List<Vector3>(pathToExitParking));
        }

        private void OnClickedEvent()
        {
            OnClicked?.Invoke();
        }

        private void OnParkInVipFinished()
        {
            _model.TravelPhase = Phase.ParkedInVipSlot;
            OnGoToVipSlotFinishedAction?.Invoke();
        }

        /// <summary>
        /// Mirrors OnParkOutFinished for the VIP slot, with its own exit path and callback.
        /// </summary>
        private void OnParkOutVipFinished()
        {
            _model.TravelPhase = Phase.TravelingOutOfParking;
            Vector3[] pathToExitParking =_marketSystem.parkingController.CreatePathToLeaveVipParkingSlot();
            _onCompletePathFunction = () =>
            {
                _model.TravelPhase = Phase.None;
                OnLeaveParkingFromVipSlotAction?.Invoke();
            };
            _unitWalkController.MoveWithPath(new List<Vector3>(pathToExitParking));
        }

        private void OnUndergroundSlotReached()
        {
            _model.TravelPhase = Phase.ParkedUnderground;
            ParkingController.OnCarEntersUndergroundParking(_model.undergroundParkingSlotIndex);
            OnGoToUndergroundParkingFinished?.Invoke();
        }

        #region IDisposable
        /// <summary>
        /// Rebind resets the animator's states and parameters. The continuation is cleared before
        /// the walk is finished, so disposal cannot trigger a pending arrival step.
        /// </summary>
        public void Dispose()
        {
            _animatorBinder.Animator.Rebind();
            _onCompletePathFunction = null;
            FinishCurrentTravelInstantly();
        }
        #endregion
        #region IUnitWalkEvents

        /// <summary>
        /// Turns the path follower to face along the next segment.
        /// </summary>
        public void OnSegmentCompleted(Vector3 newDirection)
        {
            _movable.transform.LookAt(_movable.transform.position + newDirection);
        }

        public void OnPathCompleted()
        {
            // Copied and cleared before invoking, so a continuation that starts another travel can
            // set a new one without it being erased afterwards.
            if (_onCompletePathFunction != null)
            {
                Action onComplete = _onCompletePathFunction;
                _onCompletePathFunction = null;
                onComplete();
            }
        }

        #endregion
        #region Structures

        /// <summary>
        /// Mesh pair for one car look; CarSystem.Visuals holds arrays of these.
        /// </summary>
        [Serializable]
        public struct VisualSetup
        {
            public Mesh Body;
            public Mesh Wheels;
        }

        #endregion
    }
}
