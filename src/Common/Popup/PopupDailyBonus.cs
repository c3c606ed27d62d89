/*
 * Runs the daily bonus popup. SetSlots marks each slot past, present or future against
 * GLOBAL.DailyBonusIndex, and closing grants the reward for the present slot. TouchClose gives the
 * base reward. TouchAd plays a rewarded ad, or shows a not-ready panel if none is ready.
 * GetRewardedAd sets the multiplier to 3 and closes through TouchClose. GiveReward advances and
 * saves the index, adds coin or cash, refreshes the lobby display and saves the balance.
 */
using ELNOVO.Global;
using ELNOVO.Manager;
using DG.Tweening;
using UnityEngine;
using Platform;

namespace Common.Popup
{
    public class PopupDailyBonus : BasePopup
    {
        [SerializeField]
        private PopupDailyBonusSlot[] slots;

        /// <summary>
        /// Captured at show time. GiveReward switches on this copy, not on GLOBAL.DailyBonusIndex,
        /// which it has already incremented by then.
        /// </summary>
        private int currentIndex;

        /// <summary>
        /// Reward multiplier: 1 from Awake and 3 after GetRewardedAd. Only those two methods assign
        /// it.
        /// </summary>
        int iRewardType;
        /// <summary>
        /// True while gNotready is up. TouchClose and TouchAd ignore taps during that time.
        /// </summary>
        bool bShowNotReady = false;
        public GameObject gNotready;

        private void Awake()
        {
            iRewardType = 1;
        }

        public override void OnShowPopup(bool callback)
        {
            base.OnShowPopup(callback);
            SetSlots();
            // bTouch is set true here, so taps work during the opening animation and do not wait
            // for EndShowPopup.
            GLOBAL.bTouch = true;
            bShowNotReady = false;
        }
        public override void OnSetPopupData()
        {
            base.OnSetPopupData();
            ShowDelegate = OnShowCallBack;
            HideDelegate = OnHideCallBack;
            m_Trans.localPosition = DEFINE.STARTPOS;
            gameObject.SetActive(false);
        }
        private void OnShowCallBack()
        {

        }
        private void OnHideCallBack()
        {
            m_Trans.localPosition = DEFINE.STARTPOS;
            gameObject.SetActive(false);
        }

        private void SetSlots()
        {
            currentIndex = GLOBAL.DailyBonusIndex;

            // For example, with index 2 and seven slots, slots 0 and 1 become PAST, slot 2 PRESENT
            // and slots 3 to 6 FUTURE. An index at or past the end marks every slot PAST.
            for (int i = 0; i < slots.Length; i++)
            {
                if (i < currentIndex)
                {
                    Debug.Log(i + " : Past");
                    slots[i].State = PopupDailyBonusSlot.STATE.PAST;
                }
                else if (i == currentIndex)
                {
                    Debug.Log(i + " : Present");
                    slots[i].State = PopupDailyBonusSlot.STATE.PRESENT;
                }
                else
                {
                    Debug.Log(i + " : Future");
                    slots[i].State = PopupDailyBonusSlot.STATE.FUTURE;
                }
            }
        }

        public void TouchClose()
        {
            Debug.Log("TouchClose");
            if (!GLOBAL.bTouch || bShowNotReady)
            {
                return;
            }
            GLOBAL.bTouch = false;

            SoundMgr.Inst.PlaySFX(SOUND.EFFCoin_01);
            GiveReward();
            PopupMgr.Inst.HidePopup();
        }

        public void TouchAd()
        {
            Debug.Log("TouchClose");
            if (!GLOBAL.bTouch || bShowNotReady)
            {
                return;
            }
            if (AdmobMgr.Inst.canShowRewardAd())
            {
                GLOBAL.bTouch = false;
                // bTouch stays false while the ad plays. GetRewardedAd sets it true again before
                // it calls TouchClose.
                AdmobMgr.Inst.ShowRewardedVideoAd(4);
                FirebaseMgr.Inst.SendAdDataReport((int)DEFINE.ADMOB_REWARD_TYPE.REWARD_VIDEO, 2, 1);
            }
            else
            {
                // No ad can be shown: input stays enabled, the not-ready panel appears, and a new
                // rewarded video is prepared.
                GLOBAL.bTouch = true;

                gNotready.SetActive(true);
                bShowNotReady = true;

                AdmobMgr.Inst.prepareRewardVideo();
            }
        }

        public void TouchCLoseNotReady()
        {
            Debug.Log("TouchNext");

            // Closing the panel clears both blocks, so TouchClose and TouchAd respond again.
            bShowNotReady = false;
            GLOBAL.bTouch = true;
            gNotready.SetActive(false);
        }

        public void GetRewardedAd()
        {
            iRewardType = 3;
            // Needed because TouchAd cleared bTouch, and TouchClose returns early without it.
            GLOBAL.bTouch = true;
            TouchClose();
        }

        private void GiveReward()
        {
            TimeMgr.SetLastRewardedDateTime();
            GLOBAL.DailyBonusIndex++;
            DataMgr.Inst.SaveDailyBonusIndex();
            // For example, currentIndex 3 adds 120 cash normally and 360 after an ad. Index 6 adds
            // both 1000 coin and 200 cash. Indices past 6 add nothing, but the index is still
            // advanced and saved above.
            switch (currentIndex)
            {
                case 0:
                    GLOBAL.lCoin += 500 * iRewardType;
                    break;
                case 1:
                    GLOBAL.lCash += 100 * iRewardType;
                    break;
                case 2:
                    GLOBAL.lCoin += 600 * iRewardType;
                    break;
                case 3:
                    GLOBAL.lCash += 120 * iRewardType;
                    break;
                case 4:
                    GLOBAL.lCoin += 700 * iRewardType;
                    break;
                case 5:
                    GLOBAL.lCash += 150 * iRewardType;
                    break;
                case 6:
                    GLOBAL.lCoin += 1000 * iRewardType;
                    GLOBAL.lCash += 200 * iRewardType;
                    break;
                default:
                    break;
            }
            // Both lobby counters are refreshed before the balance is saved, whichever currency
            // changed.
            Common.NewLobby.scLobby.Inst.SetCoin();
            Common.NewLobby.scLobby.Inst.SetCash();
            DataMgr.Inst.SaveBalance();
        }

    }
}
