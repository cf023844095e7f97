/*
 * Static immediate-mode GUILayout helpers that draw the in-game editor's menu controls. Each field
 * helper draws a label and an input in one row and returns the possibly edited value. The caller
 * must call it on every GUI pass and keep the returned value for the next one. Collapsible
 * sections need StartCollapse and EndCollapse in matching pairs. The list pickers keep their open
 * state in a ref flag owned by the caller. Slider and BackButton depend on the GameEditor
 * singleton, for the menu width and for popping the current menu.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.Events;

namespace zaltanix.gameeditor {
    public class GameEditorUI {
        /// <summary>
        /// Draws an empty box as a horizontal divider; the three variants differ only in height.
        /// </summary>
        public static void SeparatorWide() {
            GUILayout.Box ("", GUILayout.MinHeight(16), GUILayout.Height(10));
        }

        public static void SeparatorMedium() {
            GUILayout.Box ("", GUILayout.MinHeight(10), GUILayout.Height(8));
        }

        public static void SeparatorThin() {
            GUILayout.Box ("", GUILayout.MinHeight(6), GUILayout.Height(4));
        }

        public static string TextField(string label, string val) {
            GUILayout.BeginHorizontal ();
            GUILayout.Label (label);
            // Null is shown and returned as an empty string unless the user types something.
            if (val == null) val = "";
            string r = GUILayout.TextField (val);
            GUILayout.EndHorizontal ();
            return r;
        }

        public static int IntField(string label, int val) {
            GUILayout.BeginHorizontal ();
            GUILayout.Label (label);
            int r;
            // Every character other than a digit or a minus sign is removed before parsing, and
            // the old value is kept when parsing fails. Example: "12a3" gives 123, while "1-2"
            // does not parse and returns val.
            if (!int.TryParse(Regex.Replace(GUILayout.TextField(val.ToString()), @"[^-0-9]", ""), out r))
                r = val;
            GUILayout.EndHorizontal ();
            return r;
        }

        public static float FloatField(string label, float val) {
            GUILayout.BeginHorizontal ();
            GUILayout.Label (label);
            float r;
            // Shown in invariant culture with at least one decimal, so 2 displays as "2.0". Input
            // keeps only digits, minus signs and dots, is parsed invariantly, and falls back to
            // val on failure.
            if (!float.TryParse(Regex.Replace(GUILayout.TextField(val.ToString("#.0######", CultureInfo.InvariantCulture)), @"[^-0-9.]", ""), NumberStyles.Float, CultureInfo.InvariantCulture, out r))
                r = val;
            GUILayout.EndHorizontal ();
            return r;
        }

        public static bool Toggle(string label, bool val) {
            GUILayout.BeginHorizontal ();
            GUILayout.Label (label);
            bool s = GUILayout.Toggle (val, "");
            GUILayout.EndHorizontal ();
            return s;
        }

        /// <summary>
        /// Opens a boxed, indented section and returns the open state, toggled if the header was
        /// clicked. Every call must be followed by EndCollapse, which closes the three groups
        /// opened here, whether or not the caller draws any content.
        /// </summary>
        public static bool StartCollapse(string label, bool open) {
            string arrow = "";
            if (open) {
                arrow = "▼ " + label;
            } else {
                arrow = "▷ " + label;
            }

            GUILayout.BeginVertical("box");
            // This changes the shared skin, so centered alignment is restored right after the
            // header button so other buttons keep centered text.
            GUI.skin.button.alignment = TextAnchor.MiddleLeft;

            if (GUILayout.Button(arrow)) {
                open = !open;
            }

            GUI.skin.button.alignment = TextAnchor.MiddleCenter;
            GUILayout.BeginHorizontal();
            GUILayout.Space(12);
            GUILayout.BeginVertical();

            return open;
        }

        public static void EndCollapse() {
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Finds the index of curPickString, using 0 when it is not found, and returns the name
        /// chosen by the int overload. enumNames must not be empty, because an entry is always
        /// indexed.
        /// </summary>
        public static string ListPicker(string label, string curPickString, string[] enumNames, ref bool isOpen) {
            int eLength = enumNames.Length;

            int curPick = 0;
            for (int ni=0; ni<eLength; ni++) {
                if (curPickString == enumNames[ni]) {
                    curPick = ni;
                    break;
                }
            }

            curPick = ListPicker(label, curPick, enumNames, ref isOpen);

            return enumNames[curPick];
        }

        /// <summary>
        /// An out-of-range index is reset to 0. The header button shows the current choice and
        /// toggles isOpen. While open, every entry is listed with " &gt; " beside the current one;
        /// clicking an entry selects it and closes the list. isOpen is passed by ref so the caller
        /// keeps the state between GUI passes.
        /// </summary>
        public static int ListPicker(string label, int curPick, string[] enumNames, ref bool isOpen) {
            int eLength = enumNames.Length;
            if (curPick >= eLength) curPick = 0;
            if (curPick < 0) curPick = 0;

            GUILayout.BeginVertical("box");

            GUILayout.BeginHorizontal();
            GUILayout.Label(label);
            if (GUILayout.Button(enumNames[curPick])) {
                isOpen = !isOpen;
            }
            GUILayout.EndHorizontal();

            if (isOpen) {
                GUI.skin.button.alignment = TextAnchor.MiddleLeft;

                for (int i= 0; i < eLength; i++) {

                    GUILayout.BeginHorizontal();
                    var click = " - ";
                    if (i == curPick) click = " > ";
                    GUILayout.Label(click);
                    bool clickbtn = GUILayout.Button(enumNames[i]);
                    GUILayout.EndHorizontal();

                    if (clickbtn) {
                        curPick = i;
                        isOpen = false;
                    }

                }


                GUI.skin.button.alignment = TextAnchor.MiddleCenter;
            }

            GUILayout.EndVertical();

            return curPick;
        }

        public static float Slider(string label, float val, float minVal, float maxVal) {
            // The value label is 20% of the menu width, which is 50 pixels with the default width
            // of 250.
            GameEditorSettings s = GameEditor.instance.settings;
            GUILayout.BeginVertical("box");
            GUILayout.BeginHorizontal();
            GUILayout.Label (label);
            GUILayout.Label (val.ToString("0.000"), GUILayout.Width(s.menuWidth * 0.2f));
            GUILayout.EndHorizontal();
            float s2 = GUILayout.HorizontalSlider(val, minVal, maxVal);
            GUILayout.EndVertical();
            return s2;
        }

        /// <summary>
        /// Returns true only on the GUI pass in which the click popped the current menu.
        /// </summary>
        public static bool BackButton() {
            if (GUILayout.Button("Back")) {
                GameEditor.instance.PopMenu();
                return true;
            }
            return false;
        }
    }
}
