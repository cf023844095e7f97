/*
 * Moves every registered unit transform for the current frame by evaluating its walk segment at
 * one shared time value. Each job index reads the segment with the same index as its transform, so
 * segment slots and TransformAccessArray order must line up.
 */
namespace Zaltanix.UnitWalk
{
    using Unity.Collections;
    using UnityEngine;
    using UnityEngine.Jobs;

    public struct UnitWalkJob : IJobParallelForTransform
    {
        [ReadOnly]
        public NativeArray<UnitWalkSegment> segments;

        [ReadOnly]
        public float time;

        public void Execute(int index, TransformAccess transform)
        {
            var currentSegment = segments[index];

            // Slots with inUse of zero or less are free, and their transforms are left untouched.
            if (currentSegment.inUse <= 0)
            {
                return;
            }

            if (time < currentSegment.StartTime)
            {
                transform.position = currentSegment.Start;
                return;
            }

            // A NaN or zero duration would make the division below invalid, so the unit is held at
            // its start point.
            if (double.IsNaN(currentSegment.MaxTimeToReachEnd) || currentSegment.MaxTimeToReachEnd == 0)
            {
                transform.position = currentSegment.Start;
                return;
            }

            // Past the end time the unit snaps to End, which also keeps the interpolation factor
            // below within 0 to 1.
            if (time > currentSegment.StartTime + currentSegment.MaxTimeToReachEnd)
            {
                transform.position = currentSegment.End;
                return;
            }

            if (currentSegment.isCurve == 1)
            {
                // Quadratic Bezier with curvePivotPoint as the control point; at t = 0.5 the
                // position is 0.25·Start + 0.5·pivot + 0.25·End.
                float t = (float)(time - currentSegment.StartTime) / (float)currentSegment.MaxTimeToReachEnd;
                float omt = 1f - t;

                transform.position = omt * omt * currentSegment.Start + 2 * omt * t * currentSegment.curvePivotPoint + t * t * currentSegment.End;
                // The unit faces along the curve's derivative; the straight branch below leaves
                // rotation unchanged.
                transform.rotation = Quaternion.LookRotation(2 * (1 - t) * (currentSegment.curvePivotPoint - currentSegment.Start) + 2 * t * (currentSegment.End - currentSegment.curvePivotPoint));
            }
            else
            {
                // Moves by the elapsed fraction of the duration; halfway through, the unit is at
                // Start plus half of Displacement.
                transform.position =
                    currentSegment.Start +
                    currentSegment.Displacement * ((float)(time - currentSegment.StartTime) / (float)currentSegment.MaxTimeToReachEnd);
            }
        }
    }
}
