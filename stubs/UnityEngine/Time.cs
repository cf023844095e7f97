// Stand-in for UnityEngine (Unity engine): Time, simulated time that the frame loop advances.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Unity reads the real clock; here it moves only by Advance and AdvanceRealTime.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt;
            time += dt;
            realtimeSinceStartup += dt;
        }

        internal static void AdvanceRealTime(float seconds) { realtimeSinceStartup += seconds; }

        internal static void ResetState()
        {
            time = deltaTime = realtimeSinceStartup = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
