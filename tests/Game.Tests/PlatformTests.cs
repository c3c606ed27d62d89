// Issue 3: platform managers and their services (time, ads, purchases, analytics, notification).
using System;
using System.Linq;
using ELNOVO.Global;
using ELNOVO.Manager;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;
using UAnalytics = UnityEngine.Analytics.Analytics;

namespace Game.Tests
{
    /// <summary>
    /// Checks the platform managers after Boot against a local NTP server that each test instance
    /// starts. The constructor points TimeMgr at that server on the loopback address and clears the
    /// recorded analytics events, reports and scheduled notifications, so each test sees only its
    /// own. Tests drive managers by sending messages with Call and compare running counters before
    /// and after. Dispose stops the server and restores the language and platform that some tests
    /// change.
    /// </summary>
    public class PlatformTests : GameTest
    {
        /// <summary>
        /// Each test instance gets its own server, and its Clock and Stop are used later to shift
        /// or remove network time.
        /// </summary>
        readonly NtpStandIn ntp = NtpStandIn.Start(0);

        public PlatformTests()
        {
            // Set before any Boot, so every launch in these tests asks the local server for the
            // time.
            TimeMgr.sNtpServer = "127.0.0.1";
            TimeMgr.iNtpPort = ntp.Port;
            UAnalytics.Events.Clear();
            CMPlaySDKUtils.Instance.Reports.Clear();
            NPBinding.NotificationService.Scheduled.Clear();
        }

        public override void Dispose()
        {
            ntp.Stop();
            Application.systemLanguage = SystemLanguage.English;
            Application.platform = RuntimePlatform.Android;
            base.Dispose();
        }

        [Fact]
        public void DailyRewardOncePerCalendarDayAndNeverWithoutNtp()
        {
            Boot();
            // On a first launch a reward is due. Recording it with SetLastRewardedDateTime then
            // blocks another one.
            Assert.True(TimeMgr.CanRewardBeenGiven());
            TimeMgr.SetLastRewardedDateTime();
            Assert.False(TimeMgr.CanRewardBeenGiven());

            // The recorded time survives a relaunch, so the block still holds.
            Boot();   // relaunch the same day
            Assert.False(TimeMgr.CanRewardBeenGiven());

            // Shifting the server clock one day forward makes the next launch time fall on the
            // following day.
            ntp.Clock = () => DateTime.UtcNow.AddDays(1);
            Boot();   // the next calendar day
            Assert.True(TimeMgr.CanRewardBeenGiven());

            // rewarded on the same day of another month
            DateTime launch = TimeMgr.GetLaunchDateTime();
            // Picks the same day of the month one month back, or two months back when that day
            // does not exist. For example, from 31 March, one month back lands on 28 or 29
            // February, so it goes back to 31 January. This shows the month counts, not just the
            // day.
            DateTime last = launch.AddMonths(-1).Day == launch.Day ? launch.AddMonths(-1) : launch.AddMonths(-2);
            ES2.Save<DateTime>(last, "LAST_REWARD_DATE_TIME");
            Boot();
            Assert.True(TimeMgr.CanRewardBeenGiven());

            // With the server stopped, no reward is given, even though the last one is months old.
            ntp.Stop();
            Boot();
            Assert.False(TimeMgr.CanRewardBeenGiven());
            NoScriptErrors();
        }

        [Fact]
        public void InterstitialFollowsPlayCountLevelAndTimeRulesAndNeverWhenAdFree()
        {
            Boot();
            // ShownCount is a running total, so every assertion compares against this starting
            // value.
            int shown = InterstitialAd.ShownCount;
            // Play count and mode-0 level are the inputs the interstitial rules check.
            GLOBAL.iPlayCnt = 0;
            GLOBAL.iGameLevel[0] = 2;
            Call("InterstitialMgr", "EndGame");          // below level 3: none
            Assert.Equal(shown, InterstitialAd.ShownCount);

            GLOBAL.iGameLevel[0] = 4;
            Call("InterstitialMgr", "SceneChange");      // below level 5: none
            GLOBAL.iPlayCnt = 1;
            Call("InterstitialMgr", "EndGame");          // count 1 needs 60 s since launch
            Assert.Equal(shown, InterstitialAd.ShownCount);

            GLOBAL.iPlayCnt = 3;
            Call("InterstitialMgr", "EndGame");          // count 0: the first ad shows
            Assert.Equal(shown + 1, InterstitialAd.ShownCount);
            Call("InterstitialMgr", "EndGame");          // within 60 s of that ad: none
            GLOBAL.iGameLevel[0] = 5;
            Call("InterstitialMgr", "SceneChange");      // within 90 s: none
            Assert.Equal(shown + 1, InterstitialAd.ShownCount);

            GLOBAL.iGameLevel[0] = 3;                    // level 3 always shows...
            Call("InterstitialMgr", "EndGame");
            Assert.Equal(shown + 2, InterstitialAd.ShownCount);
            // bAdFree blocks even the level-3 case that otherwise always shows.
            GLOBAL.bAdFree = true;                       // ...but never ad-free
            Call("InterstitialMgr", "EndGame");
            Assert.Equal(shown + 2, InterstitialAd.ShownCount);
            NoScriptErrors();
        }

        [Fact]
        public void AResumeSettlesTheLastAdOnceAndLaterResumesLeaveItAlone()
        {
            Boot();
            var ads = Find<Platform.AdmobMgr>("AdmobMgr");
            // Sends the resume message the engine gives when the app returns to the foreground,
            // then waits a second for its handlers to run.
            void Resume() { ads.gameObject.SendMessage("OnApplicationPause", false); Wait(1); }
            Call("Popup", "ShowPopup", "POPUP_DAILYBONUS");
            // Opening the daily bonus popup and touching its ad starts a rewarded ad.
            Call("POPUP_DAILYBONUS(Clone)", "TouchAd");       // a rewarded ad; the app resumes as it closes
            Resume();
            Resume();                                         // a later app switch finds no ad to finish

            GLOBAL.iGameLevel[0] = 3;
            Call("InterstitialMgr", "EndGame");               // an interstitial, then the resume as it closes
            Resume();
            // Input is turned off just before the second resume, so the assertion shows that this
            // resume leaves it untouched.
            GLOBAL.bTouch = false;
            Resume();                                         // a later app switch leaves input as it is
            Assert.False(GLOBAL.bTouch);
            NoScriptErrors();
        }

        [Fact]
        public void UtilsGiveTheFilesPathClockTextAndFreshDraws()
        {
            Application.platform = 0;                         // the editor
            // In the editor, the file path is the persistent data folder joined with the file
            // name.
            Assert.Equal(System.IO.Path.Combine(Application.persistentDataPath, "save.dat"), ELNOVO.util.Utils.GetFilePath("save.dat"));
            // The time text is two-digit hours and minutes, with the minutes always on 00 or 30.
            Assert.Matches(@"^\d\d:(00|30)$", ELNOVO.util.Utils.GetNowTime());
            // Ten draws from 0 to 999999 give more than two distinct values, so draws are not all
            // repeating the same number.
            Assert.True(Enumerable.Range(0, 10).Select(i => ELNOVO.util.Utils.RandomRange(0, 999999)).Distinct().Count() > 2);
        }

        [Fact]
        public void ReportsCarryTheFieldsTheCodeBuilds()
        {
            Boot();
            // Boot alone sends the install event and initialises the attribution SDK.
            Assert.Contains(UAnalytics.Events, e => e.Name == ELNOVO.Platform.AnalyticsEventName.GAME_INSTALL);
            Assert.Contains("init(YOUR_APPSFLYER_DEV_KEY, AppsFlyerTrackerCallbacks)", AppsFlyer.Calls);

            // Coin, play count and level are set so this EndGame shows an interstitial. Its
            // analytics event then carries the coin total as the text "1234" and the platform as
            // "and".
            GLOBAL.lCoin = 1234;
            GLOBAL.iPlayCnt = 0;
            GLOBAL.iGameLevel[0] = 3;
            Call("InterstitialMgr", "EndGame");
            var ev = UAnalytics.Events.Last();
            Assert.Equal("1234", ev.Data["iCoin"]);
            Assert.Equal("and", ev.Data["Platform"]);
            Assert.Contains(CMPlaySDKUtils.Instance.Reports, r => r.LogName.EndsWith("_games_ad") && r.Param.EndsWith("&ad_type=1&scene=1&action=1"));
            NoScriptErrors();
        }

        [Theory]
        [InlineData(SystemLanguage.Korean, "ko-KR", "저택에서 동물들이 기다리고 있어요!")]
        [InlineData(SystemLanguage.Russian, "ru", "Животные ждут в особняке!")]
        [InlineData(SystemLanguage.Ukrainian, "uk", "Animals are waiting. Let's build a house!")]
        [InlineData(SystemLanguage.ChineseSimplified, "zh_cn", "Animals are waiting. Let's build a house!")]
        [InlineData(SystemLanguage.ChineseTraditional, "zh_tw", "Animals are waiting. Let's build a house!")]
        [InlineData(SystemLanguage.Turkish, "tr", "Animals are waiting. Let's build a house!")]
        public void LaunchSchedulesTheDailyNotificationInThePlayersLanguage(SystemLanguage lang, string code, string body)
        {
            // The language is set before Boot because the notification is scheduled at launch.
            // Languages without their own text get the English body, while the loaded culture code
            // still follows the system language.
            Application.systemLanguage = lang;
            Boot();
            var n = NPBinding.NotificationService.Scheduled.Single();
            Assert.Equal(body, n.AlertBody);
            // The notification fires about a day ahead, and the tenth of an hour covers the time
            // between scheduling and this check.
            Assert.InRange((n.FireDate - DateTime.Now).TotalHours, 23.9, 24);
            Assert.Equal(code, SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
            NoScriptErrors();
        }
    }
}
