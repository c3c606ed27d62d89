using HedgehogTeam.EasyTouch;

namespace Game
{
    public partial class TouchControl
    {
        // Drags and swipes act as the touch they are.
        private void onSwipeStart(Gesture g)
        {
            onTouchStart(g);
        }

        private void onSwipeSustain(Gesture g)
        {
            onTouchSustain(g);
        }

        private void onSwipeEnd(Gesture g)
        {
            onTouchEnd(g);
        }
    }
}
