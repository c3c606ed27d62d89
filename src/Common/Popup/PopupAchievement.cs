/*
 * Runs the base show animation, then calls SetSlots once for each index in slots. Closing is gated
 * on GLOBAL.bTouch and hands the actual hide to PopupMgr.
 */
using ELNOVO.Global;
using ELNOVO.Manager;
using ELNOVO.util;
using Common;
using Common.NewLobby;
using Platform;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Popup
{
    public class PopupAchievement : BasePopup
    {
        public PopupAchievementSlot[] slots;

        public override void OnShowPopup(bool callback)
        {
            base.OnShowPopup(callback);
            for (int i = 0; i < slots.Length; i++)
            {
                SetSlots(i);
            }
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
            // Parks the popup at DEFINE.STARTPOS and deactivates it. OnHideCallBack repeats this,
            // so a popup hidden through HideDelegate ends in the same parked state.
            m_Trans.localPosition = DEFINE.STARTPOS;
            gameObject.SetActive(false);
        }
        public override void OnSetPopupButton()
        {
            base.OnSetPopupButton();

        }

        private void OnShowCallBack()
        {

        }
        private void OnHideCallBack()
        {
            m_Trans.localPosition = DEFINE.STARTPOS;
            gameObject.SetActive(false);
        }
        public void SetSlots(int i)
        {

        }
        public void TouchClose()
        {
            Debug.Log("TouchClose");
            // The shared gate ignores taps while a show or hide transition is running.
            if (!GLOBAL.bTouch)
            {
                return;
            }
            // Cleared here so a second tap is ignored until something sets bTouch true again, such
            // as the base show or hide methods.
            GLOBAL.bTouch = false;

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            PopupMgr.Inst.HidePopup();
        }
    }
}
