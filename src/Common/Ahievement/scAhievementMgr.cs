/*
 * Fills the achievement screen and pays its rewards. Init writes the coin, cash and clear-count
 * labels, then one slot per row. Rows run through the six achievement types in order, each type
 * taking ACHIEVEMENT_TYPE_CNT rows, so row 0 is MINIGAME subtype 0 and row 5 is COIN subtype 0.
 * For each row, GetStar counts the claimed tiers, and that count picks the tier whose clear flag,
 * reward, progress and target the slot shows. TouchGetReward maps a row back to its type and
 * subtype the same way and claims the next tier through AchievementMgr.
 */
using ELNOVO.Global;
using ELNOVO.Manager;
using ELNOVO.util;
using UnityEngine;
using UnityEngine.UI;
using Common.Popup;

namespace Common.Ahievement
{
    /// <summary>
    /// Achievement screen controller: one PopupAchievementSlot per AchievementMgr row, in
    /// GetMaxCnt order. A row shows its first unclaimed tier.
    /// </summary>
    public class scAhievementMgr : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it points at whichever such screen awoke last.
        /// </summary>
        public static scAhievementMgr Inst;

        /// <summary>
        /// Indexed by row, so it needs a slot for each of the 15 rows the loops below fill.
        /// </summary>
        [SerializeField] protected PopupAchievementSlot[] gSlots;

        [SerializeField] protected Text tCoin;
        [SerializeField] protected Text tCash;
        [SerializeField] protected Text tClearCnt;

        void Awake()
        {
            Inst = this;
        }

        public void Init()
        {
            SetCoin();
            SetCash();
            SetAchievementBase();
            SetAchievementSlots(true);
        }

        public void SetCoin()
        {
            tCoin.text = Utils.formatNumber2(GLOBAL.lCoin);
        }

        public void SetCash()
        {
            tCash.text = Utils.formatNumber2(GLOBAL.lCash);
        }

        public void SetAchievementBase()
        {
            tClearCnt.text = AchievementMgr.Inst.iAchievementClearCnt[0].ToString();
        }

        public void SetAchievementSlots(bool bInit)
        {
            AchievementMgr mgr = AchievementMgr.Inst;
            int row = 0;
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < DEFINE.ACHIEVEMENT_TYPE_CNT[i]; j++, row++)
                {
                    int star = GetStar(i, j, row);
                    // A fully claimed row counts 5 stars but has no tier 5, so the slot shows tier
                    // 4 while star still passes 5.
                    int tier = Mathf.Min(star, DEFINE.ACHIEVEMENT_MAX_CNT[row] - 1);
                    gSlots[row].SetSlot(mgr.AchievementClear[i, j, tier], DEFINE.ACHIEVEMENT_REWARD[row, tier],
                        mgr.AchievementList[i, j, tier], DEFINE.ACHIEVEMENT_CLEAR[row, tier], star, row);
                }
            }
        }

        /// <summary>
        /// Claimed tiers of a row, counted from the first.
        /// </summary>
        int GetStar(int type, int type2, int row)
        {
            int star = 0;
            // Counting stops at the first unclaimed tier, so a row whose tier 0 is unclaimed
            // counts 0 even if later tiers are claimed.
            while (star < DEFINE.ACHIEVEMENT_MAX_CNT[row] && AchievementMgr.Inst.AchievementGet[type, type2, star])
            {
                star++;
            }
            return star;
        }

        #region Touch Events
        /// <summary>
        /// Pays the row's first unclaimed tier when it is cleared.
        /// </summary>
        public void TouchGetReward(int _iRow)
        {
            if (GLOBAL.bPopupShow || _iRow >= DEFINE.ACHIEVEMENT_MAX) return;
            // the row's type and subtype, rows running through the types in order
            int i = 0, j = _iRow;
            // For example, row 6: since 6 ≥ 5, j becomes 1 and i becomes 1; then 1 < 2 stops the
            // loop, giving COIN subtype 1.
            while (j >= DEFINE.ACHIEVEMENT_TYPE_CNT[i])
            {
                j -= DEFINE.ACHIEVEMENT_TYPE_CNT[i++];
            }
            int star = GetStar(i, j, _iRow);
            // The star check keeps a fully claimed row from indexing past its last tier.
            if (star < DEFINE.ACHIEVEMENT_MAX_CNT[_iRow] && AchievementMgr.Inst.AchievementClear[i, j, star])
            {
                SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
                AchievementMgr.Inst.GetAchievement((DEFINE.ACHIEVEMENT_TYPE)i, _iRow, star, j);
            }
        }

        public void TouchLobby()
        {
            if (GLOBAL.bPopupShow) return;
            SceneHandler.SetScene(DEFINE.SCENE.NEW_LOBBY);
            InterstitialMgr.Inst.SceneChange();
        }
        #endregion
    }
}
