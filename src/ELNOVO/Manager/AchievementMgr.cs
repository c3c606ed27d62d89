/*
 * Tracks achievement progress plus cleared and claimed state, saving every change through ES2
 * under keys built from type, subtype and tier. Awake registers the singleton and loads all saved
 * values, then CalAhievementAll marks tiers whose saved count is already past its threshold. Game
 * code calls ReportAchievement to add progress, and CalAchievement caps and clears tiers and
 * raises the pending notice count. GetAchievement later claims a cleared tier, pays its coin or
 * cash reward, lowers the count and refreshes the achievement UI. GetMaxCnt maps a type and
 * subtype to one row of the DEFINE threshold tables.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using ELNOVO.Global;
using Common.NewLobby;
using DG.Tweening;
using ELNOVO.Manager;

namespace ELNOVO.Manager
{
    public class AchievementMgr : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; other code reaches this component through it.
        /// </summary>
        public static AchievementMgr Inst;

        /// <summary>
        /// Progress counts indexed [type, subtype, tier]: 6 types, up to 5 subtypes and up to 11
        /// tiers.
        /// </summary>
        public int[,,] AchievementList;
        /// <summary>
        /// True once a tier's count has reached its threshold.
        /// </summary>
        public bool[,,] AchievementClear;
        /// <summary>
        /// True once that tier's reward has been claimed through GetAchievement.
        /// </summary>
        public bool[,,] AchievementGet;
        /// <summary>
        /// Slot 0 counts all claimed rewards and slot type+1 counts claims for that type, so 7
        /// slots cover the 6 types.
        /// </summary>
        public int[] iAchievementClearCnt;
        public bool bNoti;
        /// <summary>
        /// Number of cleared but unclaimed tiers; CalAchievement raises it and GetAchievement
        /// lowers it, never below zero.
        /// </summary>
        public int iNotiCnt;

        private void Awake()
        {
            Inst = this;
            bNoti = false;
            LoadAchievementList();
        }

        void LoadAchievementList()
        {
            AchievementList = new int[6, 5, 11];
            AchievementClear = new bool[6, 5, 11];
            AchievementGet = new bool[6, 5, 11];

            iAchievementClearCnt = new int[7];

            for (int i=0;i<6;i++)
            {
                for(int j = 0; j < DEFINE.ACHIEVEMENT_TYPE_CNT[i]; j++)
                {
                    for(int k = 0; k < DEFINE.ACHIEVEMENT_MAX; k++)
                    {
                        for (int l=0; l < DEFINE.ACHIEVEMENT_MAX_CNT[k]; l++)
                        {
                            // A key missing from storage loads as 0 or false, so a fresh install
                            // starts with no progress.
                            AchievementList[i, j, l] = ES2.Exists("AchievementList_" + i + "_" + j + "_" + l) ? ES2.Load<int>("AchievementList_" + i + "_" + j + "_" + l) : 0;
                            AchievementClear[i, j, l] = ES2.Exists("AchievementClear_" + i + "_" + j + "_" + l) ? ES2.Load<bool>("AchievementClear_" + i + "_" + j + "_" + l) : false;
                            AchievementGet[i, j, l] = ES2.Exists("AchievementGet_" + i + "_" + j + "_" + l) ? ES2.Load<bool>("AchievementGet_" + i + "_" + j + "_" + l) : false;
                        }
                    }
                }
                // Per-type claim counts are read inside the type loop, filling slots 1 to 6.
                iAchievementClearCnt[i + 1] = ES2.Exists("iAchievementClearCnt_" + (i+1)) ? ES2.Load<int>("iAchievementClearCnt_" + (i+1)) : 0;
            }

            iAchievementClearCnt[0] = ES2.Exists("iAchievementClearCnt_" + 0) ? ES2.Load<int>("iAchievementClearCnt_" + 0) : 0;
            iNotiCnt = ES2.Exists("iNotiCnt") ? ES2.Load<int>("iNotiCnt") : 0;
            bNoti = ES2.Exists("bNoti") ? ES2.Load<bool>("bNoti") : false;

            // Runs after all loading, so thresholds are checked against the saved counts.
            CalAhievementAll();
        }

        /// <summary>
        /// 업적 보고
        /// </summary>
        /// <param name="type"> 업적 종류 </param>
        /// <param name="amount"> 업적 수치 </param>
        public void ReportAchievement(DEFINE.ACHIEVEMENT_TYPE type, int subtype, int amount = 1)
        {
            int t = (int)type;
            int myMaxIdx = GetMaxCnt(type, subtype);
            // One report advances every uncleared tier of this subtype at once: with amount 1,
            // open tiers at 3, 3 and 3 all become 4.
            for (int i = 0; i < DEFINE.ACHIEVEMENT_MAX_CNT[myMaxIdx]; i++)
            {
                if (!AchievementClear[t,subtype, i])
                {
                    AchievementList[t, subtype, i] += amount;
                    // Saved before the threshold check, so progress is kept even when the tier
                    // does not clear.
                    ES2.Save(AchievementList[t, subtype, i], "AchievementList_" + t + "_" + subtype + "_" + i);

                    CalAchievement(t, subtype, i, myMaxIdx);
                }
            }
        }

        /// <summary>
        /// row is the row of ACHIEVEMENT_CLEAR that GetMaxCnt returns.
        /// </summary>
        void CalAchievement(int type, int subtype, int tier, int row)
        {
            if (AchievementList[type, subtype, tier] >= DEFINE.ACHIEVEMENT_CLEAR[row, tier])
            {
                // Capped at the threshold: a count of 12 against a threshold of 10 is stored as
                // 10.
                AchievementList[type, subtype, tier] = DEFINE.ACHIEVEMENT_CLEAR[row, tier];
                ES2.Save(AchievementList[type, subtype, tier], "AchievementList_" + type + "_" + subtype + "_" + tier);
                AchievementClear[type, subtype, tier] = true;
                ES2.Save(AchievementClear[type, subtype, tier], "AchievementClear_" + type + "_" + subtype + "_" + tier);
                bNoti = true;
                ES2.Save(bNoti, "bNoti");
                iNotiCnt++;
                ES2.Save(iNotiCnt, "iNotiCnt");
                // The lobby notice is refreshed only while the new lobby scene is current; in
                // other scenes only the saved flag and count change.
                if (SceneHandler.Inst.CurrentScene == DEFINE.SCENE.NEW_LOBBY)
                {
                    scLobby.Inst.SetNoti();
                }
            }
        }

        /// <summary>
        /// Threshold rows are laid out back to back: minigame subtypes start at row 0, coin at 5,
        /// furniture at 10 minus 3 (7), house at 10, animal at 13 and reward ads at 14. For
        /// example, COIN subtype 1 maps to row 6. A type not listed returns row 0.
        /// </summary>
        int GetMaxCnt(DEFINE.ACHIEVEMENT_TYPE type, int subtype)
        {
            int t = 0;
            switch (type)
            {
                case DEFINE.ACHIEVEMENT_TYPE.MINIGAME:
                    t = subtype;
                    break;
                case DEFINE.ACHIEVEMENT_TYPE.COIN:
                    t = 5 + subtype;
                    break;
                case DEFINE.ACHIEVEMENT_TYPE.FURNITURE:
                    t = 7 + subtype;
                    break;
                case DEFINE.ACHIEVEMENT_TYPE.HOUSE:
                    t = 10 + subtype;
                    break;
                case DEFINE.ACHIEVEMENT_TYPE.ANIMAL:
                    t = 13 + subtype;
                    break;
                case DEFINE.ACHIEVEMENT_TYPE.REWARDAD:
                    t = 14 + subtype;
                    break;
            }
            return t;
        }


        void CalAhievementAll()
        {
            int myIdx = 0;

            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < DEFINE.ACHIEVEMENT_TYPE_CNT[i]; j++)
                {
                    for (int k = 0; k < DEFINE.ACHIEVEMENT_MAX; k++)
                    {
                        for (int l = 0; l < DEFINE.ACHIEVEMENT_MAX_CNT[k]; l++)
                        {
                            // Claimed or already cleared tiers are skipped, and this pass sets the
                            // cleared flag without changing the notice count.
                            if (!AchievementGet[i,j,l] && !AchievementClear[i,j,l])
                            {
                                myIdx = GetMaxCnt((DEFINE.ACHIEVEMENT_TYPE)i, j);
                                Debug.Log("tempIdx : " + myIdx);
                                if ( AchievementList[i, j, l] > DEFINE.ACHIEVEMENT_CLEAR[myIdx, l])
                                {
                                    AchievementClear[i, j, l] = true;
                                    ES2.Save(AchievementClear[i, j, l], "AchievementClear_" + i + "_" + j + "_" + l);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// row selects the reward row of ACHIEVEMENT_REWARDTYPE and ACHIEVEMENT_REWARD.
        /// </summary>
        public void GetAchievement(DEFINE.ACHIEVEMENT_TYPE type, int row, int tier, int subtype)
        {
            // Lowers the pending count; at zero or below it is reset to 0 and the saved flag is
            // cleared.
            iNotiCnt--;
            if (iNotiCnt <= 0)
            {
                iNotiCnt = 0;
                bNoti = false;
                ES2.Save(bNoti, "bNoti");
            }
            ES2.Save(iNotiCnt, "iNotiCnt");

            // The total and the per-type claim counts are incremented and saved together, the
            // per-type count at slot type+1.
            iAchievementClearCnt[0]++;
            iAchievementClearCnt[(int)type+1]++;
            ES2.Save<int>(iAchievementClearCnt[0], "iAchievementClearCnt_" + 0);
            ES2.Save<int>(iAchievementClearCnt[(int)type+1], "iAchievementClearCnt_" + ((int)type+1));

            // The arrays are indexed [type, subtype, tier], so subtype comes before tier here.
            AchievementGet[(int)type, subtype, tier] = true;
            ES2.Save(AchievementGet[(int)type, subtype, tier], "AchievementGet_" + (int)type + "_" + subtype + "_" + tier);

            // Reward type 1 pays coins and any other value pays cash, with the amount taken from
            // the same row and tier.
            if (DEFINE.ACHIEVEMENT_REWARDTYPE[row] == 1)
            {
                GLOBAL.lCoin += DEFINE.ACHIEVEMENT_REWARD[row, tier];
                Common.Ahievement.scAhievementMgr.Inst.SetCoin();
                Common.Ahievement.scAhievementMgr.Inst.SetAchievementBase();
                Common.Ahievement.scAhievementMgr.Inst.SetAchievementSlots(false);
            }
            else
            {
                GLOBAL.lCash += DEFINE.ACHIEVEMENT_REWARD[row, tier];
                Common.Ahievement.scAhievementMgr.Inst.SetCash();
                Common.Ahievement.scAhievementMgr.Inst.SetAchievementBase();
                Common.Ahievement.scAhievementMgr.Inst.SetAchievementSlots(false);
            }

            DataMgr.Inst.SaveData();
            // The in-memory flag follows the count, as the saved flag does.
            bNoti = iNotiCnt > 0;
        }
    }
}
