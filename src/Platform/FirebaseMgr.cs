using System.Collections.Generic;
using ELNOVO.Global;
using ELNOVO.Manager;
using UnityEngine;
using UnityEngine.Analytics;

namespace Platform
{
    public class FirebaseMgr : MonoBehaviour {
        /// <summary>
        /// Values mirror the integer codes taken by the report methods below. Those methods take
        /// plain ints, so nothing checks them against these enums.
        /// </summary>
        private static bool _isReady = false;
        //임시///////////////////////////////////////////////////////////
        //게임 접속 시간
        private long startTime = 0;
        //광고 사용 정보
        private int lastSceneIndex = -1;
        //////////////////////////////////////////////////////////////////

        public static FirebaseMgr Inst = null;

        public enum CMP_AD_TYPES
        {
            INTERSTITIAL = 1,
            REWARDED = 2,
        }
        public enum CMP_LEVEL_ACTIONS
        {
            START = 1,
            CLEAR = 2,
            FAIL = 3,
        }
        public enum CMP_ATTEMPT_ACTIONS
        {
            START = 1,
            SUCCESS = 2,
            FAIL = 3,
        }

        /// <summary>
        /// This must run before any SendCustomEvt, because StartTime is the base for session
        /// minutes. TotalPlayTime starts at 0 when no saved value exists.
        /// </summary>
        void Awake()
        {
            FirebaseMgr.Inst = this;


            GLOBAL.StartTime = System.DateTime.Now;
            GLOBAL.SesseionPlayTimepre = 0;
            GLOBAL.TotalPlayTime = (ES2.Exists("TotalPlayTime") == true) ? ES2.Load<double>("TotalPlayTime") : 0;
        }

        public void SendCustomEvt(string _name, Dictionary<string, string> _dic)
        {
            // Times are in minutes and only the change since the last event is added. For example,
            // events 5 and 12 minutes into the session add 5 and then 7 to the total.
            GLOBAL.SesseionPlayTime = (System.DateTime.Now - GLOBAL.StartTime).TotalMinutes;
            GLOBAL.TotalPlayTime += (GLOBAL.SesseionPlayTime - GLOBAL.SesseionPlayTimepre);
            GLOBAL.SesseionPlayTimepre = GLOBAL.SesseionPlayTime;

            // The total is saved on every event, so play time already added survives a restart.
            ES2.Save(GLOBAL.TotalPlayTime, "TotalPlayTime");//누적 플레이타임

            string clientVersion = DEFINE.APP_VERSION_ANDROID.ToString();
            
            // These writes go into the caller's dictionary and overwrite any caller values under
            // the same keys.
            _dic["Platform"] = "and";
            _dic["ClientVersion"] = clientVersion;

            _dic["PLAY_TIME"] = GLOBAL.TotalPlayTime.ToString();
            _dic["SESSION_TIME"] = GLOBAL.SesseionPlayTime.ToString();
            _dic["iCoin"] = GLOBAL.lCoin.ToString();
            // The string dictionary is copied because Analytics.CustomEvent and FbMgr take object
            // values.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            foreach (KeyValuePair<string, string> k in _dic)
            {
                dic.Add(k.Key, k.Value);
            }
            Analytics.CustomEvent(_name, dic);

            Platform.FbMgr.Inst.SendCustomEvt(_name, dic);
        }


        /// <summary>
        /// 1은 시작
        /// 2는 게임 클리어
        /// 3은 게임 실패
        /// 
        /// level_mode는 게임의 종류라고 생각하면 될 것 같네요. 1 클루, 2 맞추기, 3 기억하기 입니다
        /// level_number는 레벨 넘버 입니다.
        /// </summary>
        /// <param name="actionIndex"></param>
        public void SendLevelDataReport(int actionIndex)
        {
            string logName = "animalhouse_games_level";
            long uptime = TimeMgr.UnixTimeStamp;//타임스탬프
            string gameMode = DEFINE.GAME_NAMES[(int)GLOBAL.gameType];
            // iSelectLevel is zero-based, so level index 0 is reported as level 1.
            // (int)GLOBAL.gameType must be a valid index into GAME_NAMES.
            int levelNumber = GLOBAL.iSelectLevel + 1;
            long timeConsum = 0;//시간소모량(접속시간)

            // Action 1 records the start time. Any other action reports the seconds since that
            // start and then resets it to 0. With no recorded start, time_consume is the whole
            // timestamp.
            if (actionIndex != (int)CMP_LEVEL_ACTIONS.START)
            {
                
                timeConsum = uptime - startTime;
                startTime = 0;
            }
            else
            {
                startTime = uptime;
            }

            string param = string.Format("uptime={0}&action={1}&level_mode={2}&level_number={3}&time_consume={4}", TimeMgr.UnixTimeStamp, actionIndex, gameMode, levelNumber, timeConsum);

            CMPlaySDKUtils.Instance.ReportData(logName, param);
        }

        /// <summary>
        /// 방타입|1은 코치, 2는 트레이너, 3은 피지컬, 4는 매니저, 5는 디자이너,
        /// 행동|1은 시작함(입실), 2는 퇴실함 or 새로운 게임할래요,
        /// 티켓|신청한 ticket번호입니다. 밑에 표를 확인해주세요, 
        /// 티켓 사용횟수|그 ticket이 몇개가 소모되었는지 입니다.*/
        /// </summary>
        /// <param name="roomType"></param>
        public void SendRoomDataReport(int roomIndex, int action, int ticket, int ticketAmount)
        {
            string logName = "animalhouse_games_room";//로그 이름

            string param = string.Format("uptime={0}&room={1}&action={2}&ticket={3}&comsume_number={4}", TimeMgr.UnixTimeStamp,roomIndex, action, ticket, ticketAmount);

            CMPlaySDKUtils.Instance.ReportData(logName, param);

            // The same fields also go to Unity Analytics, but the timestamp key there is
            // "uptimeKey" instead of "uptime".
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("uptimeKey", TimeMgr.UnixTimeStamp);
            dic.Add("room", roomIndex);
            dic.Add("action", action);
            dic.Add("ticket", ticket);
            dic.Add("comsume_number", ticketAmount);
            Analytics.CustomEvent(logName, dic);
        }

        /// <summary>
        /// 광고 설치
        /// 인터스티셜은 1, 보상형은 2로 쏴주세요.
        /// 광고 타입|1은 인터스티셜 광고, 2는 보상형 광고,
        /// 장면|각 장면번호.
        /// 행동|1은 시작함(광고등장) , 2는 성공(보상형) 3은 실패(보상형)
        /// </summary>
        /// <param name="adTpye">광고 타입</param>
        /// <param name="scene">장면 번호</param>
        /// <param name="action">매개변수가 없을때(action=1)</param>
        public void SendAdDataReport(int adType, int scene, int action)
        {
            string logName = "animalhouse_games_ad";//로그이름

            // The scene is only known when the ad starts. Later actions reuse the scene stored at
            // start, and the stored value is then set back to 1.
            if (action == (int)CMP_ATTEMPT_ACTIONS.START)
            {
                lastSceneIndex = scene;
            }
            else
            {
                scene = lastSceneIndex;
                lastSceneIndex = 1;
            }

            // Scene codes run from 1 to 9. Anything else, including the initial -1, is reported as
            // 1.
            if (scene < 1 || scene > 9)
            {
                scene = 1;
            }

            string param = string.Format("uptime={0}&ad_type={1}&scene={2}&action={3}", TimeMgr.UnixTimeStamp, adType, scene, action);

            CMPlaySDKUtils.Instance.ReportData(logName, param);
        }

        /// <summary>
        /// 구매 타입|1은 무료 회복, 2는 애니볼, 3은 티켓 5장, 4는 티켓 50장,
        /// 구매 액션|1은 구매,
        /// </summary>
        /// <param name="item">구매 타입</param>
        /// <param name="first">구매자</param>
        public void SendPurchaseDataReport(int itemType, int action, bool isFirstPurchase)
        {
            string logName = "animalhouse_games_purchase";//로그이름

            // user_type is 1 for a first-time buyer and 2 for everyone else.
            int userType = isFirstPurchase ? 1 : 2;

            string param = string.Format("uptime={0}&item={1}&action={2}&user_type={3}", TimeMgr.UnixTimeStamp, itemType,action, userType);

            CMPlaySDKUtils.Instance.ReportData(logName, param);
        }
    }
}//end of namespace
