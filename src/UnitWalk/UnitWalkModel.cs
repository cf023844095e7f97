/*
 * Holds a fixed array of 250 walk segments with separate read and write indices, plus a flag for
 * using curved paths.
 */
namespace Zaltanix.UnitWalk
{
    public class UnitWalkModel
    {
        public bool useCurves;

        public const int MAX_SEGMENTS = 250;
        public readonly UnitWalkSegment[] Segments = new UnitWalkSegment[MAX_SEGMENTS];
        public int CurrentReadSegment;
        public int CurrentWriterSegment;
    }
}
