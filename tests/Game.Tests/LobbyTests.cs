// Issue 6: the lobby and its housing: rooms, furniture, pets, photo mode, collection, shop, tutorial.
using System.Linq;
using Common.NewLobby;
using ELNOVO.Global;
using ELNOVO.Manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LobbyTests : GameTest
    {
        /// <summary>A player past the tutorial with the given balance, started afresh.</summary>
        void Player(long coins, long cash = 0)
        {
            Boot();
            GLOBAL.bNewTuto = false;
            DataMgr.Inst.SaveNewTuto();
            GLOBAL.lCoin = coins;
            GLOBAL.lCash = cash;
            DataMgr.Inst.SaveBalance();
            Boot();
        }

        static DEFINE.POPUP Open { get { return GLOBAL.bPopupShow ? Common.Popup.PopupMgr.Inst.curIdx : DEFINE.POPUP.NONE; } }
        static bool On(string path) { return GameObject.Find(path) != null; }
        static string Txt(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

        [Fact]
        public void LobbyShowsBalancesOpensTheSideMenuAndSwitchesScreens()
        {
            Player(1500, 30);
            Assert.Equal("1,500", Txt("scLobby/tCoin"));
            Assert.Equal("30", Txt("scLobby/tCash"));
            Assert.Equal("2", Txt("scLobby/tStar"));
            Call("scLobby", "TouchSideBtn");
            Assert.True(On("scLobby/SideBg") && On("scLobby/SideBtns/S4") && !On("scLobby/SideBtn"));
            Call("scLobby", "TouchSideBtn");
            Assert.False(On("scLobby/SideBg") || On("scLobby/SideBtns/S4"));
            Assert.True(On("scLobby/SideBtn"));

            Call("scLobby", "TouchCollection");
            Assert.Equal(DEFINE.SCENE.COLLECTION, SceneHandler.Inst.CurrentScene);
            Call("COLLECTION", "TouchLobby");
            Call("scLobby", "TouchCashShop");
            Assert.Equal(DEFINE.SCENE.SHOP, SceneHandler.Inst.CurrentScene);
            Call("SHOP", "TouchGotoLobby");
            Call("scLobby", "TouchAchive");
            Assert.Equal(DEFINE.SCENE.ACHIEVEMENT, SceneHandler.Inst.CurrentScene);
            Call("ACHIEVEMENT", "TouchLobby");
            Assert.Equal(DEFINE.SCENE.NEW_LOBBY, SceneHandler.Inst.CurrentScene);
            Assert.True(On("scLobby/TopBtns"));
            NoScriptErrors();
        }
        [Fact]
        public void RoomIsBoughtWithCoinsGetsItsThemeIsEditedAndKept()
        {
            Player(500);
            Call("Theme1", "TouchBuyRoom");
            Assert.Equal(DEFINE.POPUP.POPUP_NEEDCOIN2, Open);
            Common.Popup.PopupMgr.Inst.HidePopup();
            GLOBAL.lCoin = 5000;
            Call("Theme1", "TouchBuyRoom");
            Assert.Equal(DEFINE.POPUP.POPUP_GETTHEME, Open);
            int first = GLOBAL.iRoomNums[1];
            Call("POPUP_GETTHEME(Clone)", "TouchChange");
            Wait(1);
            int theme = GLOBAL.iRoomNums[1];
            Assert.NotEqual(first, theme);
            Call("POPUP_GETTHEME(Clone)", "TouchConfirm");
            Assert.Equal(3000, GLOBAL.lCoin);
            Assert.Equal(4, GLOBAL.iNewStar);
            Assert.Equal(DEFINE.LOBBY_MODE.ROOM_EDIT, GLOBAL.LobbyMode);
            Assert.True(On("Theme1/Room" + theme + "(Clone)") && On("scLobby/RoomBtns"));
            Call("scHousingMgr", "TouchReturnLobby");
            Assert.True(On("scLobby/MainBtns") && !On("scLobby/RoomBtns"));
            Call("scLobby", "TouchEdit");
            Call("Theme1", "TouchEditRoom");
            Assert.Equal(1, GLOBAL.iSelectedRoomNum);
            var rr = GameObject.Find("Theme1").transform.GetChild(GameObject.Find("Theme1").transform.childCount-1);
            System.IO.File.WriteAllText("/tmp/probe.txt", string.Join(",", rr.Cast<Transform>().Select(x => x.name + ":" + x.gameObject.activeSelf)) + " " + rr.name + rr.gameObject.activeInHierarchy+ " " + string.Join(",", GLOBAL.iSelectedFurniture[theme]));
            Assert.True(On("Theme1/Room" + theme + "(Clone)/Btn0"));
            Call("scLobby", "TouchReturnEditTheme");

            Boot();
            Assert.Equal(theme, GLOBAL.iRoomNums[1]);
            Assert.Equal(3000, GLOBAL.lCoin);
            Assert.True(On("Theme1/Room" + theme + "(Clone)"));
            NoScriptErrors();
        }
    }
}
