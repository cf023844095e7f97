// Stand-in for EasyTouch (touch gesture input): the static gesture events and Raise, by which a host or test performs a gesture.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>What a gesture event reports.</summary>
    public class Gesture
    {
        public Vector2 startPosition;
        public Vector2 position;
        public float deltaPinch;
    }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void SwipeStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);
        public delegate void PinchHandler(Gesture gesture);
        public delegate void PinchInHandler(Gesture gesture);
        public delegate void PinchOutHandler(Gesture gesture);
        public delegate void PinchEndHandler(Gesture gesture);

        public static event SwipeStartHandler On_SwipeStart;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;
        public static event PinchHandler On_Pinch;
        public static event PinchInHandler On_PinchIn;
        public static event PinchOutHandler On_PinchOut;
        public static event PinchEndHandler On_PinchEnd;

        /// <summary>The gesture events a host or test can raise (there is no touch screen here).</summary>
        public enum GestureEvent
        {
            SwipeStart,
            Swipe,
            SwipeEnd,
            Pinch,
            PinchIn,
            PinchOut,
            PinchEnd
        }

        /// <summary>Sends the gesture to the subscribers of that event, as a finger on the screen would.</summary>
        public static void Raise(GestureEvent gestureEvent, Gesture gesture)
        {
            switch (gestureEvent)
            {
                case GestureEvent.SwipeStart: if (On_SwipeStart != null) On_SwipeStart(gesture); break;
                case GestureEvent.Swipe: if (On_Swipe != null) On_Swipe(gesture); break;
                case GestureEvent.SwipeEnd: if (On_SwipeEnd != null) On_SwipeEnd(gesture); break;
                case GestureEvent.Pinch: if (On_Pinch != null) On_Pinch(gesture); break;
                case GestureEvent.PinchIn: if (On_PinchIn != null) On_PinchIn(gesture); break;
                case GestureEvent.PinchOut: if (On_PinchOut != null) On_PinchOut(gesture); break;
                case GestureEvent.PinchEnd: if (On_PinchEnd != null) On_PinchEnd(gesture); break;
            }
        }
    }
}
