/*
 * String constants for the event names and property keys that Analytics passes to
 * FirebaseMgr.SendCustomEvt. The values reach Unity Analytics and FbMgr exactly as written, so
 * changing a value changes what reports must filter on, while renaming a constant does not.
 */
using UnityEngine;


namespace ELNOVO.Platform
{        
    #region [ Events ]
    /// <summary>
    /// Each value is the event name recorded. Most values equal the constant's name, but the
    /// app-launch, access, share and social-auth events use mixed-case values instead.
    /// </summary>
    public class AnalyticsEventName
    {
        public const string GAME_INSTALL = "GAME_INSTALL";
        public const string F_TUTO = "F_TUTO";
        public const string GAME_START_F = "GAME_START_F";
        public const string MAKE_ROOM = "MAKE_ROOM";
        public const string GAME_START = "GAME_START";
        public const string GAME_CLEAR = "GAME_CLEAR";
        public const string GAME_OVER = "GAME_OVER";
        public const string APP_LAUNCHED = "App_Launched";

        public const string AD_INTERSTITIAL = "AD_INTERSTITIAL";
        public const string AD_START = "AD_START";
        public const string ACTIVATED_AD = "ACTIVATED_AD";

        public const string AD_CANCEL = "AD_CANCEL";
        public const string AD_COMPLETED = "AD_COMPLETED";

        public const string ACCESSED_PAGE_LIKE = "Accessed_Page_Like";
        public const string ACCESSED_APP_RATING = "Accessed_App_Rating";
        public const string ACCESSED_LEADERBOARDS = "Accessed_Leaderboards";

        public const string ATTEMPTED_SHARE = "Attempted_Share";
        public const string ATTEMPTED_SOCIAL_AUTH = "Attempted_Social_Auth";

        public const string PURCHASE_COMPETED = "PURCHASE_COMPETED";
        public const string FIRST_PURCHASECOMPETED = "FIRST_PURCHASECOMPETED";

        public const string PURCHASE_FAILED = "PURCHASE_FAILED";
    }
    #endregion

    #region [ Properties ]
    /// <summary>
    /// Keys share one dictionary with the keys FirebaseMgr.SendCustomEvt adds, which are Platform,
    /// ClientVersion, PLAY_TIME, SESSION_TIME and iCoin. A key here that equals one of those would
    /// be overwritten before sending.
    /// </summary>
    public class AnalyticsPropName
    {
        public const string GAME_TYPE = "GAME_TYPE";
        public const string GAME_LEVEL = "GAME_LEVEL";

        public const string ROOM_TYPE = "ROOM_TYPE";
        public const string ROOM_CNT = "ROOM_CNT";

        public const string AD_CNT = "AD_CNT";
        public const string AD_TYPE = "AD_TYPE";

        public const string TUTO_IDX = "TUTO_IDX";
        public const string TUTO_END = "TUTO_END";

        public const string PRODUCT_IDX = "PRODUCT_IDX";

        public const string PLATFORM_NAME		= "Platform_Name";       // Custom event property describing the social network platform
        public const string SOCIAL_AUTH_SUCCEED	= "Social_Auth_Succeed"; // Custom event property providing the social authentication result.
        public const string SHARE_PLATFORM		= "SharePlatform";       // Custom event property describing the social platform used to share the score.
    }
    #endregion
}//end of namespace
