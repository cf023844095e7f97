/*
 * Runs walking for up to 2500 units. Each unit registers its transform to get a slot handle and
 * writes timed segments into that slot, and a parallel transform job moves all transforms from
 * those segments. The caller pairs StartJob, which advances the clock and schedules the job, with
 * EndJob, which completes it. ProcessEvents tells units when their segment has ended and applies
 * queued removals. Segments are edited in one native array and copied into a second before
 * scheduling, so edits made while the job runs don't touch the data it reads.
 */
namespace Zaltanix.UnitWalk
{
    using System.Collections.Generic;
    using Unity.Collections;
    using Unity.Jobs;
    using UnityEngine;
    using UnityEngine.Jobs;

    public class UnitWalkSystem
    {
        /// <summary>
        /// Size of both segment arrays and the transform array's initial capacity; handles index
        /// the segment arrays.
        /// </summary>
        public const int MAX_SIMULATENOUS_PEOPLE = 2500;

        private List<UnitWalkController> _activeUnits = new List<UnitWalkController>();
        private List<UnitWalkController> _unitsToRemove = new List<UnitWalkController>();
        private UnitWalkCache _unitWalkCache = new UnitWalkCache();

        private Dictionary<int, UnitWalkSegment> _pendentSegmentWrites = new Dictionary<int, UnitWalkSegment>();
        private NativeArray<UnitWalkSegment> _segments;
        /// <summary>
        /// Snapshot given to the job; StartJob refreshes it from _segments, so main-thread edits
        /// don't race the running job.
        /// </summary>
        private NativeArray<UnitWalkSegment> _segmentsNative;
        private TransformAccessArray _transforms;

        /// <summary>
        /// Next slot to hand out; it only ever increases, so each AddNewUnit uses up one slot for
        /// the system's lifetime, even across Reset.
        /// </summary>
        private int _segmentAssignedCounter;

        private JobHandle _unitJobHandle;

        private bool _initialized;
        private float _currentTime;

        /// <summary>
        /// Allocation happens once; later calls only set the clock, so existing slots and
        /// transforms are kept.
        /// </summary>
        public void Initialize(float startTime)
        {
            if (!_initialized)
            {
                _segments = new NativeArray<UnitWalkSegment>(MAX_SIMULATENOUS_PEOPLE, Allocator.Persistent);
                _segmentsNative = new NativeArray<UnitWalkSegment>(MAX_SIMULATENOUS_PEOPLE, Allocator.Persistent);
                _transforms = new TransformAccessArray(MAX_SIMULATENOUS_PEOPLE);

                _unitWalkCache.Initialize();
                _initialized = true;
            }

            _currentTime = startTime;
        }

        /// <summary>
        /// The returned handle is both the transform's index in the TransformAccessArray and its
        /// segment slot; for example, the third unit added gets handle 2.
        /// </summary>
        public int AddNewUnit(Transform visual)
        {
            _transforms.Add(visual);
            _segmentAssignedCounter++;

            return _segmentAssignedCounter - 1;
        }

        public float GetCurrentTime()
        {
            return _currentTime;
        }

        /// <summary>
        /// Reads the editable array, not the job snapshot, so it reflects writes made since the
        /// last StartJob.
        /// </summary>
        public UnitWalkSegment GetSegment(int handle)
        {
            return _segments[handle];
        }

        /// <summary>
        /// The change reaches the transform only after the next StartJob copies it into the job
        /// snapshot.
        /// </summary>
        public void SetSegment(int handle, UnitWalkSegment segment)
        {
            _segments[handle] = segment;
        }

        public void AddUnitActive(UnitWalkController unit)
        {
            _activeUnits.Add(unit);
        }

        /// <summary>
        /// Removal is queued until ProcessEvents, so a unit can call this from OnSegmentCompleted
        /// while _activeUnits is being iterated; units that are not active are ignored.
        /// </summary>
        public void RemoveUnitActive(UnitWalkController unit)
        {
            if (_activeUnits.Contains(unit))
            {
                _unitsToRemove.Add(unit);
            }
        }

        public void ProcessEvents()
        {
            foreach (var unit in _activeUnits)
            {
                // A unit that neither writes a later segment nor removes itself is notified again
                // on every call.
                if (_segments[unit.jobHandle].EndTime < _currentTime)
                {
                    unit.OnSegmentCompleted();
                }
            }

            // Applies removals queued during the loop above and by earlier RemoveUnitActive calls.
            while (_unitsToRemove.Count > 0)
            {
                _activeUnits.Remove(_unitsToRemove[0]);
                _unitsToRemove.RemoveAt(0);
            }
        }

        public void StartJob(float deltaTime)
        {
            // The clock advances before the snapshot, so the job evaluates positions at the new
            // time.
            _currentTime += deltaTime;

            foreach (var pendentSegmentWrite in _pendentSegmentWrites)
            {
                _segments[pendentSegmentWrite.Key] = pendentSegmentWrite.Value;
            }
            _pendentSegmentWrites.Clear();

            // EndJob must have completed the previous job before this copy overwrites the array
            // that job reads.
            _segments.CopyTo(_segmentsNative);

            var job = new UnitWalkJob()
            {
                segments = _segmentsNative,
                time = _currentTime
            };
            // The job writes the registered transforms on worker threads until EndJob completes
            // the handle.
            _unitJobHandle = job.Schedule(_transforms);
        }

        public void EndJob()
        {
            _unitJobHandle.Complete();
        }

        /// <summary>
        /// _initialized stays true after this, so Initialize will not reallocate and the system
        /// can't be used again.
        /// </summary>
        public void Finish()
        {
            _segments.Dispose();
            _segmentsNative.Dispose();
            _transforms.Dispose();
        }

        /// <summary>
        /// Stops every active unit and drops queued removals; slots, segments and the clock are
        /// kept.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < _activeUnits.Count; i++)
            {
                _activeUnits[i].ForceStopWalk();
            }

            _activeUnits = new List<UnitWalkController>();
            _unitsToRemove = new List<UnitWalkController>();
        }

        /// <summary>
        /// Cached walk models are keyed by a from and to pair of strings.
        /// </summary>
        public UnitWalkModel GetFromCache(string from, string to)
        {
            return _unitWalkCache.GetFromCache(from, to);
        }

        public void AddToCache(string from, string to, UnitWalkModel model)
        {
            _unitWalkCache.AddToCache(from, to, model);
        }
    }
}
