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
        /// <summary>A player past the tutorial with the given balance, started again.</summary>
        void Player(long coins, long cash = 0)
        {
            Boot();
            GLOBAL.bNewTuto = false;
            DataMgr.Inst.SaveNewTuto();
            DataMgr.Inst.SaveRoomData(0);   // the tutorial saves the first room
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
            Call("scLobby", "TouchReturnEditTheme");
            Assert.True(On("scLobby/MainBtns") && !On("scLobby/RoomBtns"));
            Call("scLobby", "TouchEdit");
            Call("Theme1", "TouchEditRoom");
            Assert.Equal(1, GLOBAL.iSelectedRoomNum);
            Assert.True(On("Theme1/Room" + theme + "(Clone)/Btn0"));
            Call("scLobby", "TouchReturnEditTheme");

            Boot();
            Assert.Equal(theme, GLOBAL.iRoomNums[1]);
            Assert.Equal(3000, GLOBAL.lCoin);
            Assert.True(On("Theme1/Room" + theme + "(Clone)"));
            NoScriptErrors();
        }

        [Fact]
        public void FurnitureIsBoughtTheThirdVariantPaidOrWatchedAndTheChoiceKept()
        {
            Player(5000, 100);
            string room = "Theme0/Room1(Clone)";
            Call("scLobby", "TouchEdit");
            Call("Theme0", "TouchEditRoom");
            Call("Room1(Clone)", "TouchBuyBtn", "0");
            Assert.Equal("100", Txt("PriceTooltip/tCoin"));
            Call("PriceTooltip", "TouchBuyBtn");
            Assert.Equal(4900, GLOBAL.lCoin);
            Assert.Equal(4, GLOBAL.iNewStar);
            Assert.True(On(room + "/A_00") && !On(room + "/Ba00") && On("SelectTooltip"));
            Assert.True(AchievementMgr.Inst.bNoti && On("scLobby/Noti"));

            Call("SelectTooltip", "TouchPreview", "0");
            Assert.True(On(room + "/C_00") && On("SelectTooltip/Btn1"));
            Call("SelectTooltip", "TouchBuyCashBtn", "2");
            Assert.Equal(90, GLOBAL.lCash);
            Assert.Equal(5, GLOBAL.iNewStar);
            Call("SelectTooltip", "TouchEquipBtn", "1");
            Assert.True(On(room + "/B_00") && !On(room + "/C_00"));
            Call("SelectTooltip", "TouchConfirm");
            Assert.False(On("SelectTooltip"));

            Call("Room1(Clone)", "TouchBuyBtn", "1");
            Call("PriceTooltip", "TouchBuyBtn");
            Call("SelectTooltip", "TouchPreview", "1");
            Call("SelectTooltip", "TouchAdBtn", "2");
            Wait(1);
            Assert.Equal(3, GLOBAL.iSelectedFurniture[1][1]);
            Assert.Equal(4700, GLOBAL.lCoin);
            Assert.Equal(90, GLOBAL.lCash);

            Boot();
            Assert.Equal(2, GLOBAL.iSelectedFurniture[1][0]);
            Assert.Equal(3, GLOBAL.iSelectedFurniture[1][1]);
            Assert.Equal(6, GLOBAL.iFurnitureCnt[1]);
            Assert.Equal(8, GLOBAL.iNewStar);
            Assert.True(On(room + "/B_00") && On(room + "/C_01"));
            NoScriptErrors();
        }

        static void TouchRoomCentre() { Host.Touch.Hold(new Vector2(Screen.width / 2, Screen.height / 2), 0.1f); EngineLoop.Run(0.5f); }

        [Fact]
        public void FullRoomBringsItsPetWhichWearsAnAccessoryBoughtWithCash()
        {
            Player(6000, 15);
            Call("Theme0", "TouchEditRoom");
            for (int i = 0; i < 10; i++)
            {
                Call("Room1(Clone)", "TouchBuyBtn", i.ToString());
                Call("PriceTooltip", "TouchBuyBtn");
                Call("SelectTooltip", "TouchConfirm");
            }
            Assert.Equal(DEFINE.POPUP.POPUP_GETANIMAL, Open);
            Call("POPUP_GETANIMAL(Clone)", "TouchConfirm");
            Assert.Equal(500, GLOBAL.lCoin);
            Assert.Equal(27, GLOBAL.iNewStar);
            Assert.Equal(1, GLOBAL.iAnimalCnt[1]);
            Assert.True(On("Room1(Clone)/Pt10") && !On("Room1(Clone)/Pt11"));

            TouchRoomCentre();
            Assert.Equal(DEFINE.POPUP.POPUP_ANIMAL, Open);
            Call("POPUP_ANIMAL(Clone)", "TouchPreView", "1");
            Assert.Equal("20", Txt("POPUP_ANIMAL(Clone)/tBtnPrice"));
            Call("POPUP_ANIMAL(Clone)", "TouchBuyBtn");
            Assert.Equal(15, GLOBAL.lCash);
            Assert.False(GLOBAL.bBuyAcc[1][1]);

            GLOBAL.lCash = 50;
            TouchRoomCentre();
            Call("POPUP_ANIMAL(Clone)", "TouchPreView", "1");
            Call("POPUP_ANIMAL(Clone)", "TouchBuyBtn");
            Call("POPUP_ANIMAL(Clone)", "TouchConfirm");
            Assert.Equal(30, GLOBAL.lCash);
            Assert.True(On("Room1(Clone)/Pt10/Acc1"));

            Boot();
            Assert.True(GLOBAL.bBuyAcc[1][1]);
            Assert.True(On("Room1(Clone)/Pt10/Acc1"));
            NoScriptErrors();
        }

        [Fact]
        public void PhotoModeCapturesTheScreenSharesItAndReturns()
        {
            Player(0);
            Call("scLobby", "TouchCamera");
            Assert.Equal(DEFINE.LOBBY_MODE.PHOTO_MODE, GLOBAL.LobbyMode);
            Assert.True(On("scLobby/PhotoBtns") && !On("scLobby/TopBtns") && !On("scLobby/MainBtns"));
            int shared = NativeShare.Shared.Count;
            Call("PhotoBtns", "TouchGetPicture");
            Assert.Equal(Screen.width, GLOBAL.ScreenShot.width);
            Assert.Equal(shared + 1, NativeShare.Shared.Count);
            Assert.True(System.IO.File.Exists(NativeShare.Shared.Last()));
            Assert.Equal(DEFINE.POPUP.POPUP_PHOTO, Open);
            Common.Popup.PopupMgr.Inst.HidePopup();
            Call("PhotoBtns", "TouchReturnLobby");
            Assert.Equal(DEFINE.LOBBY_MODE.THEME_EDIT, GLOBAL.LobbyMode);
            Assert.True(On("scLobby/TopBtns") && !On("scLobby/PhotoBtns"));
            NoScriptErrors();
        }

        [Fact]
        public void CollectionTabsListOwnedThemesFurnitureAndAnimals()
        {
            Player(1000);
            Call("Theme0", "TouchEditRoom");
            Call("Room1(Clone)", "TouchBuyBtn", "3");
            Call("PriceTooltip", "TouchBuyBtn");
            Call("SelectTooltip", "TouchConfirm");
            GLOBAL.iAnimalCnt[1] = 1;
            GLOBAL.iHaveAnimalCnt = 1;
            Call("scLobby", "TouchReturnEditTheme");
            Call("scLobby", "TouchCollection");
            Assert.Equal("3/217", Txt("COLLECTION/tCount"));
            Assert.Equal("2/210", Txt("COLLECTION/tFurnitureCount"));
            Assert.Equal(DEFINE.THEME_NAME[1], Txt("Furnitures/F1/tName"));
            Assert.Equal("2 / 30", Txt("Furnitures/F1/tCount"));
            Assert.Equal("?", Txt("Furnitures/F0/tName"));
            Call("COLLECTION", "TouchSlot", "0");
            Assert.Equal(DEFINE.POPUP.NONE, Open);
            Call("COLLECTION", "TouchSlot", "1");
            Assert.Equal(DEFINE.POPUP.POPUP_FURNITURE, Open);
            Assert.Equal(DEFINE.FURNITURE_NAME[1, 0, 3], Txt("POPUP_FURNITURE(Clone)/S3/tName"));
            Assert.Equal("?", Txt("POPUP_FURNITURE(Clone)/S23/tName"));
            Call("POPUP_FURNITURE(Clone)", "TouchConfirm");

            Call("COLLECTION", "TouchTabBtn", "1");
            Assert.True(On("COLLECTION/Animals") && !On("COLLECTION/Furnitures"));
            Assert.Equal(DEFINE.ANIMAL_NAME[1], Txt("Animals/A1/tName"));
            Assert.Equal("0 / 1", Txt("Animals/A2/tCount"));
            Call("COLLECTION", "TouchSlot", "1");
            Assert.Equal(DEFINE.POPUP.POPUP_ANIMAL, Open);
            NoScriptErrors();
        }
    }
}
