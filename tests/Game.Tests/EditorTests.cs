// The developer tools (start argument KgoEditor / RtmPreview): the KGO level editor with its test play,
// and the RTM level preview. Cells C<column><row> sit at screen (160 + 100·column, 840 - 100·row).
using System.Linq;
using ELNOVO.Global;
using Game.Chaser;
using Game.Editor.Chaser;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EditorTests : GameTest
    {
        /// <summary>
        /// Opens the KGO editor, sets the level as the Inspector field would, and loads it; each
        /// Call also runs half a second of frames.
        /// </summary>
        void Load(int level)
        {
            Boot("KgoEditor");
            Find<LevelEditor>("LevelEditor").Level = level;   // the Inspector's field
            Call("LevelEditor", "LoadLevel");
        }

        static bool On(string name)
        {
            var go = GameObject.Find(name);
            // A name with an EditorChaserCellData is read as a cell and any other as a line, so On
            // expects the name of an active cell or line object.
            return go.GetComponent<EditorChaserCellData>() != null ? go.GetComponent<EditorChaserCellData>().IsOn : go.GetComponent<EditorLineData>().IsOn;
        }
        /// <summary>
        /// Names are sorted so the comparisons do not depend on the order FindObjectsOfType
        /// returns.
        /// </summary>
        static string[] Pieces() { return Object.FindObjectsOfType<ChaserEntity>().Select(e => e.name).OrderBy(n => n).ToArray(); }
        /// <summary>
        /// A piece belongs to a cell when their world positions are equal; SingleOrDefault gives
        /// null for an empty cell and throws if two pieces share one.
        /// </summary>
        static ChaserEntity At(string cell) { return Object.FindObjectsOfType<ChaserEntity>().SingleOrDefault(e => e.transform.position == GameObject.Find(cell).transform.position); }
        static string[] Buttons() { return Object.FindObjectsOfType<ChaserPlayerMoveSelection>().Select(b => b.linkedCell.name).OrderBy(n => n).ToArray(); }

        [Fact]
        public void LoadsLevelThenSwitchesCellsAndLinesAndPaints()
        {
            // Level 2 starts with C22 and H00 on and six distinct pieces placed.
            Load(2);
            Assert.True(On("C22") && On("H00"));
            Assert.False(On("C11") || On("V00") || On("H11"));
            Assert.Equal(new[] { "Enemy", "Player", "Slide", "Trap", "WarpA", "WarpB" }, Pieces());
            // FREE: a touch switches a cell or a line
            Call("C11", "TouchCell");
            Call("H00", "TouchLine");
            Assert.True(On("C11"));
            Assert.False(On("H00"));
            // EDIT again: ADD paints along the drag; a touch on a cell places nothing
            Call("BtnEdit", "ClickMode");
            // From (160, 740) to (260, 740) is row 1, columns 0 to 1: cell C01 and the line H01
            // between the two cells are painted on.
            Console_.Drag(160, 740, 260, 740);
            Assert.True(On("C01") && On("H01"));
            Call("C22", "TouchCell");
            Assert.Equal(6, Pieces().Length);
            // and REMOVE
            Call("BtnEdit", "ClickMode");
            // (360, 640) is column 2, row 2, so a drag that starts and ends there removes only
            // C22.
            Console_.Drag(360, 640, 360, 640);
            Assert.False(On("C22"));
            // a third time: FREE, where lines switch again
            Call("BtnEdit", "ClickMode");
            Call("H00", "TouchLine");
            Assert.True(On("H00"));
            NoScriptErrors();
        }

        [Fact]
        public void PlacesReplacesRemovesEachPieceAndTurnsSlidesAndCannons()
        {
            Load(1);
            // types and buttons line up by index: picking buttons[i] and touching C11 must leave a
            // piece of types[i] there.
            var types = new[] { typeof(ChaserEntity), typeof(ChaserPlayerEntity), typeof(Game.Obstacle.ObsTrap), typeof(Game.Obstacle.ObsWarp),
                typeof(ObsSlide), typeof(Game.Obstacle.ObsKey), typeof(Game.Obstacle.ObsLock), typeof(ObsCannon) };
            string[] buttons = { "BtnEnemy", "BtnPlayer", "BtnTrap", "BtnWarp", "BtnSlide", "BtnKey", "BtnLock", "BtnCannon" };
            for (int i = 0; i < buttons.Length; i++)
            {
                Call(buttons[i], "ClickMode");
                Call("C11", "TouchCell");   // placed, or replacing the one before
                Assert.Equal(types[i], At("C11").GetType());
            }
            Call("C11", "TouchCell");   // the same type again: removed
            Assert.Null(At("C11"));
            // The cannon is still picked from the loop, and its first placement faces RIGHT.
            Call("C40", "TouchCell");
            Assert.Equal(ChaserGameControl.Direction.RIGHT, ((ObsCannon)At("C40")).Direction);
            Call("BtnSlide", "ClickMode");
            Call("BtnSlide", "ClickMode");   // picked again: turns a quarter
            Call("C00", "TouchCell");
            Assert.Equal(ChaserGameControl.Direction.DOWN, ((ObsSlide)At("C00")).Direction);
            Call("BtnCannon", "ClickMode");
            // Going by the slide above, the first click only picks the cannon again and the next
            // two each turn it a quarter, so RIGHT becomes LEFT.
            Call("BtnCannon", "ClickMode");
            Call("BtnCannon", "ClickMode");
            Call("C40", "TouchCell");   // the same type: removed, then placed as turned now
            Call("C40", "TouchCell");
            Assert.Equal(ChaserGameControl.Direction.LEFT, ((ObsCannon)At("C40")).Direction);
            Call("BtnEdit", "ClickMode");
            // Touching C01 after BtnEdit switches that cell off, which the placement below relies
            // on.
            Call("C01", "TouchCell");
            Call("BtnEnemy", "ClickMode");
            Call("C01", "TouchCell");   // a cell that is off takes no piece
            Assert.Null(At("C01"));
            NoScriptErrors();
        }

        [Fact]
        public void TestPlaysTheEditedGridThenReturnsToEditing()
        {
            Load(1);
            Call("V01", "TouchLine");   // C01 - C02 no longer joined
            Call("C12", "TouchCell");   // switched off: no move onto it
            Call("LevelEditor", "TestLevel");
            // A second after TestLevel the editor object is gone and the play runs the editor's
            // level, 1.
            Wait(1);
            Assert.Null(GameObject.Find("LevelEditor"));
            Assert.Equal(1, GLOBAL.iSelectLevel2);
            // Level 1 offers C01, C03 and C12 to the player on C02; with V01 off and C12 off, only
            // C03 is left.
            Assert.Equal(new[] { "C03" }, Buttons());
            Call("Move_C03", "OnClick");
            Wait(2);
            Assert.Equal("C03", GameObject.Find("KgoPlay(Clone)").GetComponentInChildren<ChaserPlayerEntity>().livingCellData.name);
            Call("KgoPlay(Clone)", "TouchEdit");
            Assert.Null(GameObject.Find("KgoPlay(Clone)"));
            // TouchEdit returns to the editor with the edits kept: V01 still off and the three
            // pieces of level 1.
            Assert.False(On("V01"));
            Assert.Equal(3, Pieces().Length);
            // a second test play starts from the grid as edited
            Call("LevelEditor", "TestLevel");
            Wait(1);
            Assert.Equal(new[] { "C03" }, Buttons());
            NoScriptErrors();
        }

        [Fact]
        public void TestPlayClearCompletingAnAchievementTierShowsTheClearPopup()
        {
            Load(1);
            Call("LevelEditor", "TestLevel");
            Wait(1);
            // As in level 1 from the lobby, one skip merges both enemies on C12, and moving onto
            // it eats the last one and clears the level.
            Call("KGO", "onSkipClicked");
            Wait(2);
            Call("Move_C12", "OnClick");
            Wait(3);
            Assert.Equal(DEFINE.POPUP.SLIDE_LEVEL_CLEAR, Common.Popup.PopupMgr.Inst.curIdx);
            NoScriptErrors();
        }

        [Fact]
        public void PreviewsRtmLevelAndASecondLoadReplacesIt()
        {
            Boot("RtmPreview");
            var editor = Find<RTMLevelEditor>("RTMEditor");
            editor.Level = 1;
            // LoadLevel builds an object named after the level, whose RTMPlaySceneHandler holds
            // exactly one level child under LevelParent.
            Call("RTMEditor", "LoadLevel");
            Wait(1);
            Assert.Equal(DEFINE.GAMETYPE.RTM, GLOBAL.gameType);
            Assert.Single(GameObject.Find("1").GetComponentInChildren<RTMPlaySceneHandler>().LevelParent.Cast<Transform>());
            editor.Level = 2;
            // Loading level 2 removes object 1 and builds object 2 in its place.
            Call("RTMEditor", "LoadLevel");
            Wait(1);
            Assert.Null(GameObject.Find("1"));
            Assert.Equal("r01(Clone)", GameObject.Find("2").GetComponent<RTMPlaySceneHandler>().LevelParent.GetChild(0).name);
            NoScriptErrors();
        }
    }
}
