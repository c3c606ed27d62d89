// Issue 6: the lobby and its housing: rooms, furniture, pets, photo mode, collection, shop, tutorial.
using System.Linq;
using Common.Popup;
using ELNOVO.Global;
using ELNOVO.Manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test boots the game, drives screens through their touch handlers by name, and checks
    /// GLOBAL values, objects found by path and, after a second Boot, what was saved.
    /// </summary>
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
            // Booting again after saving makes the test start from the saved tutorial flag, room
            // and balance, as a returning player would, rather than from values that were only set
            // in memory.
            Boot();
        }

        /// <summary>
        /// Reports NONE whenever no popup is shown, so the index of a popup that was already hidden
        /// never leaks into an assertion.
        /// </summary>
        static DEFINE.POPUP Open { get { return GLOBAL.bPopupShow ? PopupMgr.Inst.curIdx : DEFINE.POPUP.NONE; } }
        static bool On(string path) { return GameObject.Find(path) != null; }
        static string Txt(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

        [Fact]
        public void LobbyShowsBalancesOpensTheSideMenuAndSwitchesScreens()
        {
            using (var ntp = NtpStandIn.Start(0))
            {
                TimeMgr.sNtpServer = "127.0.0.1";
                TimeMgr.iNtpPort = ntp.Port;
                Player(1500, 30);
            }
            Assert.Equal(DEFINE.POPUP.POPUP_DAILYBONUS, Open);
            PopupMgr.Inst.HidePopup();
            // Coins show with a thousands separator, so 1500 reads "1,500", while cash 30 stays
            // "30".
            Assert.Equal("1,500 30 2", Txt("scLobby/tCoin") + " " + Txt("scLobby/tCash") + " " + Txt("scLobby/tStar"));
            // TouchSideBtn toggles: this first call opens the side menu, and the second call
            // further down closes it again.
            Call("scLobby", "TouchSideBtn");
            Assert.True(On("scLobby/SideBg") && On("scLobby/SideBtns/S4") && !On("scLobby/SideBtn"));
            // An achievement reported while the menu is open must light the badge on S0 at once.
            AchievementMgr.Inst.ReportAchievement(DEFINE.ACHIEVEMENT_TYPE.HOUSE, 0, 1);
            Assert.True(On("scLobby/SideBtns/S0/AchievementNoti"));
            Call("scLobby", "TouchSideBtn");
            Assert.False(On("scLobby/SideBg") || On("scLobby/SideBtns/S4"));
            Call("scLobby", "TouchAchive");
            Call("ACHIEVEMENT", "TouchLobby");
            Assert.True(On("scLobby/Noti") && On("scLobby/SideBtn"));

            // Each screen's own return handler is expected to bring the lobby back before the next
            // screen is opened.
            Call("scLobby", "TouchCollection");
            Assert.Equal(DEFINE.SCENE.COLLECTION, SceneHandler.Inst.CurrentScene);
            Call("COLLECTION", "TouchLobby");
            Call("scLobby", "TouchCashShop");
            Assert.Equal(DEFINE.SCENE.SHOP, SceneHandler.Inst.CurrentScene);
            Call("SHOP", "TouchGotoLobby");
            Assert.True(On("scLobby/TopBtns"));
            NoScriptErrors();
        }

        [Fact]
        public void RoomIsBoughtWithCoinsGetsItsThemeIsEditedAndKept()
        {
            Player(500);
            // 500 coins are too few for the room, so the test expects the need-coin popup and then
            // tries again with 5000.
            Call("Theme1", "TouchBuyRoom");
            Assert.Equal(DEFINE.POPUP.POPUP_NEEDCOIN2, Open);
            PopupMgr.Inst.HidePopup();
            GLOBAL.lCoin = 5000;
            Call("Theme1", "TouchBuyRoom");
            Assert.Equal(DEFINE.POPUP.POPUP_GETTHEME, Open);
            // The first theme rolled is kept so the test can check that TouchChange picked a
            // different one; Wait(1) leaves time for the change to land.
            int first = GLOBAL.iRoomNums[1];
            Call("POPUP_GETTHEME(Clone)", "TouchChange");
            Wait(1);
            int theme = GLOBAL.iRoomNums[1];
            Assert.NotEqual(first, theme);
            Call("POPUP_GETTHEME(Clone)", "TouchConfirm");
            // 5000 before and 3000 after means the room cost 2000.
            Assert.Equal(3000, GLOBAL.lCoin);
            Assert.Equal(4, GLOBAL.iNewStar);
            Assert.True(On("Theme1/Room" + theme + "(Clone)") && On("scLobby/RoomBtns"));
            Call("scLobby", "TouchReturnEditTheme");
            Assert.True(On("scLobby/MainBtns") && !On("scLobby/RoomBtns"));
            Call("scLobby", "TouchEdit");
            Call("Theme1", "TouchEditRoom");
            Assert.True(On("Theme1/Room" + theme + "(Clone)/Btn0"));
            Call("scLobby", "TouchReturnEditTheme");

            // After a fresh boot the theme, the balance and the built room must all come back from
            // what was saved.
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
            // 5000 down to 4900 means the first variant of piece 0 cost 100 coins.
            BuyPiece(0);
            Assert.Equal(4900, GLOBAL.lCoin);
            Assert.Equal(4, GLOBAL.iNewStar);
            Assert.True(On(room + "/A_00") && !On(room + "/Ba00") && On("SelectTooltip"));
            Assert.True(AchievementMgr.Inst.bNoti && On("scLobby/Noti"));

            // Previewing variant 0 shows C_00, the third look, which the test then buys with cash:
            // 100 down to 90 is a price of 10.
            Call("SelectTooltip", "TouchPreview", "0");
            Assert.True(On(room + "/C_00") && On("SelectTooltip/Btn1"));
            Call("SelectTooltip", "TouchBuyCashBtn", "2");
            Assert.Equal(90, GLOBAL.lCash);
            Assert.Equal(5, GLOBAL.iNewStar);
            Call("SelectTooltip", "TouchEquipBtn", "1");
            Assert.True(On(room + "/B_00") && !On(room + "/C_00"));
            Call("SelectTooltip", "TouchConfirm");
            BuyPiece(1);
            Call("SelectTooltip", "TouchPreview", "1");
            // The ad path needs Wait(1) to finish; the stored value 3 then stands for variant 2,
            // the same one-based numbering that puts B_00 and C_01 in the room after the reboot.
            Call("SelectTooltip", "TouchAdBtn", "2");
            Wait(1);
            Assert.Equal(3, GLOBAL.iSelectedFurniture[1][1]);

            Boot();
            Assert.Equal(6, GLOBAL.iFurnitureCnt[1]);
            Assert.Equal(8, GLOBAL.iNewStar);
            Assert.True(On(room + "/B_00") && On(room + "/C_01"));
            NoScriptErrors();
        }

        /// <summary>
        /// Holds a touch at the screen centre for 0.1 seconds and then runs 0.5 seconds of frames,
        /// 30 at the 1/60 frame time, so the touch is handled and the pet popup can open.
        /// </summary>
        static void TouchRoomCentre() { Host.Touch.Hold(new Vector2(Screen.width / 2, Screen.height / 2), 0.1f); EngineLoop.Run(0.5f); }

        [Fact]
        public void FullRoomBringsItsPetWhichWearsAnAccessoryBoughtWithCash()
        {
            Player(6000, 15);
            Call("Theme0", "TouchEditRoom");
            // Buying and confirming all ten pieces fills the room, which the test expects to bring
            // the pet popup.
            for (int i = 0; i < 10; i++)
            {
                BuyPiece(i);
                Call("SelectTooltip", "TouchConfirm");
            }
            Assert.Equal(DEFINE.POPUP.POPUP_GETANIMAL, Open);
            Call("POPUP_GETANIMAL(Clone)", "TouchConfirm");
            Assert.Equal(27, GLOBAL.iNewStar);
            Assert.Equal(1, GLOBAL.iAnimalCnt[1]);
            Assert.True(On("Room1(Clone)/Pt10") && !On("Room1(Clone)/Pt11"));

            TouchRoomCentre();
            Assert.Equal(DEFINE.POPUP.POPUP_ANIMAL, Open);
            Call("POPUP_ANIMAL(Clone)", "TouchPreView", "1");
            // Accessory 1 costs 20, so with 15 cash the purchase is refused, cash stays at 15 and
            // the need-credit popup opens.
            Assert.Equal("20", Txt("POPUP_ANIMAL(Clone)/tBtnPrice"));
            Call("POPUP_ANIMAL(Clone)", "TouchBuyBtn");
            Assert.Equal(15, GLOBAL.lCash);
            Assert.Equal(DEFINE.POPUP.POPUP_NEEDCREDIT, Open);
            Call("Popup", "HidePopup");

            // With 50 cash the same purchase goes through: 50 - 20 leaves the 30 asserted below.
            GLOBAL.lCash = 50;
            TouchRoomCentre();
            Call("POPUP_ANIMAL(Clone)", "TouchPreView", "1");
            Call("POPUP_ANIMAL(Clone)", "TouchBuyBtn");
            Call("POPUP_ANIMAL(Clone)", "TouchConfirm");
            Assert.Equal(30, GLOBAL.lCash);
            Assert.True(On("Room1(Clone)/Pt10/Acc1"));
            // an owned accessory equipped (and saved) is what Cancel keeps
            TouchRoomCentre();
            Call("POPUP_ANIMAL(Clone)", "TouchPreView", "0");
            Call("POPUP_ANIMAL(Clone)", "TouchBuyBtn");
            Call("POPUP_ANIMAL(Clone)", "TouchSelect", "1");
            Call("POPUP_ANIMAL(Clone)", "TouchCancle");
            Assert.True(GLOBAL.iSelectAnimalAcc[1] == 1 && On("Room1(Clone)/Pt10/Acc1") && !On("Room1(Clone)/Pt10/Acc0"));

            Boot();
            Assert.True(GLOBAL.bBuyAcc[1][1] && On("Room1(Clone)/Pt10/Acc1"));
            NoScriptErrors();
        }

        [Fact]
        public void PhotoModeCapturesTheScreenSharesItAndReturns()
        {
            // Photo mode costs nothing, so an empty balance is enough.
            Player(0);
            Call("scLobby", "TouchCamera");
            Assert.True(On("scLobby/PhotoBtns") && !On("scLobby/TopBtns") && !On("scLobby/MainBtns"));
            // The count is taken first because the list of shared files can already hold entries,
            // so only this test's single share is checked.
            int shared = NativeShare.Shared.Count;
            Call("PhotoBtns", "TouchGetPicture");
            Assert.Equal(Screen.width, GLOBAL.ScreenShot.width);
            Assert.Equal(shared + 1, NativeShare.Shared.Count);
            Assert.True(System.IO.File.Exists(NativeShare.Shared.Last()));
            // The console's "shared" entry is expected as the count, then ", last ", then the last
            // file's path.
            Assert.Equal((shared + 1) + ", last " + NativeShare.Shared.Last(), Host.Console_.Snapshot()["shared"]);
            Assert.Equal(DEFINE.POPUP.POPUP_PHOTO, Open);
            PopupMgr.Inst.HidePopup();
            Call("PhotoBtns", "TouchReturnLobby");
            Assert.True(On("scLobby/TopBtns") && !On("scLobby/PhotoBtns"));
            NoScriptErrors();
        }

        [Fact]
        public void CollectionTabsListOwnedThemesFurnitureAndAnimals()
        {
            Player(1000);
            Call("Theme0", "TouchEditRoom");
            BuyPiece(3);
            Call("SelectTooltip", "TouchConfirm");
            GLOBAL.iAnimalCnt[1] = 1;
            GLOBAL.iHaveAnimalCnt = 1;
            Call("scLobby", "TouchReturnEditTheme");
            Call("scLobby", "TouchCollection");
            Assert.Equal("3/217", Txt("COLLECTION/tCount"));
            Assert.Equal("2/210", Txt("COLLECTION/tFurnitureCount"));
            // An owned theme shows its name, while one not yet owned shows "?".
            Assert.Equal(DEFINE.THEME_NAME[1], Txt("Furnitures/F1/tName"));
            Assert.Equal("?", Txt("Furnitures/F0/tName"));
            // A slot the player doesn't own opens no popup; an owned slot opens the furniture
            // popup.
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

        [Fact]
        public void ShopPaysOnlyWhatTheStorePaysSavesItAndHidesTheAdFreeOfferWhenAdFree()
        {
            Player(200, 5);
            Call("scLobby", "TouchCashShop");
            Assert.Equal("200 5", Txt("SHOP/Info/tCoin") + " " + Txt("SHOP/Info/tCash"));
            Call("SHOP", "TouchCostume");
            Assert.True(On("SHOP/Costume/C0") && !On("SHOP/Credit/C0"));
            Call("SHOP", "TouchCredit");
            // Neither purchase is paid by the store, so the request count grows by two while cash
            // stays 5 and the ad-free offer remains.
            int asked = StoreStandIn.Requests.Count;
            Call("SHOP", "TouchBuyCredit", "2");
            Call("SHOP", "TouchBuyCredit", "0");
            Assert.Equal(asked + 2, StoreStandIn.Requests.Count);
            Assert.True(GLOBAL.lCash == 5 && !GLOBAL.bAdFree && On("SHOP/AdFree"));

            // Each PayNextPurchase covers only the call that follows it; together the two paid
            // purchases leave 305 cash, 300 more than the 5 held.
            StoreStandIn.PayNextPurchase();
            Call("SHOP", "TouchBuyCredit", "0");
            StoreStandIn.PayNextPurchase();
            Call("SHOP", "TouchBuyCredit", "2");
            Assert.True(GLOBAL.bAdFree && GLOBAL.lCash == 305);
            // The same values must also be in the save, not only in GLOBAL.
            Assert.True(ES2.Load<bool>("bAdFree") && ES2.Load<long>("lCash") == 305);
            Call("SHOP", "TouchGotoLobby");
            Call("scLobby", "TouchCashShop");
            Assert.False(On("SHOP/AdFree"));
            NoScriptErrors();
        }

        /// <summary>
        /// A purchase takes two touches: the piece's buy button in the room, then the buy button on
        /// the price tooltip.
        /// </summary>
        static void BuyPiece(int piece)
        {
            Call("Room1(Clone)", "TouchBuyBtn", piece.ToString());
            Call("PriceTooltip", "TouchBuyBtn");
        }

        /// <summary>Wins a tutorial level (the ball meets each duck, as the start's `hit`) and takes its pay back to the lobby.</summary>
        static void WinLevel(params string[] ducks)
        {
            Assert.Equal(DEFINE.SCENE.GAME1, SceneHandler.Inst.CurrentScene);
            // The waits before and after the hits leave the level time to load and the clear slide
            // time to appear.
            Wait(2);
            foreach (var duck in ducks) Host.Console_.Hit(duck, "PlayerBall");
            Wait(2);
            Call("SLIDE_LEVEL_CLEAR(Clone)", "TouchNext");
            Wait(3);
        }

        [Fact]
        public void NewPlayerWalksTheTutorialWhichIsSavedAndEndsForGood()
        {
            // Events are cleared first, so the count covers only the boots in this test.
            var events = UnityEngine.Analytics.Analytics.Events;
            int tutoReports() { return events.Count(e => e.Name == ELNOVO.Platform.AnalyticsEventName.F_TUTO); }
            events.Clear();
            Boot();
            // A new player lands on tutorial step T0, and that boot reports one tutorial step.
            Assert.True(GLOBAL.bNewTuto && On("scTutoMgr/T0"));
            Assert.Equal(1, tutoReports());
            Call("scTutoMgr", "NextTuto");
            Call("Theme0", "TouchEditRoom");
            Call("scTutoMgr", "NextTuto");
            BuyPiece(0);
            Assert.Equal(DEFINE.POPUP.POPUP_NEEDCOIN2, Open);
            Wait(3);
            Assert.True(On("scTutoMgr/T5"));
            Call("scTutoMgr", "NextTuto");
            // The tutorial index is saved as the player goes, so a restart would resume at step 6.
            Assert.Equal(6, ES2.Load<int>("iNewTutoIdx"));

            WinLevel("Duck1", "Duck2");
            Assert.Equal(DEFINE.SCENE.NEW_LOBBY, SceneHandler.Inst.CurrentScene);
            BuyPiece(1);
            // 700 coins here and 680 after the final reboot mean the later tutorial purchases
            // spent 20 in all.
            Assert.Equal(700, GLOBAL.lCoin);
            Call("SelectTooltip", "TouchConfirm");
            Assert.Equal(10, GLOBAL.iNewTutoIdx);
            Call("scTutoMgr", "NextTuto");
            BuyPiece(2);
            Wait(3);
            Call("scTutoMgr", "NextTuto");
            WinLevel("Duck1", "Duck2", "Duck3");
            Assert.Equal(14, GLOBAL.iNewTutoIdx);
            BuyPiece(2);
            Call("SelectTooltip", "TouchConfirm");
            Assert.Equal(DEFINE.POPUP.POPUP_NEEDCOIN2, Open);
            Call("scTutoMgr", "NextTuto");
            // The last tutorial step clears the flag and leaves the player in the first game
            // scene.
            Assert.False(GLOBAL.bNewTuto);
            Assert.Equal(DEFINE.SCENE.GAME1, SceneHandler.Inst.CurrentScene);

            events.Clear();
            // On the next boot the finished tutorial neither builds its manager nor reports a
            // step.
            Boot();
            Assert.False(GLOBAL.bNewTuto || On("scTutoMgr"));
            Assert.Equal(0, tutoReports());   // the finished tutorial reports no step
            Assert.Equal(1, GLOBAL.iSelectedFurniture[1][1]);
            Assert.Equal(680, GLOBAL.lCoin);
            NoScriptErrors();
        }

        [Fact]
        public void ShortBalancesRefuseFurnitureAndEachGameOpensAtItsOwnStars()
        {
            // Piece 0 costs 100 coins (see the furniture test), so 50 is refused: nothing is
            // selected and no price tooltip stays open.
            Player(50);
            GLOBAL.iNewStar = 9;
            Call("Theme0", "TouchEditRoom");
            BuyPiece(0);
            Assert.Equal(DEFINE.POPUP.POPUP_NEEDCOIN2, Open);
            Assert.False(GLOBAL.iSelectedFurniture[1][0] != 0 || On("PriceTooltip"));
            PopupMgr.Inst.HidePopup();

            // 100 coins is exactly enough; the stars go from 9 to 11, which opens game 1 but not
            // game 2.
            GLOBAL.lCoin = 100;
            BuyPiece(0);
            Assert.Equal(11, GLOBAL.iNewStar);
            Assert.True(GLOBAL.bGameOpened[1] && !GLOBAL.bGameOpened[2]);
            Call("SelectTooltip", "TouchPreview", "0");
            Call("SelectTooltip", "TouchBuyCashBtn", "2");
            Assert.Equal(DEFINE.POPUP.POPUP_NEEDCREDIT, Open);
            Assert.False(GLOBAL.bOpenedFurniture[1][3][0]);
            NoScriptErrors();
        }
    }
}
