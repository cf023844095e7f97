/*
 * Drives a Rigidbody along a list of world points or turns it in place toward a point. Movement
 * warms up on a curve at the start of a path and slows on a second curve near its last point.
 * Initialize must run first: it caches the Rigidbody, creates the final-point holder and the
 * one-element path buffer, then starts a move to the current position. Move, Stop and LookAt only
 * set state (path, index, target, mode, finished flags), and Tick advances that state each physics
 * step through the static MoveTowards and RotateTowards helpers. MovableUnityBinder calls Tick and
 * MovableAnimatorBinder reads the current speeds.
 */
using System;
using BehaviorDesigner.Runtime;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Behaviours
{
    [RequireComponent(typeof(Rigidbody))]
    public class Movable : MonoBehaviour, IPathMovable, IMovable, IInitializable
    {
        /// <summary>
        /// Warm-up applies only while heading to the first path point; the curve is sampled at
        /// elapsed time divided by _warmpUpTime, so its useful input range is 0 to 1.
        /// </summary>
        [Header("WarmpUp")]
        [SerializeField] private float _warmpUpTime;
        [SerializeField] private AnimationCurve _warmUpAcceleration;
        
        [Header("Movement")]
        [SerializeField] private float _movementSpeed;
        /// <summary>
        /// Degrees are not involved: RotateTowards receives this times delta time as a Slerp
        /// fraction, so 5 at a 0.02 s step closes 10% of the remaining angle per step.
        /// </summary>
        [SerializeField] public float RotationSpeed;
        /// <summary>
        /// When true, the body advances along its own forward axis, taking only the vertical part
        /// from the target direction, so it curves toward points instead of heading straight at
        /// them.
        /// </summary>
        [SerializeField] private bool _rotationBasedMovement;
        /// <summary>
        /// Extra arrival radius for every point except the last, letting the body cut corners; the
        /// last point uses only one step's travel as its radius.
        /// </summary>
        [SerializeField] private float _midPointsArrivalDistance;
        
        /// <summary>
        /// Distance from the last point inside which speed follows _arrivalDeceleration; Stop also
        /// uses it as how far ahead to place its stop point.
        /// </summary>
        [Header("Cooldown")]
        [SerializeField] private float _arrivalDecelerationDistance;
        [SerializeField] private AnimationCurve _arrivalDeceleration;

        private Rigidbody _body;
        private float _elapsedTime;
        /// <summary>
        /// Reused one-element array so Move(Vector3) does not allocate; CurrentPath then refers to
        /// this array, and the next single-point Move overwrites it.
        /// </summary>
        private Vector3[] _singleMoveCachePath;
        private EMode _currentMode;
        
        public Vector3[] CurrentPath { get; private set; }
        public int CurrentIndex { get; private set; }
        public Vector3 CurrentTargetPoint { get; private set; }
        public bool IsInitialized { get; private set; }
        public float CurrentMovementSpeed { get; private set; }
        public float CurrentRotationSpeed { get; private set; }
        public bool HasFinishedPath { get; private set; }
        public bool HasFinishedLooking { get; private set; }

        /// <summary>
        /// Holds the last point of the current path and is updated on every Move; SharedVector3 is
        /// Behavior Designer's shared-variable type for behaviour trees.
        /// </summary>
        public SharedVector3 FinalPathPoint { get; private set; }
        /// <summary>
        /// Invoked when Tick snaps onto the final point of a path; later Ticks return early, so it
        /// fires once per path.
        /// </summary>
        public Action OnMovementFinished { private get; set; }

        /// <summary>
        /// Later calls return at once. The order matters: the Move below needs FinalPathPoint and
        /// the cache array to exist. The starting path is the body's own position, so the first
        /// Tick finishes it and fires OnMovementFinished.
        /// </summary>
        public void Initialize()
        {
            if (IsInitialized) return;

            _body = GetComponent<Rigidbody>();

            FinalPathPoint = new SharedVector3();
            _singleMoveCachePath = new Vector3[1];

            Move(_body.position);
            _elapsedTime = 0;
            IsInitialized = true;
        }

        /// <summary>
        /// Tick dispatches on this: Move follows CurrentPath, while Look only rotates toward
        /// CurrentTargetPoint.
        /// </summary>
        private enum EMode
        {
            Move,
            Look
        }

        public float MovementSpeed
        {
            get { return _movementSpeed; }
            set { _movementSpeed = value; }
        }

        public void Move(Vector3 position)
        {
            _singleMoveCachePath[0] = position;
            Move(_singleMoveCachePath);
        }

        /// <summary>
        /// Restarts at index 0 and clears HasFinishedPath; an empty array throws at the index read.
        /// _elapsedTime is zeroed only on finishing a path or reaching a later point, so a Move
        /// issued mid-path may skip warm-up.
        /// </summary>
        public void Move(Vector3[] path)
        {
            CurrentPath = path;
            CurrentIndex = 0;
            CurrentTargetPoint = GetPointOnPath(CurrentPath, CurrentIndex);
            FinalPathPoint.Value = GetPointOnPath(CurrentPath, CurrentPath.Length - 1);
            _currentMode = EMode.Move;
            HasFinishedPath = false;
        }

        /// <summary>
        /// Replaces the path with one point _arrivalDecelerationDistance ahead along forward. That
        /// point starts exactly at the deceleration distance, so once warm-up time has passed the
        /// body glides in on the deceleration curve rather than halting in place.
        /// </summary>
        public void Stop()
        {
            var stopPoint = _body.position + _body.transform.forward * _arrivalDecelerationDistance;
            Move(stopPoint);
        }

        /// <summary>
        /// speed and rotationSpeed are amounts for this call, already multiplied by delta time:
        /// speed is the distance moved and rotationSpeed is the Slerp fraction.
        /// </summary>
        public static void MoveTowards(Rigidbody body, Vector3 targetPosition, float speed, float rotationSpeed, bool useRotationBasedMovement)
        {
            var movementOrientation = (targetPosition - body.position).normalized;
            var movementTargetPosition = Vector3.zero;
            
            if (useRotationBasedMovement)
            {
                var rotationOrientation = body.transform.forward;
                rotationOrientation.y = movementOrientation.y;
                movementTargetPosition = body.position + rotationOrientation * speed;
                
                var distance = Vector3.Distance(body.position, targetPosition);
                var distanceTo = Vector3.Distance(targetPosition, movementTargetPosition);
                
                // Under 0.5 units, a forward step that gets no closer can make the body circle the
                // point. The step is blended toward the direct one, fully direct at distance 0; at
                // distance 0.2 the falloff is 1 - 0.2/0.5 = 0.6.
                if (distance < 0.5f
                    && distanceTo >= distance)
                {
                    var actualTarget = body.position + movementOrientation * speed;
                    var falloff = 1 - distance / 0.5f;
                    movementTargetPosition = Vector3.Lerp(movementTargetPosition, actualTarget, falloff);
                    Debug.LogWarning("Possible spiral of death. Correcting movement.");
                }
            }
            else
            {
                movementTargetPosition = body.position + movementOrientation * speed;
            }

            // Zeroing y after the position step keeps the facing rotation level, turning only
            // around the up axis.
            movementOrientation.y = 0;
            
            body.MovePosition(movementTargetPosition);
            RotateTowards(body, movementOrientation, rotationSpeed);
        }

        /// <summary>
        /// Uses the full configured speeds with Time.deltaTime, with no warm-up or deceleration;
        /// Tick calls the static form with its curved speeds instead.
        /// </summary>
        public void MoveTowards(Vector3 targetPosition)
        {
            MoveTowards(_body, targetPosition, (MovementSpeed) * Time.deltaTime, RotationSpeed * Time.deltaTime, _rotationBasedMovement);
        }

        /// <summary>
        /// Stop replaces any current path, then the switch to Look means Tick only rotates, so the
        /// body turns in place. The target is flattened to the body's current height.
        /// </summary>
        public void LookAt(Vector3 point)
        {
            Stop();
            CurrentTargetPoint = new Vector3(point.x, transform.position.y, point.z);
            HasFinishedLooking = false;
            _currentMode = EMode.Look;
        }

        /// <summary>
        /// rotationSpeed is a 0..1 Slerp fraction for this call: 0 leaves the rotation unchanged
        /// and 1 snaps to the target.
        /// </summary>
        public static void RotateTowards(Rigidbody body, Vector3 direction, float rotationSpeed)
        {
            var targetRotation = Quaternion.LookRotation(direction, Vector3.up);
            var appliedRotation = Quaternion.Slerp(body.rotation, targetRotation, rotationSpeed);
            body.MoveRotation(appliedRotation);
        }

        public void RotateTowards(Vector3 direction)
        {
            RotateTowards(_body, direction, (RotationSpeed) * Time.deltaTime);
        }

        public bool IsLookingAtPoint(Vector3 point)
        {
            var direction = point - _body.position;
            return IsLookingInDirection(direction);
        }

        /// <summary>
        /// Compares only horizontal heading: both vectors are flattened and normalised, and the
        /// body counts as facing when they are within 1 degree.
        /// </summary>
        public bool IsLookingInDirection(Vector3 direction)
        {
            var bodyForward = _body.transform.forward;
            direction.y = 0;
            bodyForward.y = 0;
            direction = direction.normalized;
            bodyForward = bodyForward.normalized;

            return (Mathf.Abs(Vector3.Angle(direction, bodyForward)) < 1);
        }

        /// <summary>
        /// Samples the curve at the fraction of warm-up elapsed: 0.3 s into a 1.2 s warm-up samples
        /// at 0.25, and a curve value of 0.5 there gives half the max speed.
        /// </summary>
        private float CalculateWarmUpSpeed(float maxSpeed, float warmUpTime, AnimationCurve warmUpAcceleration, float timeElapsed)
        {
            var currentTime = timeElapsed / warmUpTime;
            var factor = warmUpAcceleration.Evaluate(currentTime);
            return maxSpeed * factor;
        }

        /// <summary>
        /// Input rises from 0 at the edge of the deceleration distance to 1 on the point: with a
        /// 2-unit distance and 0.5 units left, the curve is sampled at 0.75.
        /// </summary>
        private float CalculateCooldownSpeed(float maxSpeed, float arrivalDistance, AnimationCurve arrivalAceleration,
            float distance)
        {
            var value = 1 - distance / arrivalDistance;
            var factor = arrivalAceleration.Evaluate(value);

            return maxSpeed * factor;
        }

        /// <summary>
        /// True only on the leg to the first point and until elapsed time passes the warm-up time.
        /// </summary>
        private bool IsWarmUpState(int currentPointIndex, float timeElapsed, float warmUpTime)
        {
            if (currentPointIndex > 0) return false;
            if (timeElapsed > warmUpTime) return false;

            return true;
        }

        /// <summary>
        /// True only on the leg to the last point and within the deceleration distance.
        /// </summary>
        private bool IsCooldownState(Vector3[] path, int currentPointIndex, float currentDistance,
            float arrivalDistance)
        {
            if (currentPointIndex < path.Length - 1) return false;
            if (currentDistance > arrivalDistance) return false;

            return true;
        }

        /// <summary>
        /// Inclusive: a body exactly at the threshold counts as arrived.
        /// </summary>
        private bool HasArrived(Rigidbody body, Vector3 targetPosition, float arrivalThreshold)
        {
            if (Vector3.Distance(targetPosition, body.position) > arrivalThreshold)
            {
                return false;
            }

            return true;
        }

        private bool HasPoint(Vector3[] path, int currentIndex)
        {
            if (currentIndex < 0) return false;
            if (currentIndex >= path.Length) return false;

            return true;
        }

        private Vector3 GetPointOnPath(Vector3[] path, int currentIndex)
        {
            return path[currentIndex];
        }

        private float StartCountingTime()
        {
            return 0;
        }

        private float RefreshElapsedTime(float elapsedTime, float deltaTime)
        {
            return elapsedTime + deltaTime;
        }

        /// <summary>
        /// Expected once per physics step with that step's delta. Each mode does nothing once its
        /// finished flag is set, until Move or LookAt clears it.
        /// </summary>
        public void Tick(float deltaTime)
        {
            switch (_currentMode)
            {
                case EMode.Move:
                {
                    if (HasFinishedPath) return;
                    
                    _elapsedTime = RefreshElapsedTime(_elapsedTime, deltaTime);

                    var isMidPoint = CurrentIndex < CurrentPath.Length - 1;
                    // The radius is at least one full-speed step, so a step landing just past the
                    // point still counts. Speed 4 at 0.02 s gives 0.08, plus
                    // _midPointsArrivalDistance before the last point.
                    var arrivedThreshold = MovementSpeed * deltaTime;
                    if (isMidPoint)
                    {
                        arrivedThreshold += _midPointsArrivalDistance;
                    }

                    if (HasArrived(_body, CurrentTargetPoint, arrivedThreshold))
                    {
                        // At a mid point, take the next point and restart the timer. At the last
                        // point, snap onto it, zero the reported speeds and fire the callback.
                        if (HasPoint(CurrentPath, CurrentIndex + 1))
                        {
                            CurrentIndex++;
                            CurrentTargetPoint = GetPointOnPath(CurrentPath, CurrentIndex);
                            _elapsedTime = StartCountingTime();
                        }
                        else
                        {
                            _body.MovePosition(CurrentTargetPoint);
                            CurrentMovementSpeed = 0;
                            CurrentRotationSpeed = 0;
                            _elapsedTime = 0;
                            HasFinishedPath = true;
                            
                            OnMovementFinished?.Invoke();
                        }
                    }
                    else
                    {
                        var distance = Vector3.Distance(CurrentTargetPoint, _body.position);
                        // Warm-up is checked before deceleration, so a single short leg still
                        // ramps up before it slows; both curves scale rotation speed as well as
                        // movement speed.
                        if (IsWarmUpState(CurrentIndex, _elapsedTime, _warmpUpTime))
                        {
                            CurrentMovementSpeed = CalculateWarmUpSpeed(MovementSpeed, _warmpUpTime, _warmUpAcceleration,
                                _elapsedTime);
                            
                            CurrentRotationSpeed = CalculateWarmUpSpeed(RotationSpeed, _warmpUpTime, _warmUpAcceleration,
                                _elapsedTime);
                        }
                        else if (IsCooldownState(CurrentPath, CurrentIndex, distance, _arrivalDecelerationDistance))
                        {
                            CurrentMovementSpeed = CalculateCooldownSpeed(MovementSpeed, _arrivalDecelerationDistance,
                                _arrivalDeceleration, distance);
                            
                            CurrentRotationSpeed = CalculateCooldownSpeed(RotationSpeed, _arrivalDecelerationDistance,
                                _arrivalDeceleration, distance);
                        }
                        else
                        {
                            CurrentMovementSpeed = MovementSpeed;
                            CurrentRotationSpeed = RotationSpeed;
                        }

                        MoveTowards(_body, CurrentTargetPoint, CurrentMovementSpeed * deltaTime, CurrentRotationSpeed * deltaTime, _rotationBasedMovement);
                    }

                    break;
                }
                case EMode.Look:
                {
                    if (HasFinishedLooking) return;
                    
                    _elapsedTime = RefreshElapsedTime(_elapsedTime, deltaTime);

                    // Checked before rotating, so the step that reaches the 1-degree tolerance
                    // applies no further turn.
                    if (IsLookingAtPoint(CurrentTargetPoint))
                    {
                        HasFinishedLooking = true;
                        return;
                    }
                    
                    // CurrentTargetPoint was flattened in LookAt, so this direction is level
                    // unless the body's height has changed since.
                    var direction = (CurrentTargetPoint - _body.position).normalized;
                    RotateTowards(_body, direction, RotationSpeed * deltaTime);

                    break;
                }
            }
        }
    }
}
