// Stand-in for EasyTouch 5 (HedgehogTeam.EasyTouch.Gesture): the gesture data the game reads.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        /// <summary>Screen point of the finger, in pixels.</summary>
        public Vector2 position;
        /// <summary>The object under the finger, or null.</summary>
        public GameObject pickedObject;
        /// <summary>Change in distance between two fingers since the last frame, in pixels.</summary>
        public float deltaPinch;

        /// <summary>The finger's screen point taken to the world, z units in front of the main camera.</summary>
        public Vector3 GetTouchToWorldPoint(float z)
        {
            Vector3 screenPoint = new Vector3(position.x, position.y, z);
            Camera camera = Camera.main;
            if (camera == null)
            {
                return screenPoint;
            }
            return camera.ScreenToWorldPoint(screenPoint);
        }
    }
}
