/*
 * Turns EasyTouch gestures into game input. Touch start and touch down are converted to world
 * points and sent to gameControl.onTouchInput. Drag and swipe events go to the swipe handlers. The
 * tutorial also receives touch start and sustain calls, unless the saved data shows it was already
 * seen. EasyTouch's events are static, so subscribing on Awake is paired with unsubscribing on
 * destroy.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using Tutorial;

namespace Game
{
    public partial class TouchControl : MonoBehaviour
    {
        public Camera screenCamera;
        public GameControl gameControl;
        public TutorialControl tutorialControl;
        
        private Vector3 _centerScreenPoint;

        void Awake()
        {
            addTouchEvents();
            // The screen position of the world origin. toWorldVector uses it to treat screen
            // vectors as offsets from that point.
            _centerScreenPoint = screenCamera.WorldToScreenPoint(new Vector3(0, 0, 0));
        }

        void Start()
        {
            if (Data.SavedData.Instance.seenTutorial)
            {
                // Dropping the reference stops all tutorial forwarding for players who have
                // already seen it.
                tutorialControl = null;
            }
        }

        private void addTouchEvents()
        {
            EasyTouch.On_TouchStart += onTouchStart;
            EasyTouch.On_TouchDown += onTouchSustain;
            EasyTouch.On_TouchUp += onTouchEnd;

            EasyTouch.On_DragStart += onSwipeStart;
            EasyTouch.On_Drag += onSwipeSustain;
            EasyTouch.On_DragEnd += onSwipeEnd;

            EasyTouch.On_SwipeStart += onSwipeStart;
            EasyTouch.On_Swipe += onSwipeSustain;
            EasyTouch.On_SwipeEnd += onSwipeEnd;
        }



        private void removeTouchEvents()
        {
            EasyTouch.On_TouchStart -= onTouchStart;
            EasyTouch.On_TouchDown -= onTouchSustain;
            EasyTouch.On_TouchUp -= onTouchEnd;

            EasyTouch.On_DragStart -= onSwipeStart;
            EasyTouch.On_Drag -= onSwipeSustain;
            EasyTouch.On_DragEnd -= onSwipeEnd;

            EasyTouch.On_SwipeStart -= onSwipeStart;
            EasyTouch.On_Swipe -= onSwipeSustain;
            EasyTouch.On_SwipeEnd -= onSwipeEnd;
        }

        void OnDestroy()
        {
            // Without this, the static events would keep calling handlers on a destroyed instance.
            removeTouchEvents();
        }

        private void onTouchStart(Gesture g)
        {
            gameControl.onTouchInput(toWorldPoint(g.position));

            if (tutorialControl != null)
            {
                tutorialControl.onTouchStart(g.position);
            }
        }

        private void onTouchSustain(Gesture g)
        {
            gameControl.onTouchInput(toWorldPoint(g.position));

            if (tutorialControl != null)
            {
                tutorialControl.onTouchSustained();
            }
        }

        private void onTouchEnd(Gesture g)
        {

        }

        private Vector3 toWorldVector(Vector3 _screenVector)
        {
            // Adds the screen vector to the origin's screen point. The result lies at the origin's
            // depth from the camera.
            return screenCamera.ScreenToWorldPoint(_centerScreenPoint + _screenVector);
        }

        private Vector3 toWorldPoint(Vector2 _screenPoint)
        {
            // The depth is minus the camera's z, which is its distance to the z = 0 plane for a
            // camera facing +z. A camera at z = -10 gives depth 10, so the point lands on that
            // plane.
            return screenCamera.ScreenToWorldPoint(new Vector3(_screenPoint.x, _screenPoint.y, -screenCamera.transform.position.z));
        }
    }
}
