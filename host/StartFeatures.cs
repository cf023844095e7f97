using System.Globalization;
using System.Text;
using HedgehogTeam.EasyTouch;
using Zaltanix.IdleMarket.Utils;
using zaltanix.input;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host {
    // the part of the start with the app going to the background, the input filter that the
    // tutorial sets on the game's input module, the finger gestures that EasyTouch reports (swipe, pinch), and on
    // the screen where the world camera looks and which sounds play
    public static partial class Start {
        // a gesture lasts this many frames of this many seconds, then its glide has this long to end
        private const int GestureFrames = 10;
        private const float GestureFrameTime = 0.05f;
        private const float GestureSettleTime = 0.5f;

        // the app is paused for that long, as a player switching away and back: the game hears
        // OnApplicationPause(true)/OnApplicationFocus(false), real time passes with no frame, then it hears the return
        public static void Background(float seconds) {
            Engine.SetApplicationPaused(true);
            Engine.AdvanceRealTime(seconds);
            Engine.SetApplicationPaused(false);
            Engine.RunFrame(0);
        }

        // a finger moving dx, dy pixels across the screen, as EasyTouch reports it: the start, a move each frame, the end
        public static void Swipe(float dx, float dy) {
            Vector2 end = new Vector2(dx, dy);
            EasyTouch.Raise(EasyTouch.GestureEvent.SwipeStart, new Gesture { startPosition = Vector2.zero, position = Vector2.zero });
            for(int frame = 1; frame <= GestureFrames; frame++) {
                Engine.RunFrame(GestureFrameTime);
                EasyTouch.Raise(EasyTouch.GestureEvent.Swipe, new Gesture { startPosition = Vector2.zero, position = end * frame / GestureFrames });
            }
            EasyTouch.Raise(EasyTouch.GestureEvent.SwipeEnd, new Gesture { startPosition = Vector2.zero, position = end });
            Engine.RunFor(GestureSettleTime, GestureFrameTime);
        }

        // two fingers moving delta pixels apart (pinch out), or together when delta is below 0 (pinch in)
        public static void Pinch(float delta) {
            EasyTouch.GestureEvent move = delta < 0 ? EasyTouch.GestureEvent.PinchIn : EasyTouch.GestureEvent.PinchOut;
            for(int frame = 1; frame <= GestureFrames; frame++) {
                Engine.RunFrame(GestureFrameTime);
                EasyTouch.Raise(EasyTouch.GestureEvent.Pinch, new Gesture());
                EasyTouch.Raise(move, new Gesture { deltaPinch = Mathf.Abs(delta) / GestureFrames });
            }
            EasyTouch.Raise(EasyTouch.GestureEvent.PinchEnd, new Gesture());
            Engine.RunFor(GestureSettleTime, GestureFrameTime);
        }

        // the world camera's place and zoom, and every sound playing with its volume
        static partial void DescribeViewAndSound(StringBuilder screen) {
            CameraMovementController worldCamera = Object.FindObjectOfType<CameraMovementController>();
            if(worldCamera != null) {
                Vector3 position = worldCamera.transform.position;
                screen.Append("Camera\n  ").Append(worldCamera.name).Append(" at (").Append(Number(position.x)).Append(", ")
                      .Append(Number(position.y)).Append(", ").Append(Number(position.z)).Append(") size ")
                      .Append(Number(worldCamera.GetComponent<Camera>().orthographicSize)).Append('\n');
            }
            StringBuilder sounds = new StringBuilder();
            foreach(AudioSource source in Object.FindObjectsOfType<AudioSource>()) {
                if(source.isPlaying && source.clip != null) {
                    sounds.Append("  ").Append(source.name).Append(" \"").Append(source.clip.name).Append("\" volume ")
                          .Append(Number(source.volume)).Append('\n');
                }
            }
            if(sounds.Length > 0) {
                screen.Append("Audio\n").Append(sounds);
            }
        }

        private static string Number(float value) {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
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
