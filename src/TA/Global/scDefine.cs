namespace TA.Global
{
    /// <summary>
    /// Fixed values of the TA game.
    /// </summary>
    public class scDefine
    {
        public enum VERSION { MOBILE }
        public static VERSION PLATFORM = VERSION.MOBILE;

        public static readonly int[] INGAME_ITEM_UNLOCK_LEVEL = { 5, 10 };
        public static readonly int[] INGAME_TUTORIAL_LEVEL = { 1, 3 };

        // level slide popup phases, in seconds
        public const float SLIDE_IN_TIME = 0.3f;
        public const float SLIDE_WAIT_TIME = 1f;
        public const float SLIDE_OUT_TIME = 0.3f;
    }
}
