using System.Collections.Generic;

namespace TA.Global
{
    /// <summary>
    /// Static state of the TA game, shared by the level controller, the goal panel and the popups.
    /// </summary>
    public class scGlobal
    {
        public static bool bTestMapTool;                     // test map in place of the level prefabs
        public static int iSelectLevel;                      // 1-based level to play
        public static int iSelectStage;                      // background stage
        public static bool bInGameTutorial;
        public static bool bTutorialPlay;
        public static bool bTutorialNext;
        public static bool bGameEnd;                         // the level has ended (clear or fail)
        public static Dictionary<string, int> iInGameGoals;  // goal type -> count done
    }
}
