/*
 * A retry popup that leaves the screen by moving to the shared start position and deactivating
 * itself. It does this once when its data is set up and again in its hide callback. Both touch
 * handlers do nothing while the global touch flag is false. Close clears that flag, plays the
 * button sound and asks the popup manager to hide. Retry hides the popup and, unless the game has
 * ended, restarts the level of whichever game type is active. The other overrides only pass
 * through to the base popup.
 */
using UnityEngine;

namespace Common
{
    namespace Popup
    {
        public class PopupRetry : BasePopup
        {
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

                // Hands the private callbacks to the base popup's show and hide delegates, so the
                // reset in OnHideCallBack runs each time the popup is dismissed.
                ShowDelegate = OnShowCallBack;
                HideDelegate = OnHideCallBack;

                // Parks the popup at STARTPOS and deactivates it, so it waits off screen until it
                // is shown.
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

                // Clearing bTouch right away means a second tap on any popup is ignored until
                // other code sets the flag again.
                ELNOVO.Global.GLOBAL.bTouch = false;
                ELNOVO.Manager.SoundMgr.Inst.PlaySFX(ELNOVO.Global.SOUND.SFX_BTN0);
                PopupMgr.Inst.HidePopup(false);
            }

            public void TouchRetry()
            {
                Debug.Log("TouchRetry");

                if (ELNOVO.Global.GLOBAL.bTouch == false) return;

                // After the game has ended, retry only closes the popup: no sound is played and no
                // level restarts. Unlike TouchClose, this path leaves bTouch as it is.
                if (TA.Global.scGlobal.bGameEnd)
                {
                    PopupMgr.Inst.HidePopup(false);
                    return;
                }

                ELNOVO.Manager.SoundMgr.Inst.PlaySFX(ELNOVO.Global.SOUND.SFX_BTN0);
                PopupMgr.Inst.HidePopup(false);

                // The active game type decides which level controller restarts. Any other gameType
                // value only hides the popup.
                switch (ELNOVO.Global.GLOBAL.gameType)
                {
                    case ELNOVO.Global.DEFINE.GAMETYPE.RTM:
                        Game.GameControl.Instance.StartLevel();
                        break;
                    case ELNOVO.Global.DEFINE.GAMETYPE.KGO:
                        Game.Chaser.ChaserGameControl.Inst.StartLevel();
                        break;
                    case ELNOVO.Global.DEFINE.GAMETYPE.TA:
                        LevelTest.Inst.StartLevel();
                        break;
                }
            }
        }
    }
}
