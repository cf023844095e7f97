/*
 * Drives one walking customer. Each Walk method asks the market's parking controller for
 * waypoints, puts the current position first and passes the list to MoveThrough. MoveThrough
 * offsets the points by follower index, switches to the walk clip and hands the path to the walk
 * controller. The walk controller reports back through OnSegmentCompleted, which turns the body
 * toward the new direction, and through OnPathCompleted, which switches to idle, sets
 * HasFinishedPath and fires the stored callback once. Initialize gives the walk controller the
 * injected UnitWalkSystem, the transform and this object as event receiver, and sets the clips'
 * playback rate.
 */
using Zaltanix.IdleMarket.Market;
using Zaltanix.UnitWalk;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.People
{
    public class Man : MonoBehaviour, IUnitWalkEvents
    {
        [Header("References")]
        [SerializeField] Animation _animation;
        [SerializeField] AnimationClip _idleClip;
        [SerializeField] AnimationClip _walkClip;
        [SerializeField] private MeshFilter _meshFilter;
        [SerializeField] UnitWalkController _walkController;

        [Header("Resources")]
        [SerializeField] Mesh[] _visualMeshes;

        [Header("Parameters")]
        [SerializeField] float _minMovementSpeed = 5;
        [SerializeField] float _maxMovementSpeed = 5.5f;
        [SerializeField] Vector2 _minSize = Vector2.one;
        [SerializeField] Vector2 _maxSize = Vector2.one;

        /// <summary>
        /// Follower slot: 1, 2 and 3 each pick a fixed waypoint offset in MoveThrough, and any
        /// other value leaves the path unchanged.
        /// </summary>
        [HideInInspector] public int index;

        [Inject] private UnitWalkSystem _unitWalkSystem;
        [Inject] private MarketSystem _marketSystem;

        /// <summary>
        /// One-shot completion callback. Each MoveThrough replaces it, and OnPathCompleted clears
        /// it before running it; StopWalking leaves it in place.
        /// </summary>
        Action<Man> _onPathFinished;
        public float MovementSpeed
        {
            get => _walkController.speedForPath;
            set => _walkController.speedForPath = value;
        }

        public bool HasFinishedPath { get; private set; }

        /// <summary>
        /// Reads as moving only while the walk clip is the assigned clip, so it reflects the
        /// animation, not the walk controller. Without an Animation it is always false and setting
        /// it does nothing. Each set restarts the chosen clip with StopAll, even if that clip is
        /// already playing.
        /// </summary>
        public bool IsMoving
        {
            get => _animation != null && _animation.clip == _walkClip;
            set
            {
                if (_animation != null)
                {
                    if (value)
                    {
                        _animation.clip = _walkClip;
                        _animation.Play(_walkClip.name, PlayMode.StopAll);
                    }
                    else
                    {
                        _animation.clip = _idleClip;
                        _animation.Play(_idleClip.name, PlayMode.StopAll);
                    }
                }
            }
        }

        Action<Man> OnPathFinished
        {
            get => _onPathFinished;
            set => _onPathFinished = value;
        }

        public void Initialize()
        {
            // This random speed only sets the clips' playback rate; the path speed is set to the
            // max value.
            float clipSpeed = UnityEngine.Random.Range(_minMovementSpeed, _maxMovementSpeed);
            _walkController.speedForPath = _maxMovementSpeed;
            _walkController.Initialize(_unitWalkSystem, transform, this);

            float lerpPercentage = 1;
            // Maps the random speed onto a playback rate from 0.8 to 1.2. With min 5 and max 5.5,
            // a value of 5.25 gives t = 0.5 and rate 1.0. The equality check avoids dividing by
            // zero and keeps the rate at 1.
            if (_minMovementSpeed != _maxMovementSpeed)
                lerpPercentage = Mathf.Lerp(.8f, 1.2f,
                    (clipSpeed - _minMovementSpeed) / (_maxMovementSpeed - _minMovementSpeed));

            // The indexer returns null when the Animation has no clip of that name, hence the
            // checks below.
            var walkState = _animation[_walkClip.name];
            var idleState = _animation[_idleClip.name];

            if (walkState != null)
                walkState.speed = lerpPercentage;
            if (idleState != null)
                idleState.speed = lerpPercentage;
        }

        public void OnPathCompleted()
        {
            HasFinishedPath = true;
            IsMoving = false;
            // Copying and then clearing means a callback that starts a new MoveThrough keeps its
            // newly stored callback instead of having it wiped afterwards.
            var onFinished = OnPathFinished;
            // Cleared before the call, so the same callback does not fire again.
            OnPathFinished = null;
            onFinished?.Invoke(this);
        }

        /// <summary>
        /// Zeroing y keeps the turn to yaw only. DOKill stops any tween on this transform, such as
        /// a running look or jump, before a new 0.2 s look starts.
        /// </summary>
        public void OnSegmentCompleted(Vector3 newDirection)
        {
            if (this.transform != null)
            {
                newDirection.y = 0;
                transform.DOKill();

                var current = transform.position + newDirection;

                // Skips the turn for a zero direction, and also when the target point lies within
                // about 0.32 units of the world origin, since sqrMagnitude is measured from there.
                if (newDirection != Vector3.zero && current.sqrMagnitude > .1f)
                {
                    transform.DOLookAt(current, .2f);
                }
            }
            else
            {
                Debug.Log("Man has lost its transform and it's trying to access from OnSegmentCompleted");
            }
            
        }

        public void RandomizeVisuals()
        {
            // Integer Random.Range excludes the upper bound, so any mesh from 0 to Length - 1 can
            // be chosen; an empty array fails on the indexer.
            int index = UnityEngine.Random.Range(0, _visualMeshes.Length);
            Mesh mesh = _visualMeshes[index];
            _meshFilter.mesh = mesh;

            transform.localScale = SelectRandomSize();
        }

        /// <summary>
        /// X and z share one random value, so the footprint scales evenly while height varies on
        /// its own. With min (0.9, 1) and max (1.1, 1.2), one result is (1.0, 1.15, 1.0).
        /// </summary>
        private Vector3 SelectRandomSize()
        {
            float xZvalue = UnityEngine.Random.Range(_minSize.x, _maxSize.x);
            float yValue = UnityEngine.Random.Range(_minSize.y, _maxSize.y);

            return new Vector3(xZvalue, yValue, xZvalue);
        }

        public void CalculatePath(Vector3 startPoint, Vector3 endPoint, Action<List<Vector3>> onPathCalculationFinished)
        {
            _walkController.CalculatePath(startPoint, endPoint, onPathCalculationFinished);
        }

        /// <summary>
        /// Marks the path finished and shows idle, but neither fires nor clears the stored
        /// callback.
        /// </summary>
        public void StopWalking()
        {
            _walkController.ForceStopWalk();
            HasFinishedPath = true;
            IsMoving = false;
        }

        /// <summary>
        /// Each Walk method builds a fresh list starting at the current position, appends the
        /// parking controller's waypoints for that route and walks it with MoveThrough.
        /// </summary>
        public void WalkOutOfMap(Action<Man> onFinished = null)
        {
            var path = new List<Vector3>() {transform.position};
            var exitPath = _marketSystem.parkingController.CreatePathFromMarketToOutOfMap();

            foreach (Vector3 point in exitPath)
            {
                path.Add(point);
            }

            MoveThrough(path, onFinished);
        }

        public void WalkToCarInUndergroundParking(Action<Man> onFinished = null)
        {
            var path = new List<Vector3>() {transform.position};
            path.AddRange(_marketSystem.parkingController.CreatePathToMoveFromMarketToUndergroundParking());

            MoveThrough(path, onFinished);
        }

        public void WalkToCarInParking(int slotIndex, Action<Man> onFinished = null)
        {
            var path = new List<Vector3>() {transform.position};
            path.AddRange(_marketSystem.parkingController.CreatePathFromMarketToSlot(slotIndex));

            MoveThrough(path, onFinished);
        }

        public void WalkToVIPCar(Action<Man> onFinished = null)
        {
            var path = new List<Vector3>() {transform.position};
            path.AddRange(_marketSystem.parkingController.CreatePathFromMarketToVIPCar());

            MoveThrough(path, onFinished);
        }

        public void WalkFromParkingToMarketEntry(int slotIndex, Action<Man> onFinished = null)
        {
            var path = new List<Vector3>() { transform.position };
            path.AddRange(_marketSystem.parkingController.CreatePathFromSlotToMarket(slotIndex));

            MoveThrough(path, onFinished);
        }

        public void WalkFromUndergroundParkingToMarketEntry(Action<Man> onFinished = null)
        {
            var path = new List<Vector3>() { transform.position };
            path.AddRange(_marketSystem.parkingController.CreatePathToMoveFromUndergroundToMarket());

            MoveThrough(path, onFinished);
        }
        public void WalkFromBusStopToMarket(Action<Man> onFinished = null)
        {
            var path = new List<Vector3>() {transform.position};
            var busPath = _marketSystem.parkingController.CreatePathFromBusToMarket();

            foreach (Vector3 point in busPath)
            {
                path.Add(point);
            }

            MoveThrough(path, onFinished);
        }

        /// <summary>
        /// Works on a copy, so the offsets never change the caller's list. A new walk replaces any
        /// pending callback without calling it.
        /// </summary>
        public void MoveThrough(List<Vector3> path, Action<Man> onFinished = null)
        {
            List<Vector3> pathCopy = new List<Vector3>(path);
            // Changes pathCopy in place; the returned list is the same object, so the return value
            // is not needed.
            AddRandomness(pathCopy, this.index);
            HasFinishedPath = false;
            IsMoving = true;
            OnPathFinished = onFinished;
            _walkController.MoveWithPath(pathCopy);
        }

        /// <summary>
        /// When lookDirection is zero, returns an empty sequence and does not stop walking, since
        /// LookRotation needs a nonzero vector. Otherwise the sequence first stops walking, then
        /// jumps to the point with height 1 and one bounce over 0.5 s, while the rotation runs
        /// alongside through Join.
        /// </summary>
        public Sequence Jump(Vector3 point, Vector3 lookDirection)
        {
            var sequence = DOTween.Sequence();
            if (lookDirection == Vector3.zero)
            {
                return sequence;
            }
            var rotation = Quaternion.LookRotation(lookDirection).eulerAngles;

            sequence.AppendCallback(() => { this.StopWalking(); });
            sequence.Append(transform.DOJump(point, 1, 1, .5f));
            sequence.Join(transform.DORotate(rotation, .5f));
            return sequence;
        }

        public void Teleport(Vector3 point)
        {
            this.StopWalking();
            this.transform.position = point;
        }

        /// <summary>
        /// Also turns to face lookDirection; a zero direction keeps the current rotation.
        /// </summary>
        public void Teleport(Vector3 point, Vector3 lookDirection)
        {
            this.StopWalking();
            this.transform.position = point;
            if (lookDirection != Vector3.zero)
            {
                this.transform.rotation = Quaternion.LookRotation(lookDirection);
            }
        }

        /// <summary>
        /// Paths with fewer than two points are returned untouched. Otherwise the follower helpers
        /// offset every point from index 1 on, and point 0 is then reset to the current position.
        /// So a path passed straight to MoveThrough starts where the man stands.
        /// </summary>
        private List<Vector3> AddRandomness(List<Vector3> path, int index)
        {
            if (path.Count < 2)
            {
                return path;
            }

            switch (index)
            {
                case 1:
                    AddRandomnessForFirstFollower(path);
                    break;
                case 2:
                    AddRandomnessForSecondFollower(path);
                    break;
                case 3:
                    AddRandomnessForThirdFollower(path);
                    break;
            }

            path[0] = this.transform.position;

            return path;
        }

        /// <summary>
        /// Applies the same fixed offsets a walk uses to a single point, for followers 1 to 3;
        /// other IDs return the point unchanged.
        /// </summary>
        public static Vector3 CalculateRandomPointForFollower(int followerID, Vector3 point)
        {
            switch (followerID)
            {
                case 1:
                    point = CalculateRandomPointForFirstFollower(point);
                    break;
                case 2:
                    point = CalculateRandomPointForSecondFollower(point);
                    break;
                case 3:
                    point = CalculateRandomPointForThirdFollower(point);
                    break;
            }

            return point;
        }

        /// <summary>
        /// With equal bounds GetRandom always returns 0.5, so this offset is fixed at (+0.5, 0,
        /// -0.5). The second follower gets (-0.5, 0, -0.5) and the third (0, 0, -1).
        /// </summary>
        private static Vector3 CalculateRandomPointForFirstFollower(Vector3 point)
        {
            var value = GetRandom(0.5f, 0.5f);
            var xPosValue = value;
            var yPosValue = 0;
            var zPosValue = -value;
            Vector3 randomnessVector = new Vector3(xPosValue, yPosValue, zPosValue);

            return point + randomnessVector;
        }

        private static Vector3 CalculateRandomPointForSecondFollower(Vector3 point)
        {
            float value = GetRandom(0.5f, 0.5f);
            var xPosValue = -value;
            var yPosValue = 0;
            var zPosValue = -value;
            Vector3 randomnessVector = new Vector3(xPosValue, yPosValue, zPosValue);

            return point + randomnessVector;
        }

        private static Vector3 CalculateRandomPointForThirdFollower(Vector3 point)
        {
            float value = GetRandom(1f, 1f);
            var xPosValue = 0;
            var yPosValue = 0;
            var zPosValue = -value;
            Vector3 randomnessVector = new Vector3(xPosValue, yPosValue, zPosValue);

            return point + randomnessVector;
        }

        private static List<Vector3> AddRandomnessForFirstFollower(List<Vector3> path)
        {
            for (int i = 1; i < path.Count; i++)
            {
                path[i] = CalculateRandomPointForFirstFollower(path[i]);
            }

            return path;
        }

        private static List<Vector3> AddRandomnessForSecondFollower(List<Vector3> path)
        {
            for (int i = 1; i < path.Count; i++)
            {
                path[i] = CalculateRandomPointForSecondFollower(path[i]);
            }

            return path;
        }

        private static List<Vector3> AddRandomnessForThirdFollower(List<Vector3> path)
        {
            for (int i = 1; i < path.Count; i++)
            {
                path[i] = CalculateRandomPointForThirdFollower(path[i]);
            }

            return path;
        }

        private static float GetRandom(float minRange, float maxRange)
        {
            return UnityEngine.Random.Range(minRange, maxRange);
        }
    }
}
