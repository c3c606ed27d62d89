/*
 * A star popup that plays its tutorial star animation each time it is shown. On setup and on hide
 * it parks at the start position and deactivates itself. Its close handler is gated by the global
 * touch flag. It closes through PopupMgr.HideStarPopup instead of the generic HidePopup used by
 * the other popups.
 */
using UnityEngine;

namespace Common
{
    namespace Popup
    {
        public class PopupStar : BasePopup
        {
            [SerializeField] protected Animator ani;

            public override void OnShowPopup(bool callback)
            {
                base.OnShowPopup(callback);

                // The state is played by name, so an Animator state called "Ani_Tutorial_Star"
                // must exist on ani.
                ani.Play("Ani_Tutorial_Star");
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
                // Closes through the star-specific hide call, not HidePopup(false).
                PopupMgr.Inst.HideStarPopup();
            }
        }
    }
}
