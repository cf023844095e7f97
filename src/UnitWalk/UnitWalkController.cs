/*
 * Moves a unit along a path by turning waypoints into timed straight and curved segments kept in a
 * ring buffer, and hands the current segment to a shared walk system through a per-unit job
 * handle. A path comes from the Seeker's asynchronous A* search, from a route cache in the walk
 * system keyed by point names, or straight from a caller's list of points. Initialize must run
 * first: it reserves the handle, clears the buffer and hooks the Seeker callback. Once a path is
 * written, StartWalk pushes its first segment and registers the unit as active. OnSegmentCompleted
 * then advances the read index and either pushes the next segment or ends the path.
 */
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Zaltanix.UnitWalk
{
    public class UnitWalkController : MonoBehaviour
    {
        /// <summary>
        /// Holds the segment ring buffer with its read and write indices; ResolvePath passes it to
        /// the walk system's route cache, and OnPathcompleteFromCache reads cached segments back
        /// into it.
        /// </summary>
        private UnitWalkModel _model = new UnitWalkModel();
    
        // Cache
        [SerializeField]
        Seeker _seeker;
        /// <summary>
        /// Stays -1 until Initialize reserves a slot; every segment pushed to the walk system is
        /// stored under this handle.
        /// </summary>
        private int _myJobHandle = -1;
        public int jobHandle{ get => _myJobHandle; }
    
        /// <summary>
        /// Segment duration is distance divided by this speed, e.g. a 7-unit leg at speed 3.5 lasts
        /// 2 time units.
        /// </summary>
        public float speedForPath;
    
        /// <summary>
        /// Set at the end of the first Initialize, so the handle is reserved once and ResetSegments
        /// allocates new segment structs only before that.
        /// </summary>
        bool _initialized;
    
        // Pathfinding
        ABPath _calculatedPath;
        UnitWalkSystem _unitWalkSystem;
        IUnitWalkEvents _eventReceiver;
    
        // Cache
        protected const float _angleToSetAsCurve = 5f;
        /// <summary>
        /// Distance before and after a corner where a curve begins and ends; corners sharper than
        /// _angleToSetAsCurve degrees get one.
        /// </summary>
        protected const float _curveTurnDistance = 1.4f;
        public const bool ENABLE_CURVE = true;
        public const bool DISABLE_CURVE = false;
    
        /// <summary>
        /// Route cache key; an empty name means the path is neither looked up in the cache nor
        /// saved to it.
        /// </summary>
        string _pointFromName;
        string _pointToName;

        private Transform _visualUnit;

        /// <summary>
        /// Kept so FinishInstantly can snap the unit to the end of its path and face it along the
        /// final leg.
        /// </summary>
        private Vector3 _lastPointInPath;
        private Vector3 _lastDirectionInPath;

        /// <summary>
        /// While true, the next Seeker result goes to _manualPathCalculationCallback, and
        /// MoveWithPathfinding returns without doing anything.
        /// </summary>
        private bool _isManualPathCalculating;
        private Action<List<Vector3>> _manualPathCalculationCallback;

        /// <summary>
        /// Can be called again to reuse the unit, since the job handle is reserved only on the
        /// first call; enableCurves can only switch curves on, so passing false keeps any earlier
        /// setting.
        /// </summary>
        public void Initialize(UnitWalkSystem unitWalkSystem, Transform visualUnit, IUnitWalkEvents eventReceiver, bool enableCurves = false)
        {
            _unitWalkSystem = unitWalkSystem;
            _eventReceiver = eventReceiver;
            _visualUnit = visualUnit;

            // Reserves a job handle to be reused along the entire game
            if (!_initialized)
            {
                _myJobHandle = unitWalkSystem.AddNewUnit(visualUnit);
            }

            ResetPathfinding();

            if(enableCurves)
            {
                _model.useCurves = true;
            }

            _initialized = true;
        }

        /// <summary>
        /// Pathfinding (A*) needs to be reset all times the unit needs to reach a new destination
        /// </summary>
        void ResetPathfinding()
        {
            // Marks the native copy of this unit's segment unused before the local buffer is
            // cleared.
            UnitWalkSegment segment = _unitWalkSystem.GetSegment(_myJobHandle);
            segment.inUse = 0;
            _unitWalkSystem.SetSegment(_myJobHandle, segment);

            ResetSegments();

            if (_seeker != null)
            {
                // Removing before adding keeps a repeated Initialize from subscribing the callback
                // twice.
                _seeker.pathCallback -= OnPathCalculationCompleted;
                _seeker.pathCallback += OnPathCalculationCompleted;
            }
        }

        /// <summary>
        /// The result arrives through OnPathCalculationCompleted, which routes it to
        /// OnManualPathCalculationFinished because the flag is set.
        /// </summary>
        public void CalculatePath(Vector3 startPoint, Vector3 endPoint, Action<List<Vector3>> onPathCalculated)
        {
            _isManualPathCalculating = true;
            _manualPathCalculationCallback = onPathCalculated;

            _seeker.StartPath(startPoint, endPoint);
        }

        private void OnManualPathCalculationFinished(Path path)
        {
            _isManualPathCalculating = false;

            // Hands the raw waypoint list to the caller; no segments are written and the unit does
            // not walk it.
            _manualPathCalculationCallback?.Invoke(path.vectorPath);
        }

        /// <summary>
        /// This activates the Pathfinding mechanism (it's asynchronous since it uses thread/ jobs
        /// </summary>
        public void MoveWithPathfinding(Vector3 fromPoint, Vector3 targetPoint, string from = "", string to = "")
        {
            if (_isManualPathCalculating)
                return;

            // Stops the current walk and resets both buffer indices to 0, so the new path is
            // written from slot 0.
            ForceStopWalk();

            _pointFromName = from;
            _pointToName = to;

            // A cache hit rebuilds the walk at once and skips the asynchronous search.
            if (from != "")
            {
                var cacheModel = _unitWalkSystem.GetFromCache(from, to);

                if (cacheModel != null)
                {
                    OnPathcompleteFromCache(cacheModel);
                    return;
                }
            }


            // Cancels any pending request so that only the result for this target reaches the
            // callback.
            _seeker.CancelCurrentPathRequest();
            _seeker.StartPath(fromPoint, targetPoint);
        }

        /// <summary>
        /// Set the segment recently calculated to the native system
        /// </summary>
        /// <param name="segment"></param>
        void SetNativeSegment(UnitWalkSegment segment)
        {
            _unitWalkSystem.SetSegment(_myJobHandle, segment);
        }

        /// <summary>
        /// This is set into the Seeker and gets called by it after the pathfinding
        /// </summary>
        /// <param name="_p"></param>
        void OnPathCalculationCompleted(Path _p)
        {
            if (_isManualPathCalculating)
            {
                OnManualPathCalculationFinished(_p);
                return;
            }

            ABPath p = _p as ABPath;

            if (p == null) throw new Exception("This function only handles ABPaths, do not use special path types");

            // Claiming keeps the Seeker's pool from recycling the path while it is stored; each
            // claim is matched by a release, either on error or when the next path replaces it.
            p.Claim(this);

            if (p.error)
            {
                p.Release(this);
                return;
            }

            // Release the last path
            if (_calculatedPath != null)
                _calculatedPath.Release(this);
            _calculatedPath = p;

            ResolvePath(p.vectorPath);

            StartWalk();
        }

        /// <summary>
        /// The direction event fires for the first segment before it is pushed to the walk system
        /// and the unit is marked active.
        /// </summary>
        void StartWalk()
        {
            // Notify everyone who cares about walk segments (changes of direction)
            _eventReceiver.OnSegmentCompleted(GetCurrentSegment().Direction);

            SetNativeSegment(GetCurrentSegment());

            _unitWalkSystem.AddUnitActive(this);
        }

        /// <summary>
        /// Replays cached segments in order, stopping at the first slot not in use, and restamps
        /// their times to start at Time.time using the current speedForPath.
        /// </summary>
        void OnPathcompleteFromCache(UnitWalkModel cacheModel)
        {
            float startTime = Time.time;

            _model.CurrentReadSegment = 0;
            _model.CurrentWriterSegment = 0;
        
            for(int i = 0; i < UnitWalkModel.MAX_SEGMENTS; i++)
            {
                var segment = cacheModel.Segments[i];

                if (segment.inUse != 1)
                {
                    break;
                }

                // Example: a 6-unit segment at speed 3 lasts 2, so it runs from startTime to
                // startTime+2, and the next segment starts at that end time.
                var dur = (segment.End - segment.Start).magnitude / speedForPath;
                var end = startTime + dur;

                segment.StartTime = startTime;
                segment.EndTime = end;
                segment.MaxTimeToReachEnd = end - startTime;

                startTime = end;

                // model walk
                _model.Segments[i] = segment;

                _lastPointInPath = segment.End;
                _lastDirectionInPath = segment.Direction;

                // The write index moves with each copied segment, as it does in AddNewSegment, so
                // the buffer looks freshly written.
                _model.CurrentWriterSegment = (_model.CurrentWriterSegment + 1) % UnitWalkModel.MAX_SEGMENTS;
            }

            StartWalk();
        }

        /// <summary>
        /// Clears the route names so the path is not cached; unlike MoveWithPathfinding it does not
        /// reset the buffer, so segments are written from the current write index.
        /// </summary>
        public void MoveWithPath(List<Vector3> pathPoints)
        {
            if (_seeker != null)
            {
                _seeker.CancelCurrentPathRequest();
            }

            _pointFromName = "";
            _pointToName = "";

            ResolvePath(pathPoints);
            StartWalk();
        }

        Vector3 CalculateInTurnPoint(Vector3 a, Vector3 b, float turnDistance)
        {
            // Returns the point turnDistance along a→b, measured from a.
            var direction = (b - a).normalized;
            var turnPoint = a + direction * turnDistance;

            return turnPoint;
        }

        Vector3 CalculateOutTurnPoint(Vector3 a, Vector3 b, float turnDistance)
        {
            // Returns the point turnDistance before b on the a→b line.
            var direction = (b - a).normalized;
            var turnPoint = b - direction * turnDistance;

            return turnPoint;
        }

        /// <summary>
        /// Builds segments back to back, starting at the walk system's current time; with fewer
        /// than two points it writes nothing and does not move the unit.
        /// </summary>
        void ResolvePath(List<Vector3> pathPoints)
        {
            double accumulatedDuration = 0;
            float now = _unitWalkSystem.GetCurrentTime();

            if (pathPoints.Count < 2)
            {
                return;
            }

            // Places the unit at the first waypoint so the first segment starts where the unit
            // actually is.
            transform.position = pathPoints[0];

            int i = 0;
            var currentPosition = pathPoints[0];
            while (i < pathPoints.Count - 1)
            {
                var curveCreated = false;
                var p = pathPoints[i + 1];

                if (_model.useCurves && (i + 2) < pathPoints.Count)
                {
                    var n = pathPoints[i + 2];

                    var nodeDir = (p - currentPosition).normalized;
                    var nodeNextDir = (n - p).normalized;

                    float angle = Mathf.Abs(Vector3.Angle(nodeDir, nodeNextDir));

                    // Example: points (0,0,0), (10,0,0) and (10,0,10) turn 90°, which is above 5°,
                    // so the path gets a straight leg to (8.6,0,0) and a curve to (10,0,1.4)
                    // pivoting on (10,0,0). The walk then continues straight from (10,0,1.4) to
                    // (10,0,10).
                    if (angle > _angleToSetAsCurve)
                    {
                        curveCreated = true;

                        var outTurnpoint = CalculateOutTurnPoint(currentPosition, p, _curveTurnDistance);
                        var inTurnpoint = CalculateInTurnPoint(p, n, _curveTurnDistance);

                        accumulatedDuration += AddNewSegment(now + accumulatedDuration, currentPosition, outTurnpoint, false, Vector3.zero);
                        accumulatedDuration += AddNewSegment(now + accumulatedDuration, outTurnpoint, inTurnpoint, true, p);
                        
                        currentPosition = inTurnpoint;
                        // The index moves past the corner only once; the leg from the corner's
                        // in-turn point to the next waypoint is built on the next pass.
                        i++;
                    }
                }

                // Used when curves are off, when p is the last corner, or when the turn is too
                // slight.
                if (!_model.useCurves || !curveCreated)
                {
                    accumulatedDuration += AddNewSegment(now + accumulatedDuration, currentPosition, p, false, Vector3.zero);
                    currentPosition = p;
                    i++;
                }
            }

            _lastPointInPath = pathPoints[pathPoints.Count - 1];
            // The final facing comes from the last two raw waypoints, not from any curve built
            // near them.
            _lastDirectionInPath = (pathPoints[pathPoints.Count - 1] - pathPoints[pathPoints.Count - 2]).normalized;

            // Save Cache
            if (_pointFromName != "")
            {
                _unitWalkSystem.AddToCache(_pointFromName, _pointToName, _model);
            }
        }

        void ResetSegments()
        {
            // StartTime -1 marks a slot as empty; GetCurrentSegment and GetNextSegment test for
            // this value.
            for (var i = 0; i < UnitWalkModel.MAX_SEGMENTS; i++)
            {
                // We save some memory if the struct was never set
                if (!_initialized)
                {
                    _model.Segments[i] = new UnitWalkSegment();
                }

                _model.Segments[i].StartTime = -1;
                _model.Segments[i].inUse = 0;
                _model.Segments[i].isCurve = 0;
            }
            _model.CurrentReadSegment = 0;
            _model.CurrentWriterSegment = 0;
        }

        /// <summary>
        /// Writes at the write index and returns the duration so callers can chain start times.
        /// Example: a leg from (0,0,0) to (3,0,4) is 5 units long, so at speed 2 it lasts 2.5 and
        /// ends at startTime+2.5.
        /// </summary>
        double AddNewSegment(double startTime, Vector3 from, Vector3 to, bool isCurve, Vector3 curvePivotPoint)
        {
            var direction = (to - from).normalized;
            _model.Segments[_model.CurrentWriterSegment].inUse = 1;
            _model.Segments[_model.CurrentWriterSegment].StartTime = startTime;
            _model.Segments[_model.CurrentWriterSegment].Start = from;
            _model.Segments[_model.CurrentWriterSegment].Direction = direction;
            _model.Segments[_model.CurrentWriterSegment].End = to;
            _model.Segments[_model.CurrentWriterSegment].isCurve = isCurve ? 1 : 0;
            _model.Segments[_model.CurrentWriterSegment].curvePivotPoint = curvePivotPoint;

            float dist = (to - from).magnitude;

            _model.Segments[_model.CurrentWriterSegment].MaxTimeToReachEnd = dist / speedForPath;
            _model.Segments[_model.CurrentWriterSegment].Displacement = to - from;

            double duration = _model.Segments[_model.CurrentWriterSegment].MaxTimeToReachEnd;
            _model.Segments[_model.CurrentWriterSegment].EndTime = startTime + duration;

            _model.CurrentWriterSegment = ((_model.CurrentWriterSegment + 1) % UnitWalkModel.MAX_SEGMENTS);

            // By the time the writer reaches the reader, the slot has already been written; the
            // log only reports it.
            if (_model.CurrentWriterSegment == _model.CurrentReadSegment)
            {
                Debug.LogError("#Character# CharacterGameplayModel: Overwriting segments");
            }

            return duration;
        }

        UnitWalkSegment GetCurrentSegment()
        {
            // An empty slot returns a default segment whose inUse is 0, which OnSegmentCompleted
            // reads as the end of the path.
            if (_model.Segments[_model.CurrentReadSegment].StartTime == -1)
            {
                return new UnitWalkSegment();
            }
            return _model.Segments[_model.CurrentReadSegment];
        }

        UnitWalkSegment GetNextSegment()
        {
            if (_model.Segments[(_model.CurrentReadSegment + 1) % UnitWalkModel.MAX_SEGMENTS].StartTime == -1)
            {
                return new UnitWalkSegment();
            }
            return _model.Segments[(_model.CurrentReadSegment + 1) % UnitWalkModel.MAX_SEGMENTS];
        }

        /// <summary>
        /// This is called after a segment is completed
        /// </summary>
        void InvalidateActualSegment()
        {
            
            // Frees the finished slot so the writer can reuse it, then moves the reader to the
            // following slot.
            _model.Segments[_model.CurrentReadSegment].StartTime = -1;
            _model.Segments[_model.CurrentReadSegment].inUse = 0;
            _model.CurrentReadSegment = (_model.CurrentReadSegment + 1) % UnitWalkModel.MAX_SEGMENTS;
        }

        public void ForceStopWalk()
        {
            _unitWalkSystem.RemoveUnitActive(this);
            ResetSegments();
            // After the reset, slot 0 is empty, so pushing it tells the walk system that this unit
            // has no segment in use.
            SetNativeSegment(_model.Segments[0]);
        }

        /// <summary>
        /// This callback gets called everytime a segment is completed
        /// </summary>
        public void OnSegmentCompleted()
        {
            InvalidateActualSegment();
        
            UnitWalkSegment nextSegment = GetCurrentSegment();
            // The slot after the finished one being unused means the path has ended: the unit
            // leaves the active set, its buffer is cleared and OnPathCompleted fires.
            if (nextSegment.inUse == 0)
            {
                _unitWalkSystem.RemoveUnitActive(this); //True because all paths ends when the use of the last path is 0
                ResetSegments();
                _eventReceiver.OnPathCompleted();
            } else 
            {
                _eventReceiver.OnSegmentCompleted(_model.Segments[_model.CurrentReadSegment].Direction);
            }

            // Pushes either the next segment or the empty default one, which leaves the native
            // segment marked unused.
            SetNativeSegment(nextSegment);
        }

        public void FinishInstantly(bool fireEvents)
        {
            // Snaps the visual to the path end, then stops the walk; the direction event makes the
            // unit face along the final leg, and the completion event fires only when fireEvents
            // is true.
            _visualUnit.position = _lastPointInPath;
            ForceStopWalk();

            _eventReceiver.OnSegmentCompleted(_lastDirectionInPath);

            if (fireEvents)
            {
                _eventReceiver.OnPathCompleted();
            }
        }
    }
}
