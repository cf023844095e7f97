/*
 * Moves a unit along a path from an A* Seeker by turning the path's points into timed straight
 * segments and sampling them on a clock. StartPathCalculation stops the walk and asks the seeker
 * for a path; OnPathComplete keeps the result and ResolvePath builds one segment per leg, each
 * starting when the previous one ends at speedForPath. Segments sit in a 100-slot ring with
 * overflow queued, and a StartTime of -1 marks an empty slot. Each Tick advances the clock, moves
 * and turns the given transform, and sets TargetReached once no segment covers the time. Reset
 * must run first to hook the callback.
 */
using Zaltanix.Pathfinding;
using Pathfinding;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Pathfinding
{
    public class UnitWalkController : MonoBehaviour
    {
        [SerializeField]
        private Seeker _seeker;

        [HideInInspector]
        public float speedForPath;

        /// <summary>
        /// Set after the first ResetSegments allocates the 100 segment objects; later resets only
        /// mark them empty.
        /// </summary>
        private bool _segmentsCreated;
        /// <summary>
        /// The path claimed from the pool, kept so it can be released when the next path replaces
        /// it.
        /// </summary>
        private ABPath _calculatedPath;
        private UnitWalkModel _model = new UnitWalkModel();
        private readonly Queue<UnitWalkSegment> _pendingSegments = new Queue<UnitWalkSegment>();

        /// <summary>
        /// Walk clock in seconds; zero or less halts Tick. ResolvePath starts it at Time.time and
        /// Tick adds frame time, which matches the segment start times.
        /// </summary>
        private float _currentTime;

        /// <summary>
        /// Facing of the last segment sampled, kept so the unit goes on facing that way after it
        /// stops.
        /// </summary>
        private Vector3 _lastDirectionUsed = Vector3.zero;

        public bool TargetReached { get; private set; }

        public void Reset()
        {
            ResetSegments();
            // Removing before adding keeps exactly one subscription even if Reset is called
            // repeatedly.
            _seeker.pathCallback -= OnPathComplete;
            _seeker.pathCallback += OnPathComplete;
        }

        public void StartPathCalculation(Vector3 from, Vector3 target)
        {
            // Zeroes the clock so Tick leaves the transform alone until the new path resolves.
            ForceStopWalk();
            _seeker.StartPath(from, target);
        }

        public void Tick(float deltaTime, Transform targetPos)
        {
            if (_currentTime <= 0f) return;

            _currentTime += deltaTime;
            targetPos.position = GetPositionAt(_currentTime, targetPos.position);
            targetPos.LookAt(targetPos.position + _lastDirectionUsed);
        }

        private void OnPathComplete(Path _p)
        {
            ABPath p = _p as ABPath;

            if (p == null)
            {
                throw new Exception("This function only handles ABPaths, do not use special path types");
            }

            // Claiming holds the pooled path so it is not recycled while in use; each exit after
            // this either releases it or keeps it in _calculatedPath.
            p.Claim(this);

            if (p.error)
            {
                p.Release(this);
                return;
            }

            if (_calculatedPath != null)
            {
                _calculatedPath.Release(this);
            }

            _calculatedPath = p;

            ResolvePath(p.vectorPath);
        }

        public void ResolvePath(List<Vector3> pathPoints)
        {
            double totalTime = 0.0f;

            _currentTime = Time.time;

            ResetSegments();

            // With under two points no segment is made, but the clock already runs, so the first
            // Tick finds nothing and sets TargetReached.
            if (pathPoints.Count < 2) return;

            transform.position = pathPoints[0];
            Vector3 from = transform.position;
            // we calc from first
            for (int i = 1; i < pathPoints.Count; i++)
            {
                Vector3 to = pathPoints[i];
                // Example: at speed 2, points (0,0,0), (4,0,0), (4,0,6) give a leg starting at the
                // clock start lasting 2 s, then one starting 2 s later lasting 3 s.
                double tt = totalTime + ((to - from).magnitude / speedForPath); //calculated time to reach
                AddNewSegment(_currentTime + totalTime, from, (to - from).normalized, to);
                from = to;
                totalTime = tt;
            }
        }
        /// <summary>
        /// The read index is the segment being walked; the writer index is the next free slot.
        /// </summary>
        private int CurrentReadSegment { get; set; }
        private int CurrentWriterSegment { get; set; }

        private void ResetSegments()
        {
            for (int _i = 0; _i < UnitWalkModel.MAX_SEGMENTS; _i++)
            {
                if (!_segmentsCreated)
                {
                    _model.Segments[_i] = new UnitWalkSegment();
                }

                _model.Segments[_i].StartTime = -1;
            }
            _segmentsCreated = true;
            _pendingSegments.Clear();
            CurrentReadSegment = 0;
            CurrentWriterSegment = 0;
        }

        public Vector3 GetPosition(double currentTime, Vector3 actualPosition)
        {
            // Moves a fraction of the gap on each call, about 7% at 60 frames per second, easing
            // toward the sampled position.
            return Vector3.Lerp(actualPosition, GetPositionAt(currentTime, actualPosition), (Time.deltaTime * 4f));
        }

        public void AddNewSegment(double startTime, Vector3 from, Vector3 direction, Vector3 to)
        {
            // Once anything is queued, or the writer slot is still occupied, new segments go to
            // the queue so their order is kept.
            if (_pendingSegments.Count > 0 || _model.Segments[CurrentWriterSegment].StartTime != -1)
            {
                _pendingSegments.Enqueue(new UnitWalkSegment { StartTime = startTime, Start = from, Direction = direction, End = to, MaxTimeToReachEnd = (to - from).magnitude / speedForPath, Displacement = to - from });
                return;
            }
            _model.Segments[CurrentWriterSegment].StartTime = startTime;
            _model.Segments[CurrentWriterSegment].Start = from;
            _model.Segments[CurrentWriterSegment].Direction = direction;
            _model.Segments[CurrentWriterSegment].End = to;
            float distance = (to - from).magnitude;
            _model.Segments[CurrentWriterSegment].MaxTimeToReachEnd = distance / speedForPath;
            _model.Segments[CurrentWriterSegment].Displacement = to - from;
            CurrentWriterSegment = (CurrentWriterSegment + 1) % UnitWalkModel.MAX_SEGMENTS;
            // The writer has caught the reader, so the ring is full; later segments wait in the
            // queue until InvalidateActualSegment frees a slot.
            if (CurrentWriterSegment == CurrentReadSegment)
            {
                Debug.Log("#Character# CharacterGameplayModel: Overwriting segments");
            }
        }

        public Vector3 GetPositionAt(double networkTime, Vector3 defaultPosition)
        {
            UnitWalkSegment nextSegment = GetNextSegment();
            // Drops each segment whose successor has already started, so the current one is the
            // latest leg that has begun.
            while (nextSegment != null && nextSegment.StartTime < networkTime)
            {
                InvalidateActualSegment();
                nextSegment = GetNextSegment();
            }
            UnitWalkSegment currentSegment = GetCurrentSegment();
            // A segment stays in use for up to twice its duration: a 3 s leg starting at T is
            // followed until T+6 and held at its end after T+3. Outside that window, or with no
            // segment, the walk counts as done and the caller's position is returned.
            if (currentSegment != null && networkTime > currentSegment.StartTime && (networkTime - currentSegment.StartTime) < currentSegment.MaxTimeToReachEnd * 2)
            {
                _lastDirectionUsed = currentSegment.Direction;
                return currentSegment.GetPositionAt(networkTime);
            }
            TargetReached = true;
            return defaultPosition;
        }
        private UnitWalkSegment GetCurrentSegment()
        {
            if (_model.Segments[CurrentReadSegment].StartTime == -1)
            {
                return null;
            }
            return _model.Segments[CurrentReadSegment];
        }

        private UnitWalkSegment GetNextSegment()
        {
            if (_model.Segments[(CurrentReadSegment + 1) % UnitWalkModel.MAX_SEGMENTS].StartTime == -1)
            {
                return null;
            }
            return _model.Segments[(CurrentReadSegment + 1) % UnitWalkModel.MAX_SEGMENTS];
        }

        private void InvalidateActualSegment()
        {
            _model.Segments[CurrentReadSegment].StartTime = -1;
            CurrentReadSegment = (CurrentReadSegment + 1) % UnitWalkModel.MAX_SEGMENTS;
            if (_pendingSegments.Count > 0)
            {
                // A queued segment moves into the slot just freed, replacing the object stored
                // there.
                _model.Segments[CurrentWriterSegment] = _pendingSegments.Dequeue();
                CurrentWriterSegment = (CurrentWriterSegment + 1) % UnitWalkModel.MAX_SEGMENTS;
            }
        }

        public void ForceStopWalk()
        {
            _currentTime = 0f;
            TargetReached = false;
        }
    }

    public class UnitWalkModel
    {
        public const int MAX_SEGMENTS = 100;
        /// <summary>
        /// Entries stay null until ResetSegments fills them.
        /// </summary>
        public readonly UnitWalkSegment[] Segments = new UnitWalkSegment[MAX_SEGMENTS];
    }

    public class UnitWalkSegment
    {
        public double StartTime;
        public Vector3 Start;
        public Vector3 Direction;
        public Vector3 End;
        public double MaxTimeToReachEnd;
        public Vector3 Displacement;

        public Vector3 GetPositionAt(double time)
        {
            if (time < StartTime)
            {
                return Start;
            }
            // A zero-length leg gives zero duration, and a zero-length leg at zero speed gives
            // NaN; both stay at Start rather than divide by them.
            if (Double.IsNaN(MaxTimeToReachEnd) || MaxTimeToReachEnd == 0)
            {
                return Start;
            }
            if (time > StartTime + MaxTimeToReachEnd)
            {
                return End;
            }
            // Example: Start (0,0,0), Displacement (4,0,0) and duration 2 give (1,0,0) half a
            // second in.
            return Start + Displacement * ((float)(time - StartTime) / (float)MaxTimeToReachEnd);
        }
    }
}
