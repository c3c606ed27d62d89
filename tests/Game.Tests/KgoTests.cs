// The KGO grid game (faux scene GAME2): chosen in the game popup, played with the move buttons
// (Move_<cell>, cells C<column><row>) and the skip button, to the result popups; also as the level
// editor's test play of a shipped level with pieces added.
using System.Linq;
using Common.Popup;
using Data;
using ELNOVO.Global;
using Game.Chaser;
using Game.Editor.Chaser;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class KgoTests : GameTest
    {
        /// <summary>Lobby, game popup (KGO open by stars), go: the next level after `cleared` cleared ones.</summary>
        void Play(int cleared)
        {
            Boot();
            GLOBAL.bNewTuto = false;
            GLOBAL.iNewStar = DEFINE.GAME_UNLOCK_LEVEL[1];
            GLOBAL.iGameLevel[1] = cleared;
            Call("scLobby", "TouchGame");
            Wait(1);
            Call("POPUP_GAME1(Clone)", "TouchGoLevel", "1");
            Wait(1);
        }

        /// <summary>The level editor's test play of a shipped level after these touches (buttons Btn…, cells C…, lines H…/V…).</summary>
        void TestPlay(int level, params string[] touches)
        {
            Boot("KgoEditor");
            Find<LevelEditor>("LevelEditor").Level = level;
            Call("LevelEditor", "LoadLevel");
            foreach (var t in touches) Call(t, t.StartsWith("Btn") ? "ClickMode" : t[0] == 'C' ? "TouchCell" : "TouchLine");
            Call("LevelEditor", "TestLevel");
            Wait(1);
        }

        static ChaserGameControl Kgo { get { return ChaserGameControl.Inst; } }
        static string[] Buttons() { return Object.FindObjectsOfType<ChaserPlayerMoveSelection>().Select(b => b.linkedCell.name).OrderBy(n => n).ToArray(); }
        static ChaserCellData Cell(string name) { return Find<ChaserCellData>(name); }
        static string PlayerCell() { return Object.FindObjectsOfType<ChaserPlayerEntity>().Single().livingCellData.name; }
        static string[] Enemies() { return Kgo._enemyEntities.Select(e => e.livingCellData.name + ":" + e.movePower).ToArray(); }
        static void Move(string cell) { Call("Move_" + cell, "OnClick"); Wait(2); }
        static string Text(string path) { return Find<Text>(path).text; }

        [Fact]
        public void GamePopupStartsNextLevelUnlessAllCleared()
        {
            Boot();
            GLOBAL.bNewTuto = false;
            Call("scLobby", "TouchGame");
            Wait(1);
            Assert.NotNull(GameObject.Find("Game1Locked"));
            Assert.Null(GameObject.Find("Game1Open"));

            Play(1);
            Assert.True(GameObject.Find("GAME2").activeSelf);
            Assert.Equal(2, GLOBAL.iSelectLevel2);
            Assert.Equal("Level 2", Text("Objective/tLevel"));
            Assert.Equal("5", Text("Objective/tMoveCnt"));
            Assert.Equal("1", Text("Objective/tObjective"));
            Assert.Equal("C00", PlayerCell());
            Assert.Null(GameObject.Find("Tutorial_hand"));

            Play(DEFINE.MAX_LEVEL[1]);
            Assert.Equal(DEFINE.POPUP.POPUP_NOTIFICATION, PopupMgr.Inst.curIdx);
            Assert.False(GameObject.Find("GAME2") != null);
            NoScriptErrors();
        }

        [Fact]
        public void MoveButtonsOnFreeNeighboursAndBeingReachedLoses()
        {
            Play(0);
            // level 1 has no cells of its own: the default 5x5 grid
            Assert.NotNull(GameObject.Find("Level/1(Clone)/DefaultCells(Clone)/C44"));
            Assert.Equal(new[] { "C01", "C03", "C12" }, Buttons());
            Assert.Equal(new[] { "C22:1", "C32:2" }, Enemies());
            Move("C12");
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_FAIL, PopupMgr.Inst.curIdx);
            Assert.Equal(0, ChaserGameResult.Last.stars);
            NoScriptErrors();
        }

        [Fact]
        public void SkipLetsEnemiesWalkTheirPowerAndMergeAndEatingGivesTheirPower()
        {
            Play(0);
            Assert.True(GameObject.Find("UI/Skip") != null);
            Call("KGO", "onSkipClicked");
            Wait(3);
            // power 1 walks one cell, power 2 two cells onto it: they merge into power 3
            Assert.Equal(new[] { "C12:3" }, Enemies());
            Assert.Null(GameObject.Find("UI/Skip"));
            Assert.Equal(new[] { "C01", "C03", "C12" }, Buttons());
            Call("KGO", "onSkipClicked");
            Wait(3);
            Assert.Equal(new[] { "C12:3" }, Enemies());

            Move("C12");
            Assert.Equal(3, Kgo.remainingPlayerMoves);
            Assert.Equal("+3", Kgo.setupObjectParent.GetChild(0).Find("Player/tAddMove").GetComponent<Text>().text);
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_CLEAR, PopupMgr.Inst.curIdx);
            NoScriptErrors();
        }

        [Fact]
        public void TrapSlideAndWarp()
        {
            Play(1);
            Move("C10");
            // the enemy on the other island has no path and stays; the turn goes on
            Assert.Equal(new[] { "C22:1" }, Enemies());
            Move("C20");
            Assert.Equal("C30", PlayerCell());
            Assert.Null(Cell("C20").inhabitant);
            Assert.Null(GameObject.Find("C10"));
            Assert.Empty(Cell("C00").neighbors);
            Move("C40");
            Assert.Equal("C02", PlayerCell());
            Assert.Null(Cell("C40").inhabitant);
            Assert.Equal(new[] { "C12:1" }, Enemies());
            Move("C12");
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_CLEAR, PopupMgr.Inst.curIdx);
            Assert.Equal(2, ChaserGameResult.Last.stars);
            NoScriptErrors();
        }

        [Fact]
        public void KeyOpensLockAndCannonFiresAtTurnEnd()
        {
            Play(2);
            Move("C20");
            Assert.Equal("C10", PlayerCell());
            Assert.NotNull(GameObject.Find("Lock"));
            Assert.Equal(new[] { "C00", "C20" }, Buttons());
            Move("C00");
            Assert.Null(GameObject.Find("Key"));
            Move("C10");
            Move("C20");
            Assert.Null(GameObject.Find("Lock"));
            // the enemy stepped into the cannon's line and was shot
            Assert.Empty(Kgo._enemyEntities);
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_CLEAR, PopupMgr.Inst.curIdx);
            Assert.Equal(3, ChaserGameResult.Last.stars);
            NoScriptErrors();
        }

        [Fact]
        public void ClearPaysSavesProgressAndNextStartsFollowingLevel()
        {
            Play(0);
            long coins = GLOBAL.lCoin;
            Call("KGO", "onSkipClicked");
            Wait(3);
            Move("C12");
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_CLEAR, PopupMgr.Inst.curIdx);
            Assert.Equal(3, ChaserGameResult.Last.stars);
            Assert.Equal(1, GLOBAL.iGameLevel[1]);
            Call("SLIDE_LEVEL_CLEAR(Clone)", "TouchNext");
            Wait(3);
            Assert.Equal(coins + 200, GLOBAL.lCoin);
            Assert.Equal(1, ES2.Load<int>("iGameLevel1"));
            Assert.Equal("Level 2", Text("Objective/tLevel"));
            Assert.Equal("C00", PlayerCell());
            // the skip used up on level 1 is back
            Assert.NotNull(GameObject.Find("UI/Skip"));
            NoScriptErrors();
        }

        [Fact]
        public void NextAfterTheLastLevelEndsAsLoss()
        {
            Play(DEFINE.MAX_LEVEL[1] - 1);
            foreach (var c in new[] { "C00", "C10", "C20" }) Move(c);
            Call("SLIDE_LEVEL_CLEAR(Clone)", "TouchNext");
            Wait(3);
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_FAIL, PopupMgr.Inst.curIdx);
            NoScriptErrors();
        }

        [Fact]
        public void FailPopupRetriesTheLevel()
        {
            Play(0);
            Move("C01");
            Move("C00");   // the second move hides the tutorial hand
            Wait(2);   // the fail popup takes touches once it has opened
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_FAIL, PopupMgr.Inst.curIdx);
            Assert.Equal(("1", "2"), (Find<Text>("Kg0").text, Find<Text>("Kg1").text));
            Call("SLIDE_LEVEL_FAIL(Clone)", "TouchRetry");
            Wait(1);
            Assert.Equal(new[] { "C22:1", "C32:2" }, Enemies());
            Assert.Equal(new[] { "C01", "C03", "C12" }, Buttons());
            Assert.NotNull(GameObject.Find("UI/Skip"));
            // the retried level has a fresh hand, which the first move moves on
            Move("C01");
            Assert.Equal(new Vector3(72.5f, 68f, 0), GameObject.Find("Level/1(Clone)/Tutorial_hand").transform.localPosition);
            NoScriptErrors();
        }

        /// <summary>Level 3 with the move budget (4) used up, back and forth beside the lock.</summary>
        void OutOfMoves()
        {
            Play(2);
            foreach (var c in new[] { "C00", "C10", "C00", "C10" }) Move(c);
            Assert.Equal(DEFINE.POPUP.SLIDE_OUTOFMOVES, PopupMgr.Inst.curIdx);
            Assert.Empty(Buttons());
        }

        [Fact]
        public void OutOfMovesContinuesWithFiveMoreAfterRewardedAd()
        {
            OutOfMoves();
            Call("SLIDE_OUTOFMOVES(Clone)", "TouchRewarded");
            Wait(2);
            Assert.Equal("5", Text("Objective/tMoveCnt"));
            Move("C20");
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_CLEAR, PopupMgr.Inst.curIdx);
            Assert.Equal(1, ChaserGameResult.Last.stars);
            NoScriptErrors();
        }

        [Fact]
        public void OutOfMovesGiveUpFails()
        {
            OutOfMoves();
            Call("SLIDE_OUTOFMOVES(Clone)", "TouchGiveUp");
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_FAIL, PopupMgr.Inst.curIdx);
            // the retried level's lock wants its key again
            Wait(2);
            Call("SLIDE_LEVEL_FAIL(Clone)", "TouchRetry");
            Wait(1);
            Move("C20");
            Assert.Equal("C10", PlayerCell());
            NoScriptErrors();
        }

        [Fact]
        public void TwoCannonsFiringThroughTheLastEnemyClearTheLevel()
        {
            // level 3 with a second cannon below the first, turned up
            TestPlay(3, "C32", "V31", "BtnCannon", "BtnCannon", "BtnCannon", "BtnCannon", "C32");
            foreach (var c in new[] { "C00", "C10", "C20" }) Move(c);
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_CLEAR, PopupMgr.Inst.curIdx);
            NoScriptErrors();
        }

        [Fact]
        public void SlideOffTheGridAndAnEnemyLeavingATrap()
        {
            // level 1 without the power 1 enemy, with a trap on C12 and a slide on C40 facing off the grid
            TestPlay(1, "BtnEnemy", "C22", "BtnTrap", "C12", "BtnSlide", "C40");
            Assert.Equal(new[] { "C01", "C03", "C12" }, Buttons());
            Call("KGO", "onSkipClicked");
            Wait(3);
            Assert.Equal(new[] { "C12:2" }, Enemies());
            Move("C01");
            // the enemy leaves the trap with both its moves, onto the player
            Assert.Equal(new[] { "C01:2" }, Enemies());
            NoScriptErrors();
        }
    }
}
