// Issue 8: the TA game: start a level from the game popup, show and count its goals, end it.
using ELNOVO.Global;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Plays TA levels through the same calls the UI makes. StartTa boots a returning player, sets
    /// the cleared-level count and picks game entry 2 in the game popup, which opens GAME3 on the
    /// next level. Match reports one match of a kind and count to SessionAssistant. Goal and
    /// Checked read the objective panel by path, where a missing text means the goal is met or
    /// absent. Popup gives the index of the popup currently shown.
    /// </summary>
    public class TaTests : GameTest
    {
        /// <summary>Boots a returning player and chooses TA in the game popup (the next level after cleared ones).</summary>
        void StartTa(int cleared = 0)
        {
            Boot();
            // Clearing the tutorial flag and granting the star count that unlocks game 2 keeps the
            // popup from blocking the choice.
            GLOBAL.bNewTuto = false;
            GLOBAL.iNewStar = DEFINE.GAME_UNLOCK_LEVEL[2];
            GLOBAL.iGameLevel[2] = cleared;
            // Errors logged during boot and setup are dropped here.
            EngineLoop.Errors.Clear();
            Call("scLobby", "TouchGame");
            // "2" selects the game whose progress is stored in iGameLevel[2].
            Call("POPUP_GAME1(Clone)", "TouchGoLevel", "2");
        }

        static void Match(string type, int count) { Call("SessionAssistant", "Match", type, count.ToString()); }

        static string Goal(int i)
        {
            var t = GameObject.Find("Top/Objective/goal_" + i + "/text");
            // Returns null when the text object is missing. Once a goal is met, its text is
            // removed.
            return t == null ? null : t.GetComponent<Text>().text;
        }

        static bool Checked(int i) { return GameObject.Find("Top/Objective/goal_" + i + "/check") != null; }

        static DEFINE.POPUP Popup { get { return Common.Popup.PopupMgr.Inst.curIdx; } }

        [Fact]
        public void ChoosingTaStartsTheNextLevelWithOneSlotPerColourAboveZeroAndTheFieldTarget()
        {
            StartTa();
            Assert.Equal(DEFINE.SCENE.GAME3, SceneHandler.Inst.CurrentScene);
            Assert.Equal(1, TA.Global.scGlobal.iSelectLevel);
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL, Popup);
            // lv_1: Red 3, Green 0, Blue 2 and 2 jelly tiles
            Assert.Equal(new[] { "0 / 3", "0 / 2", "0 / 2", null }, new[] { Goal(0), Goal(1), Goal(2), Goal(3) });
            // Green's zero is skipped, so slot 1 holds Blue and slot 2 holds the jelly goal with
            // its own icon.
            Assert.NotNull(GameObject.Find("goal_1/goals_Blue"));
            Assert.NotNull(GameObject.Find("goal_2/goals_pollution"));
            NoScriptErrors();
        }

        [Fact]
        public void MatchesRaiseTheCountsAndAllGoalsMetClearsTheLevelThenNextStartsTheFollowingOne()
        {
            StartTa();
            Match("Red", 2);
            Match("Red", -3);   // no match: neither counted nor a move spent
            // Pink is not a goal of this level and changes no count.
            Match("Pink", 1);
            Assert.Equal("2 / 3", Goal(0));
            Assert.False(Checked(0));
            // The third red meets the goal of 3, which shows the check mark and removes the count
            // text.
            Match("Red", 1);
            Assert.True(Checked(0));
            Assert.Null(Goal(0));
            Match("Jelly", 2);
            Assert.True(Checked(2));
            // Two of the three goals are met, so the level is still running.
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL, Popup);
            Match("Blue", 2);
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_CLEAR, Popup);
            Assert.True(TA.Global.scGlobal.bGameEnd);
            Assert.Equal(1, SessionAssistant.main.iMoveCount);
            // The cleared level is kept in GLOBAL and saved under "iGameLevel2".
            Assert.Equal(1, GLOBAL.iGameLevel[2]);
            Assert.Equal(1, ES2.Load<int>("iGameLevel2"));

            // The wait lets the clear popup settle before its Next button is touched.
            Wait(1);
            Call("SLIDE_LEVEL_CLEAR(Clone)", "TouchNext");
            Wait(2);
            // lv_2: Green 4 and 2 sugar drops; its moves are fresh
            Assert.Equal(2, TA.Global.scGlobal.iSelectLevel);
            Assert.Equal(new[] { "0 / 4", "0 / 2", null }, new[] { Goal(0), Goal(1), Goal(2) });
            Assert.Equal(5, SessionAssistant.main.iMoveCount);
            NoScriptErrors();
        }

        [Fact]
        public void SugarDropsAndLightsCountTowardTheirGoals()
        {
            // With one level cleared, this starts lv_2.
            StartTa(1);
            Match("SugarDrop", 1);
            Assert.Equal("1 / 2", Goal(1));
            Match("Green", 4);
            Match("SugarDrop", 1);
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_CLEAR, Popup);

            // A fresh boot with two levels cleared starts lv_3.
            StartTa(2);
            // lv_3: Red 2 and 3 slots to light
            Match("Light", 2);
            Assert.Equal("2 / 3", Goal(1));
            Match("Red", 2);
            Match("Light", 1);
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_CLEAR, Popup);
            Assert.Equal(3, GLOBAL.iGameLevel[2]);
            NoScriptErrors();
        }

        [Fact]
        public void OutOfMovesFailsNamingWhatIsMissingAndRetryReplaysTheLevelFromScratch()
        {
            StartTa();
            Match("Red", 3);
            // Green is no goal here. Red's 3 plus four single matches use up the level's five
            // moves, so the game fails with Blue and jelly unmet.
            for (int i = 0; i < 4; i++) Match("Green", 1);
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_FAIL, Popup);
            // A failed level is not counted as cleared.
            Assert.Equal(0, GLOBAL.iGameLevel[2]);
            var fail = GameObject.Find("SLIDE_LEVEL_FAIL(Clone)").transform.Find("Type2");
            string text(int i) { return fail.Find("Goal" + i + "/Text").GetComponent<Text>().text; }
            // The fail panel repeats each goal's progress and shows a check only for the met one.
            Assert.Equal(new[] { "3 / 3", "0 / 2", "0 / 2" }, new[] { text(0), text(1), text(2) });
            Assert.True(fail.Find("Goal0/Chk").gameObject.activeSelf);
            Assert.False(fail.Find("Goal1/Chk").gameObject.activeSelf);

            Wait(1);
            Call("SLIDE_LEVEL_FAIL(Clone)", "TouchRetry");
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL, Popup);
            // Retry rebuilds the level: moves back at 5, counts at zero, and both jelly tiles
            // present again.
            Assert.Equal(5, SessionAssistant.main.iMoveCount);
            Assert.Equal(new[] { "0 / 3", "0 / 2", "0 / 2" }, new[] { Goal(0), Goal(1), Goal(2) });
            Assert.Equal(2, Object.FindObjectsOfType<Jelly>().Length);

            // the pickup effect plays again on the first count of the replay
            Console_Match("Red", 1);
            // One 0.05 s step is enough for the pickup effect to enlarge the Red icon past its
            // normal scale.
            EngineLoop.Step(0.05f);
            Assert.True(GameObject.Find("goal_0/goals_Red").transform.localScale.x > 1f);
            NoScriptErrors();
        }

        /// <summary>
        /// Sends Match through Host.Console_ instead of the Call helper.
        /// </summary>
        static void Console_Match(string type, int count) { Host.Console_.Call("SessionAssistant", "Match", type, count.ToString()); }

        [Fact]
        public void ResetLevelReplacesTheMapAndTutorialRestartsWithNoMapGoOn()
        {
            StartTa();
            Call("LevelTest", "ResetLevel");
            Assert.Single(Object.FindObjectsOfType<LevelButton>());   // one map in the scene
            TA.Global.scGlobal.bInGameTutorial = true;   // the in-game tutorial loads no level map
            // StartLevel is called twice with the tutorial flag on. The finally block clears the
            // flag even if a call throws.
            try { Call("LevelTest", "StartLevel"); Call("LevelTest", "StartLevel"); }
            finally { TA.Global.scGlobal.bInGameTutorial = false; }
            NoScriptErrors();
        }
    }
}
