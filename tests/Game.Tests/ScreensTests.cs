// Issue 4: screens and popups (settings, daily bonus, achievements, back key, screen switch).
using Common.Popup;
using ELNOVO.Global;
using ELNOVO.Manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ScreensTests : GameTest
    {
        /// <summary>
        /// Reports the popup the tests treat as open: PopupMgr.Inst.curIdx only while
        /// GLOBAL.bPopupShow is set, and NONE otherwise, so a leftover curIdx is ignored once
        /// nothing is shown.
        /// </summary>
        static DEFINE.POPUP Open { get { return GLOBAL.bPopupShow ? PopupMgr.Inst.curIdx : DEFINE.POPUP.NONE; } }

        /// <summary>
        /// Presses Escape, then waits half a second so that the assertions after a call read the
        /// state after the press.
        /// </summary>
        static void Key() { Input.PressKey(KeyCode.Escape); Wait(0.5f); }

        /// <summary>
        /// Turns BGM and SFX off in the config popup, checks the icon swap and the two links, then
        /// reboots to show that both flags are reloaded as off.
        /// </summary>
        [Fact]
        public void ConfigTurnsSoundOffAndOnSavedAcrossStartsAndOpensLinks()
        {
            Boot();
            Call("scLobby", "TouchConfig");
            Assert.Equal(DEFINE.POPUP.POPUP_CONFIG, Open);
            Call("POPUP_CONFIG(Clone)", "TouchBgm");
            Call("POPUP_CONFIG(Clone)", "TouchSfx");
            Assert.False(GLOBAL.bBGM);
            Assert.True(GameObject.Find("POPUP_CONFIG(Clone)/BgmOff") != null && GameObject.Find("POPUP_CONFIG(Clone)/BgmOn") == null);
            Call("POPUP_CONFIG(Clone)", "TouchRate");
            Call("POPUP_CONFIG(Clone)", "TouchMoregame");
            // The last two opened URLs must be the rate link and then the more-games link, in the
            // order of the two touches.
            Assert.Equal(new[] { URLs.RATE_AND, URLs.MORE_GAME_AND }, Application.OpenedURLs.GetRange(Application.OpenedURLs.Count - 2, 2));
            Call("POPUP_CONFIG(Clone)", "TouchClose");
            Assert.Equal(DEFINE.POPUP.NONE, Open);
            // Closing destroys the popup's clone, not just hides it.
            Assert.Null(GameObject.Find("POPUP_CONFIG(Clone)"));

            // Setting both flags true before rebooting means any false value read afterwards must
            // have come from what was saved.
            GLOBAL.bBGM = GLOBAL.bSFX = true;
            Boot();
            Assert.False(GLOBAL.bBGM);
            Assert.False(GLOBAL.bSFX);
            Call("scLobby", "TouchConfig");
            // A second touch turns BGM back on, showing that the toggle flips the current value
            // both ways.
            Call("POPUP_CONFIG(Clone)", "TouchBgm");
            Assert.True(GLOBAL.bBGM);
            Assert.True(GameObject.Find("POPUP_CONFIG(Clone)/BgmOn") != null);
            NoScriptErrors();
        }

        /// <summary>
        /// Walks the back key through each case: it opens quit when nothing is open, closes quit
        /// and config, leaves other popups open, and opens nothing during the tutorial.
        /// </summary>
        [Fact]
        public void BackKeyClosesQuitOrConfigAndOpensQuitWhenNoneIsOpen()
        {
            Boot();
            // The tutorial flag must be clear for the key to open the quit popup; it is set again
            // near the end to show the opposite case.
            GLOBAL.bNewTuto = false;
            Key();
            Assert.Equal(DEFINE.POPUP.POPUP_QUIT, Open);
            Key();
            Assert.Equal(DEFINE.POPUP.NONE, Open);
            Call("scLobby", "TouchConfig");
            // With config open, the key closes it and destroys its clone.
            Key();
            Assert.Equal(DEFINE.POPUP.NONE, Open);
            Assert.Null(GameObject.Find("POPUP_CONFIG(Clone)"));
            // other popups stay; the tutorial keeps the quit popup away
            Call("Popup", "ShowPopup", "POPUP_NOTIFICATION");
            // A notification popup stays open after the key, unlike quit and config.
            Key();
            Assert.Equal(DEFINE.POPUP.POPUP_NOTIFICATION, Open);
            Call("Popup", "HidePopup");
            // With the tutorial flag set and no popup open, the key opens nothing.
            GLOBAL.bNewTuto = true;
            Key();
            Assert.Equal(DEFINE.POPUP.NONE, Open);
            NoScriptErrors();
        }

        /// <summary>
        /// Reads the Text component at a hierarchy path, so tests can compare on-screen labels.
        /// </summary>
        static Text Txt(string path) { return GameObject.Find(path).GetComponent<Text>(); }

        [Fact]
        public void SetSceneShowsOneScreenSetsGameTypeAndPointsPopupMgrAtIt()
        {
            Boot();
            Call("scLobby", "TouchAchive");
            Assert.Equal(DEFINE.SCENE.ACHIEVEMENT, SceneHandler.Inst.CurrentScene);
            Assert.Null(GameObject.Find("NEW_LOBBY"));
            // Each screen has its own Popup child with a PopupMgr. After each switch,
            // PopupMgr.Inst must be the visible screen's instance.
            Assert.Same(GameObject.Find("ACHIEVEMENT/Popup").GetComponent<PopupMgr>(), PopupMgr.Inst);
            Assert.Equal(DEFINE.GAMETYPE.NONE, GLOBAL.gameType);
            // Moving from the achievement screen, where gameType stays NONE, to GAME2 sets KGO and
            // removes the previous screen.
            SceneHandler.SetScene(DEFINE.SCENE.GAME2);
            Assert.Equal(DEFINE.GAMETYPE.KGO, GLOBAL.gameType);
            Assert.Null(GameObject.Find("ACHIEVEMENT"));
            SceneHandler.SetScene(DEFINE.SCENE.NEW_LOBBY);
            Assert.NotNull(GameObject.Find("NEW_LOBBY"));
            Assert.Null(GameObject.Find("GAME2"));
            Assert.Same(GameObject.Find("NEW_LOBBY/Popup").GetComponent<PopupMgr>(), PopupMgr.Inst);
            NoScriptErrors();
        }

        [Fact]
        public void ReportedProgressShowsOnTheAchievementScreenAndAClearedTierPaysOnce()
        {
            Boot();
            GLOBAL.bNewTuto = false;
            // Saving the cleared tutorial flag keeps it in effect across the later Boot.
            DataMgr.Inst.SaveNewTuto();
            // Reports progress in two categories. Afterward the manager's bNoti flag must be set.
            Call("AchievementMgr", "ReportAchievement", "MINIGAME", "1");
            Call("AchievementMgr", "ReportAchievement", "COIN", "0", "40");
            Assert.True(AchievementMgr.Inst.bNoti);
            Call("scLobby", "TouchAchive");
            // Slot1 at 1/1 pays 100 and offers Get, while Slot5 at 40/100 offers Go because its
            // tier is not reached.
            Assert.Equal("1/1", Txt("ACHIEVEMENT/List/Slot1/tInfo").text);
            Assert.Equal("100", Txt("ACHIEVEMENT/List/Slot1/tRewardText").text);
            Assert.NotNull(GameObject.Find("ACHIEVEMENT/List/Slot1/BtnGet"));
            Assert.Equal("40/100", Txt("ACHIEVEMENT/List/Slot5/tInfo").text);
            Assert.NotNull(GameObject.Find("ACHIEVEMENT/List/Slot5/BtnGo"));
            // Claiming slot 5 below its threshold pays nothing.
            Call("ACHIEVEMENT", "TouchGetReward", "5");
            Assert.Equal(0, GLOBAL.lCoin);
            // Two claims on slot 1 pay 100 once: coins 100, clear count 1, and the slot moves to
            // its next tier, 1/5, with one star.
            Call("ACHIEVEMENT", "TouchGetReward", "1");
            Call("ACHIEVEMENT", "TouchGetReward", "1");
            Assert.Equal(100, GLOBAL.lCoin);
            Assert.Equal("100", Txt("ACHIEVEMENT/tCoin").text);
            Assert.Equal("1", Txt("ACHIEVEMENT/tClearCnt").text);
            Assert.Equal("1/5", Txt("ACHIEVEMENT/List/Slot1/tInfo").text);
            Assert.NotNull(GameObject.Find("ACHIEVEMENT/List/Slot1/Star0"));
            Assert.Null(GameObject.Find("ACHIEVEMENT/List/Slot1/Star1"));
            Call("ACHIEVEMENT", "TouchLobby");
            Assert.Equal("100", Txt("NEW_LOBBY/scLobby/tCoin").text);

            // After a reboot, coins and tier progress persist, and claiming slot 1 again at 1/5
            // pays nothing.
            Boot();
            Assert.Equal(100, GLOBAL.lCoin);
            Call("scLobby", "TouchAchive");
            Call("ACHIEVEMENT", "TouchGetReward", "1");
            Assert.Equal(100, GLOBAL.lCoin);
            Assert.Equal("1/5", Txt("ACHIEVEMENT/List/Slot1/tInfo").text);
            NoScriptErrors();
        }

        /// <summary>
        /// A total of 700 crosses the 100 and 500 tiers, adding two notifications. The claims then
        /// go in order: 100/100, then 500/500, then 700/1000, which pays nothing. Together they pay
        /// 300, and the count returns to its start.
        /// </summary>
        [Fact]
        public void ProgressPastSeveralThresholdsClearsEachTierOnceAndClaimsGoInOrder()
        {
            Boot();
            GLOBAL.bNewTuto = false;
            DataMgr.Inst.SaveNewTuto();
            int noti = AchievementMgr.Inst.iNotiCnt;
            Call("AchievementMgr", "ReportAchievement", "COIN", "0", "600");
            Call("AchievementMgr", "ReportAchievement", "COIN", "0", "100");
            Assert.Equal(noti + 2, AchievementMgr.Inst.iNotiCnt);
            // Rebooting between report and claim shows that cleared tiers and the count survive a
            // restart.
            Boot();
            Call("scLobby", "TouchAchive");
            Assert.Equal("100/100", Txt("ACHIEVEMENT/List/Slot5/tInfo").text);
            Call("ACHIEVEMENT", "TouchGetReward", "5");
            Assert.Equal("500/500", Txt("ACHIEVEMENT/List/Slot5/tInfo").text);
            Call("ACHIEVEMENT", "TouchGetReward", "5");
            Assert.Equal("700/1000", Txt("ACHIEVEMENT/List/Slot5/tInfo").text);
            Call("ACHIEVEMENT", "TouchGetReward", "5");
            Assert.Equal(300, GLOBAL.lCoin);
            Assert.Equal(noti, AchievementMgr.Inst.iNotiCnt);
            NoScriptErrors();
        }

        [Fact]
        public void DailyBonusIsOfferedOnceADayPaysTheDayAndTriplesItForAnAd()
        {
            // Starts a local NTP server and points TimeMgr at its address and port, so the date
            // the game reads follows ntp.Clock.
            using var ntp = NtpStandIn.Start(0);
            TimeMgr.sNtpServer = "127.0.0.1";
            TimeMgr.iNtpPort = ntp.Port;
            Boot();
            Assert.Equal(DEFINE.POPUP.NONE, Open);   // not during the tutorial
            GLOBAL.bNewTuto = false;
            DataMgr.Inst.SaveNewTuto();
            // Once the cleared tutorial is saved, the next boot offers the bonus with day 0 as
            // present.
            Boot();
            Assert.Equal(DEFINE.POPUP.POPUP_DAILYBONUS, Open);
            Assert.NotNull(GameObject.Find("POPUP_DAILYBONUS(Clone)/Days/Day0/Present"));
            // Closing pays day 0, which is 500 coins.
            Call("POPUP_DAILYBONUS(Clone)", "TouchClose");
            Assert.Equal(500, GLOBAL.lCoin);
            Assert.Equal(DEFINE.POPUP.NONE, Open);

            // A further boot on the same day offers nothing.
            Boot();
            Assert.Equal(DEFINE.POPUP.NONE, Open);
            // One day later, the popup marks day 0 past and day 1 present, and coins stay 500
            // until a choice is made.
            ntp.Clock = () => System.DateTime.UtcNow.AddDays(1);
            Boot();
            Assert.Equal(500, GLOBAL.lCoin);
            Assert.NotNull(GameObject.Find("POPUP_DAILYBONUS(Clone)/Days/Day0/Past"));
            Assert.NotNull(GameObject.Find("POPUP_DAILYBONUS(Clone)/Days/Day1/Present"));
            // The ad choice pays 300 cash after the wait, logs an ad report with ad_type=2, and
            // closes the popup.
            Call("POPUP_DAILYBONUS(Clone)", "TouchAd");
            Wait(1);
            Assert.Equal(300, GLOBAL.lCash);
            Assert.Contains(CMPlaySDKUtils.Instance.Reports, r => r.LogName.EndsWith("_games_ad") && r.Param.Contains("ad_type=2"));
            Assert.Equal(DEFINE.POPUP.NONE, Open);
            Assert.Equal("300", Txt("NEW_LOBBY/scLobby/tCash").text);
            // After day 0 and day 1 are paid, the index reloads as 2 and cash persists.
            Boot();
            Assert.Equal(2, GLOBAL.DailyBonusIndex);
            Assert.Equal(300, GLOBAL.lCash);
            NoScriptErrors();
        }
    }
}
