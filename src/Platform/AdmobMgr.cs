/*
 * Loads and shows Google Mobile Ads interstitial, banner and rewarded video ads, and turns their
 * events into the game's global touch lock, reward flags, timing values and analytics reports.
 * Start sets the static instance, keeps the object across scenes, takes the Android ad unit IDs
 * and initializes the SDK before preparing each ad. Showing an ad sets adType, and when the app
 * resumes from pause, CloseAdEvt uses adType and the rewarded flags to unlock touch and record how
 * long the ad ran. After a reward, AdReward calls the popup action that matches the type passed to
 * ShowRewardedVideoAd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

namespace Platform {
    public class AdmobMgr : MonoBehaviour
    {
        public string appidEditor = "unused";
        public string appidIOS;
        public string appidAndroid;

        /// <summary>
        /// Read in initialize together with the global ad-free flag; a banner is requested only
        /// when this is true and ad-free is off.
        /// </summary>
        public bool bannedEnabled = true;

        public string bannerAdUnitEditor = "unused";
        public string bannerAdUnitIOS;
        public string bannerAdUnitAndroid;

        public string interstitialAdUnitEditor = "unused";
        public string interstitialAdUnitIOS;
        public string interstitialAdUnitAndroid;

        public string rewardAdUnitEditor = "unused";
        public string rewardAdUnitIOS;
        public string rewardAdUnitAndroid;

        /// <summary>
        /// Each failed rewarded load waits the attempt count times this many seconds before
        /// retrying; with 5, the first retry waits 5 s and the third waits 15 s.
        /// </summary>
        public float rewardReloadDelayIncrement = 5.0f;

        /// <summary>
        /// Once the attempt count passes this, reloadRewardAd stops calling prepareRewardVideo; a
        /// successful load resets the count to zero.
        /// </summary>
        public int rewardReloadMaxAttempts = 10;

        /// <summary>
        /// Each ID in this list is added to every ad request, alongside the simulator, by
        /// registerTestDevices.
        /// </summary>
        [Tooltip("Search for \"AdRequest.Builder\" in device logs to find device ID")]
        public List<string> testDevices;

        private string _currentBannerAdUnitID;
        private string _currentInterstitialAdUnitID;
        private string _currentRewardAdUnitID;

        private InterstitialAd _interstitialAd;
        private RewardBasedVideoAd _rewardAd;
        private BannerView _bannerAd;

        /// <summary>
        /// Keeps the rewarded handlers from being added twice, since prepareRewardVideo reuses the
        /// same shared SDK instance on every call.
        /// </summary>
        private bool _rewardAdEventListening;
        /// <summary>
        /// True from a rewarded load request until that load succeeds or fails; showRewardAd checks
        /// it so it does not start a second request while one is in flight.
        /// </summary>
        private bool _rewardAdLoadStarted;
        private int _rewardAdReloadAttempts;
        /// <summary>
        /// Set by ShowRewardedVideoAd: values 0 to 4 choose the popup action in AdReward, and 0 and
        /// 3 keep touch locked after a reward.
        /// </summary>
        int type = 0;
        public static AdmobMgr Inst;

        /// <summary>
        /// Called with success, amount and reward type; a close without a reward passes false, 0
        /// and an empty string.
        /// </summary>
        public delegate void RewardVideoEvent(bool _succeed, float _rewardAmount, string _rewardType);

        /// <summary>
        /// Cleared after its first invoke in onRewardAdEnded or onRewardAdRewarded, so each
        /// subscriber hears about one ad only.
        /// </summary>
        public event RewardVideoEvent rewardVideoEnded;
        public event RewardVideoEvent feverRewardVideoEnded;

        DateTime RewardedStartTime;
        public DateTime RewardedEndTime;
        DateTime InterstitalStartTime;
        /// <summary>
        /// 0 means no ad, 1 a rewarded ad and 2 an interstitial; it is set when an ad is shown,
        /// read by CloseAdEvt after resume, then reset to 0.
        /// </summary>
        int adType = 0;
        /// <summary>
        /// bShowRewardedStart is set when a rewarded ad is shown and bShowRewardedEnd when it
        /// closes or AdReward finishes; bShowRewarded is set only by AdReward. CloseAdEvt waits for
        /// both start and end.
        /// </summary>
        bool bShowRewarded = false;
        bool bShowRewardedStart = false;
        bool bShowRewardedEnd = false;

        void Start()
        {

            // Inst is set here in Start, so the static helpers return false if they are called
            // before this object's Start has run.
            Inst = this;
            // Keeps this instance and its loaded ads alive across scene loads.
            DontDestroyOnLoad(gameObject);
            Debug.Log("Screen.dpi : " + Screen.dpi);
            Debug.Log("Screen.width : " + Screen.width);
            Debug.Log("Screen.height : " + Screen.height);

            // Every prepare method checks these current-ID fields, so an empty or null Android ID
            // here turns that ad type off.
            _currentInterstitialAdUnitID = interstitialAdUnitAndroid;
            _currentBannerAdUnitID = bannerAdUnitAndroid;
            _currentRewardAdUnitID = rewardAdUnitAndroid;

            MobileAds.Initialize(appidAndroid);
            initialize();
        }

        public void initialize()
        {
            // Resetting adType here means a resume check that is still pending would finish no ad.
            adType = 0;
            prepareInterstitial();
            prepareRewardVideo();
            {
                if (bannedEnabled && !ELNOVO.Global.GLOBAL.bAdFree)
                {
                    prepareBanner();
                }
            }
        }
        void OnApplicationPause(bool pause)
        {
            Debug.Log("OnApplicationPause");
            // Only a resume (pause false) schedules CloseAdEvt, which finishes whichever ad adType
            // says was showing.
            if (pause == false)
            {
                StartCoroutine("CloseAdEvt");
            }
        }
        IEnumerator CloseAdEvt()
        {
            // The half-second real-time wait lets the close and reward callbacks run first, and it
            // is unaffected by Time.timeScale.
            yield return new WaitForSecondsRealtime(0.5f);
            if (adType == 1)
            {
                // Until both the start and end flags are set, the coroutine starts itself again
                // and rechecks every 0.5 s for as long as the rewarded ad has not closed.
                if (bShowRewardedStart && bShowRewardedEnd)
                {
                    if (bShowRewarded)
                    {
                        // Retry and level-clear rewards (types 0 and 3) keep touch locked; for
                        // other types touch stays as the reward handlers left it.
                        if (type == 0 || type == 3)
                        { ELNOVO.Global.GLOBAL.bTouch = false; }

                        ELNOVO.Global.GLOBAL.bSHowRewarded = true;
                        RewardedEndTime = DateTime.Now;
                        // Duration is in whole seconds from show to resume; for example, 31.7 s
                        // becomes 31.
                        ELNOVO.Manager.InterstitialMgr.Inst.iRewardedTime = (int)(DateTime.Now - RewardedStartTime).TotalSeconds;

                    }
                    else
                    {
                        ELNOVO.Global.GLOBAL.bTouch = true;
                    }
                    // Reset all three and adType together so the next rewarded ad starts from a clean
                    // state and a later resume finds no ad to finish.
                    bShowRewarded = false;
                    bShowRewardedStart = false;
                    bShowRewardedEnd = false;
                    adType = 0;
                }
                else
                {
                    StartCoroutine("CloseAdEvt");
                }

            }
            else if (adType == 2)
            {
                ELNOVO.Global.GLOBAL.bTouch = true;
                // Uses the same whole-second truncation as the rewarded duration, measured from
                // showInterstitialAd to resume.
                ELNOVO.Manager.InterstitialMgr.Inst.iInterstitialTime = (int)(DateTime.Now - InterstitalStartTime).TotalSeconds;
                adType = 0;
            }
        }

        public void prepareInterstitial()
        {
            // A null or empty unit ID skips the request and leaves _interstitialAd unchanged.
            if (_currentInterstitialAdUnitID != null && _currentInterstitialAdUnitID.Length > 0)
            {
                Debug.Log("Preparing interstitial ad... ");
                // A new InterstitialAd object is created for each load; callers destroy the
                // previous one through destroyInterstitialAd before preparing again.
                _interstitialAd = new InterstitialAd(_currentInterstitialAdUnitID);

                _interstitialAd.OnAdLoaded += onInterstitialAdLoaded;
                _interstitialAd.OnAdFailedToLoad += onInterstitialAdLoadFailed;

                // The npa extra set to 1 requests non-personalized ads; every request in this
                // class sets it.
                AdRequest req = new AdRequest.Builder().AddExtra("npa", "1").Build();
                registerTestDevices(req);
                _interstitialAd.LoadAd(req);
                Debug.Log("Interstitial ad load requested");
            }
        }

        public void prepareBanner()
        {
            Debug.Log("prepareBanner");
            if (_currentBannerAdUnitID != null && _currentBannerAdUnitID.Length > 0)
            {
                Debug.Log("Preparing banner ad... ");
                _bannerAd = new BannerView(_currentBannerAdUnitID, AdSize.SmartBanner, AdPosition.Bottom);

                AdRequest req = new AdRequest.Builder().AddExtra("npa", "1").Build();
                registerTestDevices(req);

                _bannerAd.LoadAd(req);
                Debug.Log("banner ad load requested");
            }
        }

        public void prepareRewardVideo()
        {
            if (_currentRewardAdUnitID != null && _currentRewardAdUnitID.Length > 0)
            {
                Debug.Log("Preparing reward ad... ");
                // The rewarded ad is an SDK singleton, so handlers are attached once and each
                // later call only issues a new load.
                _rewardAd = RewardBasedVideoAd.Instance;

                if (!_rewardAdEventListening)
                {
                    _rewardAd.OnAdLoaded += onRewardAdLoaded;
                    _rewardAd.OnAdFailedToLoad += onRewardAdLoadFailed;
                    _rewardAd.OnAdStarted += onRewardAdStarted;
                    _rewardAd.OnAdClosed += onRewardAdEnded;
                    _rewardAd.OnAdRewarded += onRewardAdRewarded;
                    _rewardAdEventListening = true;
                }

                AdRequest req = new AdRequest.Builder().AddExtra("npa", "1").Build();
                registerTestDevices(req);
                _rewardAd.LoadAd(req, _currentRewardAdUnitID);
                _rewardAdLoadStarted = true;
                Debug.Log("Reward ad load requested");
            }
        }

        void registerTestDevices(AdRequest _req)
        {
            // The simulator is added to every request, before any listed devices.
            _req.TestDevices.Add(AdRequest.TestDeviceSimulator);

            if (testDevices != null)
            {
                foreach (string _deviceID in testDevices)
                {
                    _req.TestDevices.Add(_deviceID);
                }
            }
        }
        /// <summary>
        /// Tries to shows interstitial ad if one is loaded
        /// Returns false if unable to (not loaded or null instance)
        /// </summary>
        public bool showInterstitialAd()
        {
            if (ELNOVO.Global.GLOBAL.bAdFree)
                return false;

            Debug.Log("Want to show an interstitial ad here");

            // The close handler is attached only when the ad is actually shown, and
            // destroyInterstitialAd removes it again.
            if (_interstitialAd != null && _interstitialAd.IsLoaded())
            {
                _interstitialAd.OnAdClosed += onInterstitialAdEnded;
                Debug.Log("Interstitial ad is about to shown");
                // adType 2 lets CloseAdEvt record the interstitial duration and unlock touch on
                // resume.
                adType = 2;
                ELNOVO.Global.GLOBAL.bSHowInterstitial = true;
                InterstitalStartTime = DateTime.Now;
                _interstitialAd.Show();
                ELNOVO.Platform.Analytics.Inst.onInterstitial();
                return true;
            }
            else
            {
                Debug.Log("Interstitial ad is not ready");
                Platform.FirebaseMgr.Inst.SendAdDataReport((int)ELNOVO.Global.DEFINE.ADMOB_REWARD_TYPE.INTERSTITIAL, -1,
                    (int)ELNOVO.Global.DEFINE.ADMOB_LOAD_TYPE.FAIL);
            }
            return false;
        }

        void onInterstitialAdEnded(System.Object _sender, System.EventArgs _args)
        {
            Debug.Log("An interstitial ad is ended");
            // The finished ad is destroyed and a new one is requested at once, so the next
            // showInterstitialAd can find one loaded.
            destroyInterstitialAd();
            prepareInterstitial();
            ELNOVO.Global.GLOBAL.bTouch = true;
            // Touch is unlocked now and again after 0.85 s of real time, when the ENDED report is
            // sent.
            StartCoroutine("AdInterstitialEnd");
        }
        IEnumerator AdInterstitialEnd()
        {
            yield return new WaitForSecondsRealtime(0.85f);
            ELNOVO.Global.GLOBAL.bTouch = true;
            FirebaseMgr.Inst.SendAdDataReport((int)ELNOVO.Global.DEFINE.ADMOB_REWARD_TYPE.INTERSTITIAL, -1,
                (int)ELNOVO.Global.DEFINE.ADMOB_LOAD_TYPE.ENDED);
        }
        void onInterstitialAdLoaded(System.Object _sender, System.EventArgs _args)
        {
            ELNOVO.Global.GLOBAL.bTouch = true;
            Debug.Log("An interstitial ad is loaded");
        }

        void onInterstitialAdLoadFailed(System.Object _sender, AdFailedToLoadEventArgs _args)
        {
            ELNOVO.Global.GLOBAL.bTouch = true;
            Debug.Log("An interstitial ad is failed to load");
            Debug.Log(_args.Message);
            // Unlike the rewarded path, a failed interstitial load is destroyed and requested
            // again right away, with no added wait.
            destroyInterstitialAd();
            prepareInterstitial();
        }

        void destroyInterstitialAd()
        {
            // Both callers run from this ad's own events, so _interstitialAd has been created by
            // the time this runs.
            _interstitialAd.OnAdClosed -= onInterstitialAdEnded;
            _interstitialAd.OnAdFailedToLoad -= onInterstitialAdLoadFailed;

            _interstitialAd.Destroy();
            Debug.Log("Interstitial ad is destroyed");
        }

        public void ShowRewardedVideoAd(int _type)
        {
            Debug.Log("ShowRewardedVideoAd");
            // The type is stored before showing, so analytics and AdReward use this flow.
            type = _type;
            showRewardAd();
        }

        public bool showRewardAd()
        {
            Debug.Log("Want to show an reward ad here");
            if (_rewardAd != null && _rewardAd.IsLoaded())
            {
                Debug.Log("reward ad is about to shown");
                // Marks this ad as started so CloseAdEvt waits for its close before finishing.
                bShowRewardedStart = true;
                
                adType = 1;
                
                RewardedStartTime = DateTime.Now;
                _rewardAd.Show();
                ELNOVO.Platform.Analytics.Inst.onAdStart(type);
                return true;
            }

            else
            {
                // With no ad loaded, touch is unlocked, the start flag is cleared and a load is
                // requested only if none is already in flight.
                ELNOVO.Global.GLOBAL.bTouch = true;
                bShowRewardedStart = false;
                Debug.Log("reward ad is not ready");
                if (!_rewardAdLoadStarted)
                {
                    prepareRewardVideo();
                }
                Platform.FirebaseMgr.Inst.SendAdDataReport((int)ELNOVO.Global.DEFINE.ADMOB_REWARD_TYPE.REWARD_VIDEO, -1,
                    (int)ELNOVO.Global.DEFINE.ADMOB_LOAD_TYPE.FAIL);

            }
            return false;
        }

        public bool canShowRewardAd()
        {
            return (_rewardAd != null && _rewardAd.IsLoaded());
        }

        void onRewardAdLoaded(System.Object _sender, System.EventArgs _args)
        {
            _rewardAdLoadStarted = false;
            _rewardAdReloadAttempts = 0;
            Debug.Log("A reward ad is loaded");
        }

        void onRewardAdStarted(System.Object _sender, System.EventArgs _args)
        {
            Debug.Log("A reward ad is started");
        }

        void onRewardAdEnded(System.Object _sender, System.EventArgs _args)
        {
            ELNOVO.Global.GLOBAL.bTouch = true;
            // If the close arrives before the reward event, the callback below receives a failure
            // and is cleared, so the later reward no longer reaches it.
            bShowRewarded = false;
            bShowRewardedEnd = true;
            Debug.Log("An reward ad is ended");
            if (rewardVideoEnded != null)
            {
                rewardVideoEnded.Invoke(false, 0.0f, string.Empty);
                rewardVideoEnded = null;
            }
            ELNOVO.Platform.Analytics.Inst.onAdCancel(type);
            Platform.FirebaseMgr.Inst.SendAdDataReport((int)ELNOVO.Global.DEFINE.ADMOB_REWARD_TYPE.REWARD_VIDEO, -1,
                (int)ELNOVO.Global.DEFINE.ADMOB_LOAD_TYPE.ENDED);
            prepareRewardVideo();
            ELNOVO.Global.GLOBAL.bTouch = true;
        }

        void onRewardAdLoadFailed(System.Object _sender, AdFailedToLoadEventArgs _args)
        {
            ELNOVO.Global.GLOBAL.bTouch = true;
            bShowRewarded = false;
            _rewardAdLoadStarted = false;
            Debug.Log("An reward ad is failed to load");
            Debug.Log(_args.Message);
            // Retries after a growing delay; see reloadRewardAd.
            StartCoroutine("reloadRewardAd");
        }

        void onRewardAdRewarded(System.Object _sender, Reward _args)
        {
            Debug.Log("An reward ad is rewarded 0");
            ELNOVO.Global.GLOBAL.bSHowRewarded = true;
            ELNOVO.Global.GLOBAL.bTouch = true;
            // Touch stays locked for types 0 and 3 until CloseAdEvt or the popup action handles
            // it.
            if (type == 0 || type == 3)
            { ELNOVO.Global.GLOBAL.bTouch = false; }

            if (rewardVideoEnded == null)
            {
                Debug.Log("An reward ad is rewarded NULL ");
            }

            if (rewardVideoEnded != null)
            {
                Debug.Log("An reward ad is rewarded 1 type : " + type);
                rewardVideoEnded.Invoke(true, (float)_args.Amount, _args.Type);
                rewardVideoEnded = null;
                Debug.Log("An reward ad is rewarded 2");
            }
            // The popup action runs 0.5 s later in real time, after this handler has returned.
            StartCoroutine("AdReward");
            prepareRewardVideo();
        }
        IEnumerator AdReward()
        {
            yield return new WaitForSecondsRealtime(0.5f);
            ELNOVO.Manager.AchievementMgr.Inst.ReportAchievement(ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.REWARDAD, 0, 1);
            ELNOVO.Platform.Analytics.Inst.onAdCompleted(type);
            // Type 0 retries after running out of moves, 1 changes the room, 2 buys a furniture
            // item, 3 grants the level-clear reward and 4 the daily bonus. Any other type only
            // reports the achievement and analytics. Each lookup needs an object named Popup
            // holding that component in its children.
            if (type == 0)
            {
                GameObject.Find("Popup").GetComponentInChildren<Common.Popup.PopupOutofMoves>().RetryForReward();
            }
            else if (type == 1)
            {
                GameObject.Find("Popup").GetComponentInChildren<Common.Popup.PopupSelectTheme>().ChangeRoom();
            }
            else if (type == 2)
            {
                GameObject.Find("Popup").GetComponentInChildren<Common.NewLobby.scSelectTooltip>().Buy3rdFurniture();
            }
            else if (type == 3)
            {
                GameObject.Find("Popup").GetComponentInChildren<Common.Popup.PopupLevelClear>().GetRewarded();
            }
            else if (type == 4)
            {
                GameObject.Find("Popup").GetComponentInChildren<Common.Popup.PopupDailyBonus>().GetRewardedAd();
            }
            // Setting both flags lets a waiting CloseAdEvt finish through its rewarded branch.
            bShowRewarded = true;
            bShowRewardedEnd = true;
        }

        IEnumerator reloadRewardAd()
        {
            // The count rises before the wait, so with defaults the 11th failure waits 55 s (11 ×
            // 5) and then stops without reloading.
            _rewardAdReloadAttempts++;
            yield return new WaitForSecondsRealtime(_rewardAdReloadAttempts * rewardReloadDelayIncrement);
            if (_rewardAdReloadAttempts <= rewardReloadMaxAttempts)
            {
                prepareRewardVideo();
            }
        }

        /// <summary>
        /// The static helpers return false whenever Inst has not been set.
        /// </summary>
        public static bool showInterstitial()
        {
            if (Inst != null)
                return Inst.showInterstitialAd();
            return false;
        }

        public static bool showReward(RewardVideoEvent _callback)
        {
            if (Inst != null)
            {
                // The callback is subscribed before showing so it is in place when the ad events
                // fire.
                Inst.rewardVideoEnded += _callback;
                bool bShown = Inst.showRewardAd();
                // Unsubscribed when no ad shows, so a later ad does not call it.
                if (!bShown)
                    Inst.rewardVideoEnded -= _callback;
                return bShown;
            }
            return false;
        }

        public static bool canShowReward()
        {
            if (Inst != null)
                return Inst.canShowRewardAd();
            return false;
        }
    }
}
