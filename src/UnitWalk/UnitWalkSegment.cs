/*
 * Describes one timed move of a unit from Start to End, straight or curved, as a plain struct so
 * it can be stored in the NativeArrays that UnitWalkJob reads. inUse and isCurve are ints used as
 * flags.
 */
namespace Zaltanix.UnitWalk
{
    using UnityEngine;

    public struct UnitWalkSegment
    {
        public int inUse;
        public int isCurve;

        public double StartTime;
        public Vector3 Start;
        public Vector3 Direction;

        public Vector3 End;
        public Vector3 curvePivotPoint;
        public double EndTime;
        public double MaxTimeToReachEnd;

        public Vector3 Displacement;

        /// <summary>
        /// Main-thread version of the job's straight-line evaluation: it returns Start before
        /// StartTime or when the duration is NaN or zero, returns End after the duration, and
        /// ignores isCurve.
        /// </summary>
        public Vector3 GetPositionAt(double time)
        {
            if (time < StartTime)
            {
                return Start;
            }

            if (double.IsNaN(MaxTimeToReachEnd) || MaxTimeToReachEnd == 0)
            {
                return Start;
            }

            if (time > StartTime + MaxTimeToReachEnd)
            {
                return End;
            }

            return Start + Displacement * ((float)(time - StartTime) / (float)MaxTimeToReachEnd);
        }
    }
}
