// Stand-in for UnityEngine (Unity engine): Random, random numbers in the engine's ranges.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _rng = new System.Random();

        // Min inclusive, max exclusive (min is returned when min >= max).
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive >= maxExclusive) return minInclusive;
            return _rng.Next(minInclusive, maxExclusive);
        }

        // Both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + value * (maxInclusive - minInclusive);
        }

        // Between 0 and 1, both inclusive.
        public static float value { get { return _rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); } }
    }
}
