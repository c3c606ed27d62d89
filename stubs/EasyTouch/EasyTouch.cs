// Stand-in for EasyTouch 5 (HedgehogTeam.EasyTouch.EasyTouch): its static gesture events, raised by the host.

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch
    {
        public delegate void GestureHandler(Gesture gesture);

        public enum SwipeDirection
        {
            None,
            Left,
            Right,
            Up,
            Down
        }

        /// <summary>Stand-in only: names each event for Raise.</summary>
        public enum EventKind
        {
            TouchStart,
            TouchDown,
            TouchUp,
            DragStart,
            Drag,
            DragEnd,
            SwipeStart,
            Swipe,
            SwipeEnd,
            DoubleTap,
            TouchStart2Fingers,
            PinchIn,
            PinchOut,
            PinchEnd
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

        /// <summary>Last value the game set through SetEnableTwist.</summary>
        public static bool TwistEnabled { get; private set; } = true;
        /// <summary>Last value the game set through SetEnablePinch.</summary>
        public static bool PinchEnabled { get; private set; } = true;

        public static void SetEnableTwist(bool enable)
        {
            TwistEnabled = enable;
        }

        public static void SetEnablePinch(bool enable)
        {
            PinchEnabled = enable;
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

        /// <summary>Stand-in only: how many handlers an event holds now.</summary>
        public static int SubscriberCount(EventKind kind)
        {
            GestureHandler handler = Handler(kind);
            return handler == null ? 0 : handler.GetInvocationList().Length;
        }

        private static GestureHandler Handler(EventKind kind)
        {
            switch (kind)
            {
                case EventKind.TouchStart: return On_TouchStart;
                case EventKind.TouchDown: return On_TouchDown;
                case EventKind.TouchUp: return On_TouchUp;
                case EventKind.DragStart: return On_DragStart;
                case EventKind.Drag: return On_Drag;
                case EventKind.DragEnd: return On_DragEnd;
                case EventKind.SwipeStart: return On_SwipeStart;
                case EventKind.Swipe: return On_Swipe;
                case EventKind.SwipeEnd: return On_SwipeEnd;
                case EventKind.DoubleTap: return On_DoubleTap;
                case EventKind.TouchStart2Fingers: return On_TouchStart2Fingers;
                case EventKind.PinchIn: return On_PinchIn;
                case EventKind.PinchOut: return On_PinchOut;
                case EventKind.PinchEnd: return On_PinchEnd;
                default: return null;
            }
        }
    }
}
