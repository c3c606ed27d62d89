/*
 * Turns game, ad, share, purchase and sign-in happenings into named analytics events. Each public
 * method builds a new string dictionary of properties keyed by AnalyticsPropName and passes it,
 * with an AnalyticsEventName, to FirebaseMgr.Inst.SendCustomEvt. That method adds platform, client
 * version, play-time and coin fields to the same dictionary, then sends it to Unity Analytics and
 * FbMgr. Start sets the static Inst, sends either the install or the launch event, requests the
 * advertising id, and initializes AppsFlyer. The ad methods share the adCnt counter, and the
 * first-play and first-purchase events depend on the Global.GLOBAL.bFirst and bFirstPurchase
 * flags.
 */
using System.Collections.Generic;
using UnityEngine;
namespace ELNOVO.Platform
{    
    public class Analytics : MonoBehaviour
    {
        /// <summary>
        /// Set in Start, so it is null until then; GameCenterManager.authProcessed calls through
        /// it.
        /// </summary>
        public static Analytics Inst;
        /// <summary>
        /// Sent as PLATFORM_NAME by onSocialAuth; this class only reads it.
        /// </summary>
        string _platform = "Unknown";

        void Start()
        {
            Inst = this;

            // Exactly one of the two events is sent per Start: launch when bFirst is false,
            // install when it is true.
            if (Global.GLOBAL.bFirst == false)
            {
                onAppLaunch();
            }
            else
            {
                onGameInstall();
            }

            Debug.Log("■■■■■GetID()■■■■■");
            // The callback only logs the id, the tracking flag and the error; none of them is
            // stored or sent with events.
            Application.RequestAdvertisingIdentifierAsync((string advertisingId, bool trackingEnabled, string error) =>
            {
                Debug.Log("advertisingId=" + advertisingId + " enabled=" + trackingEnabled + " error=" + error);
            });
            // Sets the key and the app id before init is called.
            AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
            AppsFlyer.setAppID("YOUR_APP_ID");
            AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
        }

        #region [ Email ]
        public void onSocialAuth(bool _success)
        {
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.PLATFORM_NAME] = _platform;
            // The bool is sent as "1" for success and "0" for failure.
            _dic[AnalyticsPropName.SOCIAL_AUTH_SUCCEED] = _success==true?"1":"0";
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.ATTEMPTED_SOCIAL_AUTH, _dic);
        }
        public void onAppLaunch()
        {
            Debug.Log("onAppLaunch");
            // A fresh dictionary is needed on every call because FirebaseMgr.SendCustomEvt writes
            // its common keys into the dictionary it is given, even when no properties are added
            // here.
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.APP_LAUNCHED , _dic);
        }


        /// <summary>
        /// Sends GAME_START and, while bFirst is true, also GAME_START_F with the same values; for
        /// example, type 2 and level 5 give GAME_TYPE "2" and GAME_LEVEL "5" in both events.
        /// </summary>
        public void onGameStart(int _type, int _lv)
        {
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.GAME_TYPE] = _type.ToString();
            _dic[AnalyticsPropName.GAME_LEVEL] = _lv.ToString();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.GAME_START, _dic);

            ///////////////LIVELOG/////////////////

            if(Global.GLOBAL.bFirst == true)
            {
                onFirstGamePlay(_type, _lv);
            }

            ///////////////////////////////////////
        }
        public void onGameClear(int _type, int _lv)
        {
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.GAME_TYPE] = _type.ToString();
            _dic[AnalyticsPropName.GAME_LEVEL] = _lv.ToString();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.GAME_CLEAR, _dic);
        }
        public void onGameOver(int _type, int _lv)
        {
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.GAME_TYPE] = _type.ToString();
            _dic[AnalyticsPropName.GAME_LEVEL] = _lv.ToString();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.GAME_OVER, _dic);
        }
        public void onMakeRoom(int _type, int _cnt)
        {
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.ROOM_TYPE] = _type.ToString();
            _dic[AnalyticsPropName.ROOM_CNT] = _cnt.ToString();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.MAKE_ROOM, _dic);
        }
        #endregion


        #region [ Ad ]
        public void onInterstitial()
        {
            Debug.Log("onInterstitial");
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.AD_INTERSTITIAL, _dic);
        }
        public void onAdStart(int _iType)
        {
            Debug.Log("onAdStart");
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.AD_TYPE] = _iType.ToString();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.AD_START, _dic);
        }

        /// <summary>
        /// Counts ad requests for the life of this component and is not saved. Only onAdRequested
        /// increments it; cancel and completed report the current value. For example, two requests
        /// followed by a cancel send AD_CNT "1" and "2", then "2" with AD_CANCEL.
        /// </summary>
        int adCnt = 0;
        public void onAdRequested(int _iType)
        {
            Debug.Log("onAdRequested");
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            adCnt++;
            _dic[AnalyticsPropName.AD_CNT] = adCnt.ToString();
            _dic[AnalyticsPropName.AD_TYPE] = _iType.ToString();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.ACTIVATED_AD, _dic);
        }
        public void onAdCancel(int _iType)
        {
            Debug.Log("onAdCancel");
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.AD_CNT] = adCnt.ToString();
            _dic[AnalyticsPropName.AD_TYPE] = _iType.ToString();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.AD_CANCEL, _dic);
        }
        public void onAdCompleted(int _iType)
        {
            Debug.Log("onAdCancel");
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.AD_CNT] = adCnt.ToString();
            _dic[AnalyticsPropName.AD_TYPE] = _iType.ToString();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.AD_COMPLETED, _dic);
        }
        #endregion [ Ad ]

        #region [ etc ]
        public void onAppRatingAccessed()
        {
            Debug.Log("onAppRatingAccessed");
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.ACCESSED_APP_RATING, _dic);
        }

        public void onAppLikeAccessed()
        {
            Debug.Log("onAppLikeAccessed");
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.ACCESSED_PAGE_LIKE, _dic);
        }


        public void onLeaderboardsAccessed()
        {
            Debug.Log("onLeaderboardsAccessed");
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.ACCESSED_LEADERBOARDS, _dic);
        }


        public void onShareToFacebook()
        {
            Debug.Log("onShareToFacebook");
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            // Share targets are coded as "0" for Facebook, "1" for Twitter and "2" for the native
            // share, all under the single ATTEMPTED_SHARE event.
            _dic[AnalyticsPropName.SHARE_PLATFORM] = "0";
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.ATTEMPTED_SHARE, _dic);
        }


        public void onShareToTwitter()
        {
            Debug.Log("onShareToTwitter");
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.SHARE_PLATFORM] = "1";
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.ATTEMPTED_SHARE, _dic);
        }


        public void onShareToNative()
        {
            Debug.Log("onShareToNative");
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.SHARE_PLATFORM] = "2";
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.ATTEMPTED_SHARE, _dic);
        }

        #endregion [ etc ]

        #region [ purchase ]

        public void onPurchaseCompleted(int _iIdx)
        {
            Debug.Log("onPurchaseCompleted");
            // On a first purchase, FIRST_PURCHASECOMPETED is therefore sent before
            // PURCHASE_COMPETED.
            onFirstPurchaseCompleted(_iIdx);

            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.PRODUCT_IDX] = _iIdx.ToString();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.PURCHASE_COMPETED, _dic);
        }

        public void OnPurchaseFailed(int _iIdx)
        {
            Debug.Log("onPurchaseCompleted");
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.PRODUCT_IDX] = _iIdx.ToString();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.PURCHASE_FAILED, _dic);
        }

        public void onFirstPurchaseCompleted(int _iIdx)
        {
            Debug.Log("onFirstPurchaseCompleted");
            // Once the flag is false, every later call returns here without sending anything.
            if (Global.GLOBAL.bFirstPurchase == false) return;

            // The flag is cleared and saved through DataMgr before the event is sent, so later
            // purchases, including those in later sessions if the save persists the flag, skip the
            // first-purchase event.
            Global.GLOBAL.bFirstPurchase = false;
            Manager.DataMgr.Inst.SavePurchase();

            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.PRODUCT_IDX] = _iIdx.ToString();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.FIRST_PURCHASECOMPETED, _dic);
        }

        #endregion [ etc ]

        #region [ LIVELOG ]
        /// <summary>
        /// Called from Start instead of onAppLaunch while Global.GLOBAL.bFirst is true.
        /// </summary>
        public void onGameInstall()
        {
            Debug.Log("onGameInstall");
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.GAME_INSTALL, _dic);
        }

        public void onTuto(int iIdx)
        {
            Debug.Log("onTuto");
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.TUTO_IDX] = iIdx.ToString();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.F_TUTO, _dic);
        }

        /// <summary>
        /// Called by onGameStart only while bFirst is true; it carries the same type and level as
        /// the GAME_START event.
        /// </summary>
        public void onFirstGamePlay(int _type, int _lv)
        {
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic[AnalyticsPropName.GAME_TYPE] = _type.ToString();
            _dic[AnalyticsPropName.GAME_LEVEL] = _lv.ToString();
            global::Platform.FirebaseMgr.Inst.SendCustomEvt(AnalyticsEventName.GAME_START_F, _dic);
        }
        #endregion
    }
}
///////////////////////////////////////////////////////////////////////////////////////////////////////
