// Stand-in for UnityEngine (Unity engine): immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin) that draws nothing; the host may press a button by its label.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        // Labels the host asked to press: GUILayout.Button with that label returns true once, during the next OnGUI pass.
        public static readonly Queue<string> PendingPresses = new Queue<string>();
        private static readonly HashSet<string> _pressing = new HashSet<string>();
        private static readonly List<string> _drawnLabels = new List<string>();
        private static readonly List<string> _lastFrameLabels = new List<string>();

        public static GUISkin skin { get; set; } = new GUISkin();

        // Every label and button text drawn during the last frame's OnGUI.
        public static IReadOnlyList<string> LastFrameLabels { get { return _lastFrameLabels; } }

        internal static bool Pressed(string label)
        {
            Drawn(label);
            if (PendingPresses.Count > 0 && PendingPresses.Peek() == label) { PendingPresses.Dequeue(); _pressing.Add(label); }
            return _pressing.Remove(label);
        }

        internal static void Drawn(string text) { if (text != null) _drawnLabels.Add(text); }

        internal static void EndFrame()
        {
            _lastFrameLabels.Clear();
            _lastFrameLabels.AddRange(_drawnLabels);
            _drawnLabels.Clear();
        }

        internal static void ResetState()
        {
            PendingPresses.Clear();
            _pressing.Clear();
            _drawnLabels.Clear();
            _lastFrameLabels.Clear();
            skin = new GUISkin();
        }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Drawn(text); }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.Drawn(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
        /// <summary>
        /// Returns the given text unchanged; Unity's TextField returns what the user has typed.
        /// </summary>
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        /// <summary>
        /// Returns value as passed; Unity's Toggle flips it when the user clicks it.
        /// </summary>
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { GUI.Drawn(text); return value; }
        /// <summary>
        /// Returns value as passed and ignores both limits; Unity's slider returns the dragged
        /// value.
        /// </summary>
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static void Space(float pixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(string style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        /// <summary>
        /// Returns scrollPosition unchanged; Unity's BeginScrollView returns the position after the
        /// user scrolls.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
    }

    public sealed class GUILayoutOption { }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle button { get; set; } = new GUIStyle { alignment = TextAnchor.MiddleCenter };
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle box { get; set; } = new GUIStyle();
    }

    /// <summary>
    /// Only two members here; Unity's TextAnchor has nine, and these two keep Unity's values.
    /// </summary>
    public enum TextAnchor { MiddleLeft = 3, MiddleCenter = 4 }
}
