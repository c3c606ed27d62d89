// Stand-in for EasyTouch 5 (HedgehogTeam.EasyTouch.EasyTouch): its static gesture events, raised by the host.

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch
    {
        public delegate void GestureHandler(Gesture gesture);

        /// <summary>
        /// Empty in this stub, unlike EasyTouch, whose directions include Left, Right, Up and Down.
        /// </summary>
        public enum SwipeDirection
        {
        }

        /// <summary>Stand-in only: names each event for Raise.</summary>
        public enum EventKind
        {
            TouchStart,
            TouchDown,
            TouchUp
        }

        public static event GestureHandler On_TouchStart;
        public static event GestureHandler On_TouchDown;
        public static event GestureHandler On_TouchUp;
        public static event GestureHandler On_DragStart;
        public static event GestureHandler On_Drag;
        public static event GestureHandler On_DragEnd;
        public static event GestureHandler On_SwipeStart;
        public static event GestureHandler On_Swipe;
        public static event GestureHandler On_SwipeEnd;
        public static event GestureHandler On_DoubleTap;
        public static event GestureHandler On_TouchStart2Fingers;
        public static event GestureHandler On_PinchIn;
        public static event GestureHandler On_PinchOut;
        public static event GestureHandler On_PinchEnd;

        /// <summary>
        /// Empty here, as is SetEnablePinch: EasyTouch turns twist and pinch recognition on or off,
        /// this stub ignores the flag.
        /// </summary>
        public static void SetEnableTwist(bool enable)
        {
        }

        public static void SetEnablePinch(bool enable)
        {
        }

        /// <summary>Stand-in only: raises one event to its current subscribers.</summary>
        public static void Raise(EventKind kind, Gesture gesture)
        {
            GestureHandler handler = Handler(kind);
            if (handler != null)
            {
                handler(gesture);
            }
        }

        private static GestureHandler Handler(EventKind kind)
        {
            switch (kind)
            {
                case EventKind.TouchStart: return On_TouchStart;
                case EventKind.TouchDown: return On_TouchDown;
                case EventKind.TouchUp: return On_TouchUp;
                default: return null;
            }
        }
    }
}
