using zaltanix.input;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host {
    // the features area's part of the start: the app going to the background, and the input filter that the
    // tutorial sets on the game's input module
    public static partial class Start {
        // the app is paused for that long, as a player switching away and back: the game hears
        // OnApplicationPause(true)/OnApplicationFocus(false), real time passes with no frame, then it hears the return
        public static void Background(float seconds) {
            Engine.SetApplicationPaused(true);
            Engine.AdvanceRealTime(seconds);
            Engine.SetApplicationPaused(false);
            Engine.RunFrame(0);
        }

        // a click on a UI object (a button or a pointer-click handler) goes through the game's input module, whose
        // filter may drop it; a world object's OnMouseDown does not (the tappable world objects check the filter
        // themselves)
        static partial void FilterTap(GameObject target, ref bool allowed) {
            if(!allowed || (target.GetComponent<Button>() == null && target.GetComponent<IPointerClickHandler>() == null)) {
                return;
            }
            FilteredInputModule inputModule = Object.FindObjectOfType<FilteredInputModule>();
            if(inputModule != null && !inputModule.FilterClick(target)) {
                allowed = false;
            }
        }
    }
}
