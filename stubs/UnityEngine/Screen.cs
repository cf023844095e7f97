// Stand-in for UnityEngine (Unity engine): Screen (a simulated portrait phone screen), Input (nothing pressed), SystemInfo and other device state.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width and height are read-only; here both can be set, and ResetState puts
        /// them back to 1080 by 1920.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;

        internal static void ResetState() { width = 1080; height = 1920; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetMouseButtonDown(int button) { return false; }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "Headless"; } }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }

    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
