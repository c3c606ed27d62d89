/*
 * Shows the result of a cleared level and pays out its coin reward. OnShowPopup counts the play
 * and reports analytics. Only when the cleared level is new for the current game type does it pick
 * the reward in iCoin, fill the reward labels and raise that type's cleared count; replays get
 * iCoin 0. The coins are credited later by whichever button closes the popup: Home adds iCoin and
 * goes to the lobby, Next adds iCoin, and GetRewarded adds three times iCoin; the last two then
 * call GoNextLv to advance iSelectLevel. bShowNotReady, set when no rewarded ad is available,
 * blocks those buttons until TouchCLoseNotReady clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using MEC;
using ELNOVO.util;
using ELNOVO.Manager;

namespace Common.Popup
{
    public class PopupLevelClear : BasePopup
    {
        /// <summary>
        /// Coin total label, refreshed on show and again after each coin credit.
        /// </summary>
        public Text tCoin;

        /// <summary>
        /// Reward chosen in OnShowPopup and added to lCoin only by TouchHome or GetCoin; it is 0
        /// when the level was already cleared.
        /// </summary>
        int iCoin;
        int iMulti;

        public GameObject[] gCoinEff;

        /// <summary>
        /// gType[0] is shown for RTM, and gType[1] for both KGO and TA.
        /// </summary>
        public GameObject[] gType;

        public GameObject gTutoBlocker;

        /// <summary>
        /// gAdBtn, gRewardedAdBtn and tReward follow the same split: gAdBtn and gRewardedAdBtn
        /// index 0 and tReward 0 and 1 for RTM, and index 1 and tReward 2 and 3 for KGO and TA.
        /// </summary>
        public GameObject[] gAdBtn;
        public Text[] tReward;
        public GameObject[] gRewardedAdBtn;

        public GameObject gNotready;

        /// <summary>
        /// True while the not-ready panel is up; TouchHome, TouchRewarded, TouchAdsFree and
        /// TouchNext return early while it is set.
        /// </summary>
        bool bShowNotReady;
        bool bSHowRewardedBtn;

        public override void OnShowPopup(bool callback)
        {
            base.OnShowPopup(callback);

            // Reset on each show so the early-return guards in the touch handlers start open.
            bShowNotReady = false;

            // Only RTM clears count plays and notify the interstitial manager here, but iPlayCnt2
            // is saved below for every type.
            if(ELNOVO.Global.GLOBAL.gameType == ELNOVO.Global.DEFINE.GAMETYPE.RTM)
            {
                ELNOVO.Global.GLOBAL.iPlayCnt++;
                ELNOVO.Global.GLOBAL.iPlayCnt2++;
                ELNOVO.Manager.InterstitialMgr.Inst.EndGame();
            }

            // lCoin is cast to int for display; the reward is not added yet, so this shows the
            // balance before payout.
            tCoin.text = ELNOVO.util.Utils.formatNumber2((int)ELNOVO.Global.GLOBAL.lCoin);


            ES2.Save(ELNOVO.Global.GLOBAL.iPlayCnt2, "iPlayCnt2");


            // Analytics gets the one-based level, e.g. iSelectLevel 4 reports level 5.
            ELNOVO.Platform.Analytics.Inst.onGameClear((int)ELNOVO.Global.GLOBAL.gameType, ELNOVO.Global.GLOBAL.iSelectLevel + 1);
            Platform.FirebaseMgr.Inst.SendLevelDataReport(2);


            switch (ELNOVO.Global.GLOBAL.gameType)
            {
                case ELNOVO.Global.DEFINE.GAMETYPE.RTM:

                    // iGameLevel[0] holds the RTM cleared count, and this test passes when the
                    // zero-based selected level is at or past it: with a count of 3, iSelectLevel
                    // 3 pays but iSelectLevel 2 does not.
                    if (ELNOVO.Global.GLOBAL.iGameLevel[0] < ELNOVO.Global.GLOBAL.iSelectLevel + 1)
                    {
                        gType[0].SetActive(true);

                        if (ELNOVO.Global.GLOBAL.bAdFree)
                        {
                            gAdBtn[0].SetActive(false);
                        }

                        // Base reward is 200; with bNewTuto, the first two clears of the type pay
                        // 900 and 580 instead. Which one applies is judged on the count before it
                        // is raised below.
                        iCoin = 200;

                        if (ELNOVO.Global.GLOBAL.bNewTuto)
                        {
                            if (ELNOVO.Global.GLOBAL.iGameLevel[0] == 0)
                            {
                                Timing.RunCoroutine(ShowHand());
                                iCoin = 900;
                            }
                            else if (ELNOVO.Global.GLOBAL.iGameLevel[0] == 1)
                            {
                                Timing.RunCoroutine(ShowHand());
                                iCoin = 500+80;
                            }
                        }

                        // During the tutorial's first two clears, the rewarded button is hidden
                        // and its label is left unset; otherwise the label shows triple the
                        // reward, e.g. 200 gives +600.
                        if (ELNOVO.Global.GLOBAL.iGameLevel[0] < 2 && ELNOVO.Global.GLOBAL.bNewTuto)
                        {
                            gRewardedAdBtn[0].SetActive(false);
                        }
                        else
                        {
                            tReward[1].text = "+" + iCoin * 3;
                        }
                        tReward[0].text = "+" + iCoin;

                        // Raised only after the labels are set, so the tutorial checks above see
                        // the count from before this clear.
                        ELNOVO.Global.GLOBAL.iGameLevel[0]++;

                        AchievementMgr.Inst.ReportAchievement(ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.MINIGAME, 1);
                        AchievementMgr.Inst.ReportAchievement(ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.MINIGAME, 0);
                        // The coin achievement is reported with 200, whatever iCoin was set to.
                        AchievementMgr.Inst.ReportAchievement(ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.COIN, 0, 200);
                    }
                    else
                    {
                        iCoin = 0;
                    }


                    break;
                case ELNOVO.Global.DEFINE.GAMETYPE.KGO:
                    // Same test as RTM, written with <=: with a count of 5, iSelectLevel 5 pays.
                    if (ELNOVO.Global.GLOBAL.iGameLevel[1] <= ELNOVO.Global.GLOBAL.iSelectLevel)
                    {
                        gType[1].SetActive(true);

                        if (ELNOVO.Global.GLOBAL.bAdFree)
                        {
                            gAdBtn[1].SetActive(false);
                        }

                        iCoin = 200;

                        if (ELNOVO.Global.GLOBAL.bNewTuto)
                        {
                            if (ELNOVO.Global.GLOBAL.iGameLevel[1] == 0)
                            {
                                Timing.RunCoroutine(ShowHand());
                                iCoin = 900;
                            }
                            else if (ELNOVO.Global.GLOBAL.iGameLevel[1] == 1)
                            {
                                Timing.RunCoroutine(ShowHand());
                                iCoin = 500+80;
                            }
                        }

                        if (ELNOVO.Global.GLOBAL.iGameLevel[1] < 2 && ELNOVO.Global.GLOBAL.bNewTuto)
                        {
                            gRewardedAdBtn[1].SetActive(false);
                        }
                        else
                        {
                            tReward[3].text = "+" + iCoin * 3;
                        }
                        tReward[2].text = "+" + iCoin;

                        ELNOVO.Global.GLOBAL.iGameLevel[1]++;
                        AchievementMgr.Inst.ReportAchievement(ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.MINIGAME, 3);
                        AchievementMgr.Inst.ReportAchievement(ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.MINIGAME, 0);
                        AchievementMgr.Inst.ReportAchievement(ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.COIN, 0, 200);
                    }
                    else
                    {
                        iCoin = 0;
                    }
                    break;
                case ELNOVO.Global.DEFINE.GAMETYPE.TA:
                    // TA uses the same reward rules as KGO, with iGameLevel[2] as its cleared
                    // count.
                    if (ELNOVO.Global.GLOBAL.iGameLevel[2] <= ELNOVO.Global.GLOBAL.iSelectLevel)
                    {
                        gType[1].SetActive(true);

                        if (ELNOVO.Global.GLOBAL.bAdFree)
                        {
                            gAdBtn[1].SetActive(false);
                        }

                        iCoin = 200;

                        if (ELNOVO.Global.GLOBAL.bNewTuto)
                        {
                            if (ELNOVO.Global.GLOBAL.iGameLevel[2] == 0)
                            {
                                Timing.RunCoroutine(ShowHand());
                                iCoin = 900;
                            }
                            else if (ELNOVO.Global.GLOBAL.iGameLevel[2] == 1)
                            {
                                Timing.RunCoroutine(ShowHand());
                                iCoin = 500+80;
                            }
                        }

                        if (ELNOVO.Global.GLOBAL.iGameLevel[2] < 2 && ELNOVO.Global.GLOBAL.bNewTuto)
                        {
                            gRewardedAdBtn[1].SetActive(false);
                        }
                        else
                        {
                            tReward[3].text = "+" + iCoin * 3;
                        }
                        tReward[2].text = "+" + iCoin;

                        iMulti = SessionAssistant.main.iMoveCount;

                        ELNOVO.Global.GLOBAL.iGameLevel[2]++;
                        AchievementMgr.Inst.ReportAchievement(ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.MINIGAME, 2);
                        AchievementMgr.Inst.ReportAchievement(ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.MINIGAME, 0);
                        AchievementMgr.Inst.ReportAchievement(ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.COIN, 0, 200);
                    }
                    else
                    {
                        iCoin = 0;
                        iMulti = SessionAssistant.main.iMoveCount;
                    }
                    break;
            }

            Debug.Log("GLOBAL.iGameLevel[(int) DEFINE.GAMETYPE.RTM] : " + ELNOVO.Global.GLOBAL.iGameLevel[(int)ELNOVO.Global.DEFINE.GAMETYPE.RTM]);
            // Runs after the cleared count is raised but before any coins are credited.
            DataMgr.Inst.ClearGame();
        }

        private IEnumerator<float> ShowHand()
        {
            yield return Timing.WaitForSeconds(3f);
        }

        public override void OnHidePopup(bool callback)
        {
            base.OnHidePopup(callback);
        }

        public override void OnHidePopupNow(bool callback)
        {
            base.OnHidePopupNow(callback);
        }

        public override void OnUpdatePopup()
        {
            base.OnUpdatePopup();
        }

        public override void OnSetPopupData()
        {
            base.OnSetPopupData();
            ShowDelegate = OnShowCallBack;
            HideDelegate = OnHideCallBack;

            m_Trans.localPosition = ELNOVO.Global.DEFINE.STARTPOS;
            gameObject.SetActive(false);
        }

        public override void OnSetPopupButton()
        {
            base.OnSetPopupButton();
        }

        void OnShowCallBack()
        {

        }

        void OnHideCallBack()
        {
            // Returning to STARTPOS and deactivating on hide restores the state OnSetPopupData
            // leaves, so the next show starts from the same place.
            m_Trans.localPosition = ELNOVO.Global.DEFINE.STARTPOS;
            gameObject.SetActive(false);

        }

        /// <summary>
        /// Type 1 is the tripled path: it uses effect 0, adds three times iCoin and waits 2
        /// seconds. Any other type uses effect 1, adds iCoin once and waits 1.5 seconds. E.g. iCoin
        /// 580 adds 1740 or 580. After a further 0.3 seconds, it clears the TA end flag and
        /// continues with GoNextLv.
        /// </summary>
        IEnumerator<float> GetCoin(int type)
        {
            ELNOVO.Manager.SoundMgr.Inst.PlaySFX(ELNOVO.Global.SOUND.EFFCoin_01);


            if (type == 1)
            {
                gCoinEff[0].SetActive(true);
                ELNOVO.Global.GLOBAL.lCoin += (iCoin*3);

                yield return Timing.WaitForSeconds(2f);
            }
            else
            {
                gCoinEff[1].SetActive(true);
                ELNOVO.Global.GLOBAL.lCoin += (iCoin);
                yield return Timing.WaitForSeconds(1.5f);
            }
            // Runs after lCoin is credited, so it sees the new balance.
            DataMgr.Inst.ClearGame();

            tCoin.text = ELNOVO.util.Utils.formatNumber2((int)ELNOVO.Global.GLOBAL.lCoin);

            yield return Timing.WaitForSeconds(0.3f);
            TA.Global.scGlobal.bGameEnd = false;

            GoNextLv();

            yield break;
        }

        /// <summary>
        /// Advances to the next zero-based level. During the tutorial it returns to the lobby;
        /// otherwise it restarts play in the current scene through the controller for the type.
        /// E.g. iSelectLevel 24 becomes 25, which for KGO gives iSelectLevel2 26 and zone 25 / 25 =
        /// 1.
        /// </summary>
        void GoNextLv()
        {
            ELNOVO.Global.GLOBAL.iSelectLevel++;
            if (ELNOVO.Global.GLOBAL.bNewTuto)
            {
                ELNOVO.Global.GLOBAL.bTouch = false;
                ELNOVO.Manager.SoundMgr.Inst.PlaySFX(ELNOVO.Global.SOUND.SFX_BTN0);

                PopupMgr.Inst.HidePopup(false);
                SceneHandler.SetScene(ELNOVO.Global.DEFINE.SCENE.NEW_LOBBY);

                //광고
                ELNOVO.Manager.InterstitialMgr.Inst.SceneChange();
            }
            else
            {
                // This branch does not change bTouch.
                PopupMgr.Inst.HidePopup(false);
                switch (ELNOVO.Global.GLOBAL.gameType)
                {
                    case ELNOVO.Global.DEFINE.GAMETYPE.RTM:
                        // RTM receives the level as a string, e.g. "25".
                        Game.GameSetupData.Instance.setResource(ELNOVO.Global.GLOBAL.iSelectLevel.ToString());
                        Game.GameControl.Instance.StartLevel();
                        break;
                    case ELNOVO.Global.DEFINE.GAMETYPE.KGO:
                        ELNOVO.Global.GLOBAL.iSelectLevel2 = ELNOVO.Global.GLOBAL.iSelectLevel + 1;
                        ELNOVO.Global.GLOBAL.iSelectLevelZone2 = ELNOVO.Global.GLOBAL.iSelectLevel / 25;
                        Game.Chaser.ChaserGameControl.Inst.StartLevel();
                        break;
                    case ELNOVO.Global.DEFINE.GAMETYPE.TA:
                        TA.Global.scGlobal.iSelectLevel = ELNOVO.Global.GLOBAL.iSelectLevel + 1;
                        LevelTest.Inst.StartLevel();
                        break;
                }
            }

        }

        /// <summary>
        /// Credits iCoin once, with no effect or delay, and leaves for the lobby; after a replay
        /// iCoin is 0 and the balance is unchanged.
        /// </summary>
        public void TouchHome()
        {
            Debug.Log("TouchHome");
            if (!ELNOVO.Global.GLOBAL.bTouch || bShowNotReady)
            {
                return;
            }
            ELNOVO.Global.GLOBAL.bTouch = false;

            // Credited before ClearGame, so that call runs with the new balance.
            ELNOVO.Global.GLOBAL.lCoin += iCoin;
            tCoin.text = ELNOVO.util.Utils.format4((int)ELNOVO.Global.GLOBAL.lCoin);


            DataMgr.Inst.ClearGame();
            ELNOVO.Manager.SoundMgr.Inst.PlaySFX(ELNOVO.Global.SOUND.SFX_BTN0);
            PopupMgr.Inst.HidePopup(false);
            SceneHandler.SetScene(ELNOVO.Global.DEFINE.SCENE.NEW_LOBBY);
            TA.Global.scGlobal.bGameEnd = false;

            //광고
            ELNOVO.Manager.InterstitialMgr.Inst.SceneChange();
        }


        /// <summary>
        /// Starts the tripled credit; this class never calls it itself.
        /// </summary>
        public void GetRewarded()
        {
            Timing.RunCoroutine(GetCoin(1));
        }


        public void TouchRewarded()
        {
            Debug.Log("TouchRewarded");
            if (!ELNOVO.Global.GLOBAL.bTouch || bShowNotReady)
            {
                return;
            }

            // While the tutorial is on, the tap is ignored and no rewarded ad is offered.
            if (ELNOVO.Global.GLOBAL.bNewTuto)
            {
                return;
            }

            // When an ad can be shown, touches are closed and the Firebase ad report is sent.
            // Otherwise the not-ready panel opens, touches are reopened for its close button, and
            // another rewarded video is requested.
            if (Platform.AdmobMgr.Inst.canShowRewardAd())
            {
                ELNOVO.Global.GLOBAL.bTouch = false;
                Platform.AdmobMgr.Inst.ShowRewardedVideoAd(3);
                Platform.FirebaseMgr.Inst.SendAdDataReport((int)ELNOVO.Global.DEFINE.ADMOB_REWARD_TYPE.REWARD_VIDEO, 1, 1);
            }
            else
            {
                ELNOVO.Global.GLOBAL.bTouch = true;
                gNotready.SetActive(true);
                bShowNotReady = true;
                Platform.AdmobMgr.Inst.prepareRewardVideo();
            }
        }

        public void TouchAdsFree()
        {
            Debug.Log("TouchHome");
            if (!ELNOVO.Global.GLOBAL.bTouch || bShowNotReady)
            {
                return;
            }

            // Starts purchase of consumable 0 without closing the touch gate.
            ELNOVO.Platform.IapManager.Inst.BuyConsumable(0);
        }

        public void TouchNext()
        {
            Debug.Log("TouchNext");
            if (!ELNOVO.Global.GLOBAL.bTouch || bShowNotReady)
            {
                return;
            }
            ELNOVO.Global.GLOBAL.bTouch = false;
            // Type 0 credits iCoin once and then advances through GoNextLv.
            Timing.RunCoroutine(GetCoin(0));
        }

        public void TouchCLoseNotReady()
        {
            Debug.Log("TouchNext");
            // Reopens both gates and hides the panel, so the other buttons respond again.
            bShowNotReady = false;

            ELNOVO.Global.GLOBAL.bTouch = true;
            gNotready.SetActive(false);
        }
    }
}
