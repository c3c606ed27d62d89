/*
 * A coin shop popup. Like the other popups, it moves to the start position and deactivates itself
 * on setup and on hide. TouchClose is gated by the global touch flag, clears the flag, plays the
 * button sound and hides the popup. TouchBuyCoin passes the button's index straight to the
 * purchase manager.
 */
using ELNOVO.Platform;
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    namespace Popup
    {
        public class PopupShop : BasePopup
        {
            /// <summary>
            /// Price labels exposed to the scene; this class never writes to them.
            /// </summary>
            public Text[] tPrice;

            public override void OnShowPopup(bool callback)
            {
                base.OnShowPopup(callback);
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

            // 팝업 출력 시 사용하는 콜백
            private void OnShowCallBack() { }

            // 팝업 퇴장 시 사용하는 콜백
            private void OnHideCallBack()
            {
                m_Trans.localPosition = ELNOVO.Global.DEFINE.STARTPOS;
                gameObject.SetActive(false);
            }

            public void TouchClose()
            {
                Debug.Log("TouchClose");

                if (ELNOVO.Global.GLOBAL.bTouch == false) return;

                ELNOVO.Global.GLOBAL.bTouch = false;
                ELNOVO.Manager.SoundMgr.Inst.PlaySFX(ELNOVO.Global.SOUND.SFX_BTN0);
                PopupMgr.Inst.HidePopup(false);
            }

            /// <summary>
            /// There is no bTouch check and no sound here. The index given by the button goes
            /// straight to IapManager.BuyConsumable.
            /// </summary>
            public void TouchBuyCoin(int _idx)
            {
                Debug.Log("TouchBuyCoin : " + _idx);

                IapManager.Inst.BuyConsumable(_idx);
            }
        }
    }
}
