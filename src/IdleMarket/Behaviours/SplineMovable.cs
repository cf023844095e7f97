/*
 * Move resets the progress and places the object on the first point. Each frame, Update spends
 * speed times frame time across the path's segments and sets the position on the curve. Finish
 * marks the end and calls the callback once. TeleportToLastPathNode ends a path early without
 * calling it.
 */
using System;
using UnityEngine;

namespace Zaltanix.IdleMarket.Behaviours
{
    /// <summary>
    /// Follows a smooth curve (Catmull-Rom) through the points of a path at a constant speed, facing
    /// where it goes, and reports the end of the path once.
    /// </summary>
    public class SplineMovable : MonoBehaviour
    {
        /// <summary>
        /// World units per second, spent along the straight length of each segment.
        /// </summary>
        [SerializeField] private float _movementSpeed = 8f;

        private Action _onFinished;
        /// <summary>
        /// Index of the segment from CurrentPath[i] to CurrentPath[i+1]; it restarts at 0 on each
        /// Move.
        /// </summary>
        private int _segmentIndex;
        /// <summary>
        /// Fraction of the current segment covered, from 0 to 1.
        /// </summary>
        private float _segmentProgress;

        public Vector3[] CurrentPath { get; private set; }
        /// <summary>
        /// True before any Move, so Update does nothing until a path is given.
        /// </summary>
        public bool HasFinishedPath { get; private set; } = true;

        /// <summary>
        /// Starts at the first point of the path. A path of less than two points ends at once.
        /// </summary>
        public void Move(Vector3[] path, Action onFinished)
        {
            CurrentPath = path;
            _onFinished = onFinished;
            _segmentIndex = 0;
            _segmentProgress = 0;
            HasFinishedPath = false;

            // For a null or empty path the callback runs at once and the object stays where it is.
            if (path == null || path.Length == 0)
            {
                Finish();
                return;
            }

            transform.position = path[0];
            if (path.Length < 2)
            {
                Finish();
            }
        }

        /// <summary>
        /// Places the object on the last point of the current path and stops there, without
        /// reporting the end of the path.
        /// </summary>
        public void TeleportToLastPathNode()
        {
            if (CurrentPath != null && CurrentPath.Length > 0)
            {
                transform.position = CurrentPath[CurrentPath.Length - 1];
            }

            // The callback is dropped, so no later Finish can call it for this path.
            _onFinished = null;
            HasFinishedPath = true;
        }

        private void Update()
        {
            if (HasFinishedPath || CurrentPath == null)
            {
                return;
            }

            // This frame's distance, e.g. speed 8 at 0.5 s gives 4 units, which the loop may
            // spread over several segments.
            float distance = _movementSpeed * Time.deltaTime;
            while (distance > 0 && !HasFinishedPath)
            {
                Vector3 from = CurrentPath[_segmentIndex];
                Vector3 to = CurrentPath[_segmentIndex + 1];
                float length = Vector3.Distance(from, to);
                // The straight length still ahead on this segment, e.g. length 10 at progress 0.8
                // leaves 2, so 4 units finish it and carry 2 into the next.
                float left = (1f - _segmentProgress) * length;

                // A zero-length segment leaves nothing ahead, so it is skipped without using
                // distance and without the division below.
                if (length <= 0f || distance >= left)
                {
                    distance -= left;
                    _segmentIndex++;
                    _segmentProgress = 0;
                    // Past the last segment the object is put exactly on the last point, whatever
                    // distance is left.
                    if (_segmentIndex >= CurrentPath.Length - 1)
                    {
                        transform.position = CurrentPath[CurrentPath.Length - 1];
                        Finish();
                    }
                    continue;
                }

                // Progress is the share of the straight length covered, e.g. 2 more units on a
                // 5-unit segment add 0.4.
                _segmentProgress += distance / length;
                distance = 0;
            }

            if (!HasFinishedPath)
            {
                Vector3 previous = transform.position;
                transform.position = GetPointOnCurve(_segmentIndex, _segmentProgress);
                Vector3 direction = transform.position - previous;
                // Very small moves keep the previous facing instead of turning toward a vector
                // with no direction.
                if (direction.sqrMagnitude > 0.0001f)
                {
                    transform.rotation = Quaternion.LookRotation(direction);
                }
            }
        }

        private Vector3 GetPointOnCurve(int segment, float t)
        {
            Vector3 p1 = CurrentPath[segment];
            Vector3 p2 = CurrentPath[segment + 1];
            // At either end the missing neighbour is the endpoint itself, so the curve still
            // starts at p1 and ends at p2.
            Vector3 p0 = segment > 0 ? CurrentPath[segment - 1] : p1;
            Vector3 p3 = segment + 2 < CurrentPath.Length ? CurrentPath[segment + 2] : p2;

            float t2 = t * t;
            float t3 = t2 * t;
            // Uniform Catmull-Rom form: at t = 0 it reduces to p1 and at t = 1 to p2.
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 +
                           (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        private void Finish()
        {
            HasFinishedPath = true;
            // The callback is cleared before it is called, so it runs only once, and a Move made
            // inside it keeps its new callback.
            Action onFinished = _onFinished;
            _onFinished = null;
            onFinished?.Invoke();
        }
    }
}
