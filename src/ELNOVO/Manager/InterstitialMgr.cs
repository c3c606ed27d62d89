/*
 * Decides when to show an interstitial ad, after a game ends or when the scene changes, and gates
 * the decision by elapsed time, a cooldown after rewarded ads and player level. The first
 * interstitial is timed from when this component woke, and every later one from the last
 * interstitial shown. GLOBAL.bSHowRewarded or GLOBAL.bSHowInterstitial, together with
 * iRewardedTime or iInterstitialTime, lengthen the wait. ShowInterstitial clears all four, records
 * the show time and then hands off to AdmobMgr and FirebaseMgr.
 */
using UnityEngine;
using ELNOVO;
using ELNOVO.Global;
using Platform;
using System;


namespace ELNOVO.Manager
{
    public class InterstitialMgr : MonoBehaviour
    {
        // 전면광고 매니져
        public static InterstitialMgr Inst;

        /// <summary>
        /// The reference time for the first interstitial, taken in Awake.
        /// </summary>
        private DateTime GameOpenTime;
        /// <summary>
        /// Set in ShowInterstitial. It is only used once bShowAdFirst is false, so it is never read
        /// before it is assigned.
        /// </summary>
        private DateTime InterstitalShowTime;
        private DateTime GameEndTime;

        /// <summary>
        /// True until the first interstitial. It chooses whether waits are measured from
        /// GameOpenTime or from InterstitalShowTime.
        /// </summary>
        private bool bShowAdFirst;

        /// <summary>
        /// Extra seconds added to the wait. They are zeroed in Awake and after every interstitial.
        /// </summary>
        public int iRewardedTime;
        public int iInterstitialTime;

        int iSceneType;

        /// <summary>
        /// Minimum seconds between ads: 60 for a play-count remainder of 0 or 1, 75 for a remainder
        /// of 2, and 90 for a scene change.
        /// </summary>
        int SHOW_INTERSTITIAL_TIME_GAME_1 = 60;
        int SHOW_INTERSTITIAL_TIME_GAME_2 = 75;
        int SHOW_INTERSTITIAL_TIME_CHANGE_SCENE = 90;

        int ADD_TIME = 15;

        /// <summary>
        /// Seconds after AdmobMgr.Inst.RewardedEndTime during which no interstitial is shown.
        /// </summary>
        int REWARDED_TIME = 60;

        void Awake()
        {	// 씬이 활성화될 때 호출된다. 
            Inst = this;

            iRewardedTime = 0;
            iInterstitialTime = 0;

            GameOpenTime = DateTime.Now;
            bShowAdFirst = true;
        }

        /// <summary>
        /// Called after a game. The decision depends on GLOBAL.iPlayCnt % 3, then is overridden by
        /// the level gate below.
        /// </summary>
        public void EndGame()
        {
            bool bShowAd = false;

            int iAddAdTime = 0;
            // Extra wait: if a rewarded ad was shown, it is 15 plus iRewardedTime, for example 15
            // + 30 = 45, which gives a 105-second threshold for remainder 1. If an interstitial
            // flag is set, iInterstitialTime replaces that sum.
            if (GLOBAL.bSHowRewarded)
            {
                iAddAdTime = ADD_TIME + iRewardedTime;
            }
            if (GLOBAL.bSHowInterstitial)
            {
                iAddAdTime = iInterstitialTime;
            }

            GameEndTime = DateTime.Now;
            switch (GLOBAL.iPlayCnt % 3)
            {
                // Remainder 0 shows an ad by default, with no check against GameOpenTime. The ad
                // is dropped within the rewarded cooldown, which also resets the count, or when
                // the last interstitial was too recent.
                case 0:
                    {
                        bShowAd = true;
                        if (GLOBAL.bSHowRewarded)
                        {
                            if ((DateTime.Now - AdmobMgr.Inst.RewardedEndTime).TotalSeconds < REWARDED_TIME)
                            {
                                bShowAd = false;
                                GLOBAL.iPlayCnt = 0;
                            }
                        }
                        if (!bShowAdFirst)
                        {
                            if ((GameEndTime - InterstitalShowTime).TotalSeconds < (SHOW_INTERSTITIAL_TIME_GAME_1 + iAddAdTime))
                            {
                                bShowAd = false;
                            }
                        }
                    }
                    break;
                // Remainder 1 needs 60 seconds plus the extra since open or since the last
                // interstitial. The count resets only when the ad will actually show.
                case 1:
                    {
                        if (bShowAdFirst)
                        {
                            if ((GameEndTime - GameOpenTime).TotalSeconds >= SHOW_INTERSTITIAL_TIME_GAME_1 + iAddAdTime)
                            {
                                bShowAd = true;
                                if (GLOBAL.bSHowRewarded)
                                {
                                    if ((DateTime.Now - AdmobMgr.Inst.RewardedEndTime).TotalSeconds < REWARDED_TIME)
                                    {
                                        bShowAd = false;
                                    }
                                    else
                                    {
                                        GLOBAL.iPlayCnt = 0;
                                    }
                                }
                                else
                                {
                                    GLOBAL.iPlayCnt = 0;
                                }
                            }
                        }
                        else
                        {
                            if ((GameEndTime - InterstitalShowTime).TotalSeconds >= SHOW_INTERSTITIAL_TIME_GAME_1 + iAddAdTime)
                            {
                                bShowAd = true;
                                if (GLOBAL.bSHowRewarded)
                                {
                                    if ((DateTime.Now - AdmobMgr.Inst.RewardedEndTime).TotalSeconds < REWARDED_TIME)
                                    {
                                        bShowAd = false;
                                    }
                                }
                                if (bShowAd)
                                {
                                    GLOBAL.iPlayCnt = 0;
                                }
                            }
                        }
                    }
                    break;
                // Same as remainder 1 but with the 75-second threshold.
                case 2:
                    {
                        if (bShowAdFirst)
                        {
                            if ((GameEndTime - GameOpenTime).TotalSeconds >= SHOW_INTERSTITIAL_TIME_GAME_2 + iAddAdTime)
                            {
                                bShowAd = true;
                                if (GLOBAL.bSHowRewarded)
                                {
                                    if ((DateTime.Now - AdmobMgr.Inst.RewardedEndTime).TotalSeconds < REWARDED_TIME)
                                    {
                                        bShowAd = false;
                                    }
                                    else
                                    {
                                        GLOBAL.iPlayCnt = 0;
                                    }
                                }
                                else
                                {
                                    GLOBAL.iPlayCnt = 0;
                                }
                            }
                        }
                        else
                        {
                            if ((GameEndTime - InterstitalShowTime).TotalSeconds >= SHOW_INTERSTITIAL_TIME_GAME_2 + iAddAdTime)
                            {
                                bShowAd = true;
                                if (GLOBAL.bSHowRewarded)
                                {
                                    if ((DateTime.Now - AdmobMgr.Inst.RewardedEndTime).TotalSeconds < REWARDED_TIME)
                                    {
                                        bShowAd = false;
                                    }
                                    else
                                    {
                                        GLOBAL.iPlayCnt = 0;
                                    }
                                }
                                else
                                {
                                    GLOBAL.iPlayCnt = 0;
                                }
                            }
                        }
                    }
                    break;
            }

            // The level gate wins over everything above. Below level 3 no ad is shown, and at
            // exactly level 3 an ad is forced even inside the rewarded cooldown, with the reset
            // count saved at once.
            if (GLOBAL.iGameLevel[0] < 3)
            {
                bShowAd = false;
            }
            else if (GLOBAL.iGameLevel[0] == 3)
            {
                bShowAd = true;
                GLOBAL.iPlayCnt = 0;

                ES2.Save(GLOBAL.iPlayCnt, "iPlayCnt");
            }

            if (bShowAd)
            {
                iSceneType = 1;
                ShowInterstitial();
            }
        }

        /// <summary>
        /// Only from level 5 on. There is no play-count condition, just 90 seconds plus the extra
        /// wait and the rewarded cooldown, and iPlayCnt is left untouched.
        /// </summary>
        public void SceneChange()
        {
            if(GLOBAL.iGameLevel[0]<5)
            {
                return;
            }

            if (bShowAdFirst)
            {
                int iAddAdTime = 0;
                if (GLOBAL.bSHowRewarded)
                {
                    iAddAdTime = ADD_TIME + iRewardedTime;
                }
                if (GLOBAL.bSHowInterstitial)
                {
                    iAddAdTime = iInterstitialTime;
                }

                // For example, with no flags set, the first scene-change ad may appear once 90
                // seconds have passed since Awake.
                if ((DateTime.Now - GameOpenTime).TotalSeconds >= SHOW_INTERSTITIAL_TIME_CHANGE_SCENE + iAddAdTime)
                {
                    if (GLOBAL.bSHowRewarded)
                    {
                        if ((DateTime.Now - AdmobMgr.Inst.RewardedEndTime).TotalSeconds < REWARDED_TIME)
                        {
                            return;
                        }
                    }

                    iSceneType = 2;
                    ShowInterstitial();
                }
            }
            else
            {
                int iAddAdTime = 0;
                if (GLOBAL.bSHowRewarded)
                {
                    iAddAdTime = ADD_TIME + iRewardedTime;
                }
                if (GLOBAL.bSHowInterstitial)
                {
                    iAddAdTime = iInterstitialTime;
                }

                if ((DateTime.Now - InterstitalShowTime).TotalSeconds >= SHOW_INTERSTITIAL_TIME_CHANGE_SCENE + iAddAdTime)
                {
                    if (GLOBAL.bSHowRewarded)
                    {
                        if ((DateTime.Now - AdmobMgr.Inst.RewardedEndTime).TotalSeconds < REWARDED_TIME)
                        {
                            return;
                        }
                    }

                    iSceneType = 2;
                    ShowInterstitial();
                }
            }
        }

        /// <summary>
        /// Clears the extra time and both ad flags before showing, so the next wait starts from the
        /// base thresholds. The show time is recorded before the ad call so the next check measures
        /// from now.
        /// </summary>
        private void ShowInterstitial()
        {
            iRewardedTime = 0;
            iInterstitialTime = 0;

            bShowAdFirst = false;
            InterstitalShowTime = DateTime.Now;

            GLOBAL.bSHowInterstitial = false;
            GLOBAL.bSHowRewarded = false;

            AdmobMgr.Inst.showInterstitialAd();
            // iSceneType is 1 when called from EndGame and 2 when called from SceneChange.
            FirebaseMgr.Inst.SendAdDataReport((int)DEFINE.ADMOB_REWARD_TYPE.INTERSTITIAL, iSceneType, 1);
        }
    }
}
