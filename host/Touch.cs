// A finger on the screen, as the touch plugin would report it: start, down each frame, up.
using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace Host
{
    public static class Touch
    {
        public static void Hold(Vector2 point, float seconds)
        {
            var g = new Gesture { position = point, pickedObject = Picked(point) };
            EasyTouch.Raise(EasyTouch.EventKind.TouchStart, g);
            for (float t = 0; t < seconds; t += EngineLoop.FrameTime)
            {
                EngineLoop.Step();
                EasyTouch.Raise(EasyTouch.EventKind.TouchDown, g);
            }
            EasyTouch.Raise(EasyTouch.EventKind.TouchUp, g);
            EngineLoop.Step();
        }

        /// <summary>The object whose collider lies under the screen point, if any.</summary>
        public static GameObject Picked(Vector2 point)
        {
            var cam = Camera.main;
            if (cam == null) return null;
            return Physics.Raycast(cam.ScreenPointToRay(point), out RaycastHit hit) ? hit.transform.gameObject : null;
        }
    }
}
