using zaltanix.input;
using UnityEngine;

namespace Host {
    // the features area's part of the start: the app going to the background, and the input filter that the
    // tutorial sets on the game's input module
    public static partial class Start {
        // moves the game server's clock on while the app is away (the server area's file)
        static partial void AdvanceServerClock(float seconds);

        // the app is paused for that long, as a player switching away and back: the game hears
        // OnApplicationPause(true)/OnApplicationFocus(false), real time passes with no frame, then it hears the return
        public static void Background(float seconds) {
            Engine.SetApplicationPaused(true);
            Engine.AdvanceRealTime(seconds);
            AdvanceServerClock(seconds);
            Engine.SetApplicationPaused(false);
            Engine.RunFrame(0);
        }

        // whether a tap on a UI object passes the filter of the game's input module (true when there is none)
        internal static bool InputFilterAllows(GameObject target) {
            FilteredInputModule inputModule = Object.FindObjectOfType<FilteredInputModule>();
            return inputModule == null || inputModule.FilterClick(target);
        }
    }
}
