// Stand-in for UnityEngine (Unity engine): Debug, logging to the console and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always false in this stub; Unity gives true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception)
        {
            string text = exception.GetType().Name + ": " + exception.Message;
            Emit(LogType.Exception, text, exception.StackTrace ?? "");
        }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Emit(type, text, type == LogType.Log ? "" : Environment.StackTrace);
        }

        private static readonly object _lock = new object();

        private static void Emit(LogType type, string text, string stackTrace)
        {
            lock (_lock)
            {
                string prefix = type == LogType.Log ? "" : "[" + type + "] ";
                Console.Out.WriteLine(prefix + text);
                // As the engine's player log: an exception with where it was thrown.
                if (type == LogType.Exception && stackTrace.Length > 0) Console.Out.WriteLine(stackTrace);
            }
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    /// <summary>
    /// Unity's LogType also has Assert = 1, which this stub lacks.
    /// </summary>
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }
}
