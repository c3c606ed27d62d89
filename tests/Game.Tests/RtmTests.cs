// The RTM game (faux scene GAME1): started from the game popup, played by touches, and by the trigger
// messages physics would send when the ball meets an item, an obstacle or a level piece.
using System.Reflection;
using Common.Popup;
using Data;
using ELNOVO.Global;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class RtmTests : GameTest
    {
        /// <summary>
        /// The constructor runs before each test, so every test starts with no cached SavedData and
        /// reads the save from its own folder.
        /// </summary>
        public RtmTests() { ResetSave(); }

        /// <summary>
        /// bRevers is a static the pillar theory sets; it is put back before the engine reset so
        /// the next test starts uninverted.
        /// </summary>
        public override void Dispose() { GLOBAL.bRevers = false; base.Dispose(); }

        // the save is read once per run of the program
        static void ResetSave() { typeof(SavedData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null); }

        /// <summary>Lobby, game popup, RTM: plays the next level after `cleared` cleared ones.</summary>
        void Play(int cleared)
        {
            Boot();
            GLOBAL.bNewTuto = false;
            // Index 0 of iGameLevel is the RTM count of cleared levels, the same game the "0"
            // argument picks; Play(1) therefore opens Level 2.
            GLOBAL.iGameLevel[0] = cleared;
            Call("scLobby", "TouchGame");
            Call("POPUP_GAME1(Clone)", "TouchGoLevel", "0");
        }

        static GameObject Ball { get { return GameObject.Find("PlayerBall"); } }
        static float Y(string name) { return GameObject.Find(name).transform.position.y; }

        /// <summary>What physics sends when the ball enters (stays in, leaves) an object's trigger: the start's `hit`.</summary>
        static void Hit(string name, string phase = "enter")
        {
            // The bool that Console_.Hit returns is dropped here; the 0.1 s wait lets the game
            // react before the next assertion.
            Host.Console_.Hit(name, "PlayerBall", phase);
            Wait(0.1f);
        }

        [Fact]
        public void GamePopupStartsNextLevelWithItsSetup()
        {
            Play(1);
            Assert.True(GameObject.Find("GAME1").activeSelf);
            var left = Find<PillarControl>("LeftPillar");
            var right = Find<PillarControl>("RightPillar");
            Assert.Equal((-3f, 2f), (left.lowerPillarLimit, left.upperPillarLimit));
            Assert.Equal((-2f, 1f), (right.lowerPillarLimit, right.upperPillarLimit));
            Assert.Equal(-3f, GameObject.Find("LeftPipe").transform.localPosition.y);
            Assert.NotNull(GameObject.Find("LeftPipe/greenPipe"));
            Assert.Null(GameObject.Find("Paddles/Paddle"));
            Assert.Equal(2.8f, Y("BreakingPaddle"), 3);
            // The ball starts at (-0.5, 3.3, 0), the same place a retry puts it back.
            Assert.Equal(new Vector3(-0.5f, 3.3f, 0), Ball.transform.position);
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL, PopupMgr.Inst.curIdx);
            Assert.Equal("3", Find<Text>("Objective/tObjective").text);
            Assert.Equal("Level 2", Find<Text>("Objective/tLevel").text);
            NoScriptErrors();
        }

        [Theory]
        [InlineData(false, 100, "LeftPillar", "RightPillar")]
        [InlineData(true, 600, "RightPillar", "LeftPillar")]
        public void HoldMovesTouchedPillarAndReleaseTurnsItBack(bool inverted, float x, string touched, string other)
        {
            // Not inverted, a hold at x 100 moves the left pillar down from 2; inverted, a hold at
            // x 600 moves the right pillar up from -3, in both cases by more than 2.
            GLOBAL.bRevers = inverted;
            Play(0);
            float start = Y(touched), otherStart = Y(other);
            // A precision of 0 compares the values rounded to whole numbers.
            Assert.Equal(inverted ? -3 : 2, start, 0);
            Host.Touch.Hold(new Vector2(x, 640), 0.5f);
            Assert.True(inverted ? Y(touched) > start + 2 : Y(touched) < start - 2);
            Assert.Equal(otherStart, Y(other), 0);
            // After the 0.5 s hold is released, 1.5 s of frames bring the touched pillar back to
            // its start while the other never moved.
            Wait(1.5f);
            Assert.Equal(start, Y(touched), 0);
            NoScriptErrors();
        }

        [Fact]
        public void TouchTutorialEndsOnFirstHoldAndStaysSeen()
        {
            Play(0);
            Assert.NotNull(GameObject.Find("Tutorial"));
            Host.Touch.Hold(new Vector2(100, 640), 1.2f);
            Assert.Null(GameObject.Find("Tutorial"));
            Assert.True(ES2.Load<SavedData>("savedData.sav").seenTutorial);
            // Dropping the cached save makes the second Play read seenTutorial back from
            // savedData.sav.
            ResetSave();
            Play(0);
            Assert.Null(GameObject.Find("Tutorial"));
            NoScriptErrors();
        }

        [Fact]
        public void ItemsInOrderClearTheLevel()
        {
            Play(1);
            var second = GameObject.Find("Duck2").GetComponent<ItemBehavior>();
            Assert.False(second.rigid.simulated);
            Assert.False(Host.Console_.Hit("Duck2", "PlayerBall"));   // dimmed: the ball passes through
            // Hitting Duck1 switches Duck2's body on and takes the objective from 3 to 2.
            Hit("Duck1");
            Assert.True(second.rigid.simulated);
            Assert.Equal("2", Find<Text>("Objective/tObjective").text);
            Hit("Duck2");
            Hit("Duck3");
            Wait(2);
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_CLEAR, PopupMgr.Inst.curIdx);
            Assert.True(GameObject.Find("ClearEffect").activeSelf);
            // The cleared count goes from 1 to 2, and the save records score 3 with one start and
            // one finish.
            Assert.Equal(2, GLOBAL.iGameLevel[0]);
            var saved = ES2.Load<SavedData>("savedData.sav");
            Assert.Equal((3L, 1, 1), (saved.bestScore, saved.playStartCount, saved.playFinishCount));
            Call("SLIDE_LEVEL_CLEAR(Clone)", "TouchNext");
            Wait(2);
            Assert.Equal("Level 3", Find<Text>("Objective/tLevel").text);
            // The next level is built fresh: level 3's PinballPaddle is there, and level 2's Duck3
            // and the clear effect are gone.
            Assert.NotNull(GameObject.Find("PinballPaddle"));
            Assert.Null(GameObject.Find("Duck3"));
            Assert.Null(GameObject.Find("ClearEffect"));
            NoScriptErrors();
        }

        [Theory]
        [InlineData("Duck3")]
        [InlineData("Rock")]
        [InlineData("fall")]
        [InlineData("drift")]
        public void OutOfOrderObstacleFallOrDriftFailsAndRetryRestarts(string cause)
        {
            Play(1);
            // A fall below y -9.5 and a drift out to x 6 end the play without any trigger message.
            if (cause == "fall") Ball.transform.position = new Vector3(0, -9.5f, 0);
            else if (cause == "drift") Ball.transform.position = new Vector3(6, 3, 0);
            else Hit(cause);
            // One engine step is enough for each cause to stop the play.
            EngineLoop.Step();
            Assert.False(GameControl.isPlaying());
            Wait(2);
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_FAIL, PopupMgr.Inst.curIdx);
            // A failed level leaves the cleared count at 1.
            Assert.Equal(1, GLOBAL.iGameLevel[0]);
            Call("SLIDE_LEVEL_FAIL(Clone)", "TouchRetry");
            // Retry restarts at once: Duck3 is back and the ball is at its start.
            Assert.True(GameControl.isPlaying());
            Assert.NotNull(GameObject.Find("Duck3"));
            Assert.Equal(new Vector3(-0.5f, 3.3f, 0), Ball.transform.position);
            NoScriptErrors();
        }

        [Fact]
        public void BreakingPaddleCollapsesOnItsLastPassAndIsWholeOnRetry()
        {
            Play(1);
            // Two passes, each an enter then an exit, wear the paddle out: its body is gone after
            // the second and pieces such as PieceL appear.
            for (int pass = 0; pass < 2; pass++)
            {
                Assert.NotNull(GameObject.Find("BreakingPaddle/PaddleBody"));
                Hit("BreakingPaddle");
                Hit("BreakingPaddle", "exit");
            }
            Assert.Null(GameObject.Find("BreakingPaddle/PaddleBody"));
            Assert.NotNull(GameObject.Find("PieceL"));
            // The rock fails the level so that the retry can be checked for a whole paddle.
            Hit("Rock");
            Wait(2);
            Call("SLIDE_LEVEL_FAIL(Clone)", "TouchRetry");
            Assert.NotNull(GameObject.Find("BreakingPaddle/PaddleBody"));
            Assert.Null(GameObject.Find("PieceL"));
            NoScriptErrors();
        }

        [Fact]
        public void ShiftersTrampolineAndDeathPieces()
        {
            Play(2);
            var scale = Ball.transform.localScale;
            Hit("Grow");
            // Grow scales the ball by 1.5; the show command then prints the new scale with the
            // ball's position.
            Assert.Equal(scale * 1.5f, Ball.transform.localScale);
            var shown = new System.IO.StringWriter();
            new Host.Console_(shown).Run("show");
            Assert.Contains("PlayerBall at 0,2.3 scale 1.5", shown.ToString());
            Hit("Shrink");
            // Shrink brings the ball back to its first scale, and Grow is used up.
            Assert.Equal(scale, Ball.transform.localScale);
            Assert.Null(GameObject.Find("Grow"));
            Hit("Trampoline", "stay");
            // Staying on the trampoline gives the ball a force of (0, 3).
            Assert.Equal(new Vector2(0, 3), Ball.GetComponent<Rigidbody2D>().LastForce);
            float angle = GameObject.Find("SpinTrap").transform.eulerAngles.z;
            Wait(2.5f);
            Assert.NotEqual(angle, GameObject.Find("SpinTrap").transform.eulerAngles.z);
            // The wall's collider is a trigger, so the hit message reaches it and ends the play;
            // after a retry the spin trap ends it too.
            Assert.True(GameObject.Find("Wall").GetComponent<Collider2D>().isTrigger);
            Hit("Wall");
            Assert.False(GameControl.isPlaying());
            Wait(2);
            Call("SLIDE_LEVEL_FAIL(Clone)", "TouchRetry");
            Hit("SpinTrap");
            Assert.False(GameControl.isPlaying());
            NoScriptErrors();
        }

        [Fact]
        public void BeltPortalsAndPackageDoors()
        {
            Play(3);
            Assert.NotNull(GameObject.Find("PinwheelPaddle/PaddleBody/Buddy"));   // it rides the paddle
            float x = Ball.transform.position.x;
            // Staying on the belt carries the ball to the right.
            Hit("Belt", "stay");
            Assert.True(Ball.transform.position.x > x);
            var body = Ball.GetComponent<Rigidbody2D>();
            body.velocity = new Vector2(1, 2);
            Hit("PortalIn");
            Wait(0.5f);
            Assert.Equal(GameObject.Find("PortalOut").transform.position, Ball.transform.position);
            // The portal puts the ball at PortalOut within half a second and keeps its velocity of
            // (1, 2).
            Assert.Equal(new Vector2(1, 2), body.velocity);
            foreach (var slot in new[] { "Slot1", "Slot2" })
            {
                Assert.NotNull(GameObject.Find("PrisonDoor"));
                var package = GameObject.Find(slot + "/Package").GetComponent<Collider2D>();
                // Each destination is sent its slot's package collider directly; the door stays
                // until both slots are filled.
                GameObject.Find(slot + "/Destination").SendMessage("OnTriggerEnter2D", package);
            }
            Assert.Null(GameObject.Find("PrisonDoor"));
            NoScriptErrors();
        }

        [Fact]
        public void FifthLevelClearedThenHome90SecondsAfterLaunchShowsTheSceneChangeInterstitial()
        {
            // Four cleared levels open Level 5, and one duck clears it.
            Play(4);
            Assert.Equal("Level 5", Find<Text>("Objective/tLevel").text);
            Hit("Duck1");
            Wait(2);
            int shown = GoogleMobileAds.Api.InterstitialAd.ShownCount;
            // the manager reads the phone's clock: launch moved 90 s back
            typeof(ELNOVO.Manager.InterstitialMgr).GetField("GameOpenTime", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(ELNOVO.Manager.InterstitialMgr.Inst, System.DateTime.Now.AddSeconds(-90));
            GLOBAL.bSHowRewarded = false;   // as at launch: no rewarded ad shown yet
            // Home after the clear shows exactly one interstitial, given the launch 90 s back and
            // no rewarded ad shown.
            Call("SLIDE_LEVEL_CLEAR(Clone)", "TouchHome");
            Assert.Equal(shown + 1, GoogleMobileAds.Api.InterstitialAd.ShownCount);
            NoScriptErrors();
        }

        [Fact]
        public void GlovePunchesBallAcrossTheHalfTurn()
        {
            Play(3);
            // the glove heads down at 174° (a little left); the ball lies at -170° from it (a little right)
            Ball.transform.position = GameObject.Find("Glove").transform.position + new Vector3(0.17f, -0.98f, 0);
            Hit("Glove");
            // The glove and its Hit child are both entered; the punch leaves the ball moving down.
            Hit("Glove/Hit");
            Assert.True(Ball.GetComponent<Rigidbody2D>().velocity.y < 0);
            NoScriptErrors();
        }
    }
}
