/*
 * Turns the device back key (Escape) into popup control: while a popup is showing, the quit and
 * config popups close on it. Otherwise, outside the new tutorial and away from the first scene,
 * the key opens the quit popup. The shared touch flag gates closing, so one press closes a popup
 * once. Inst is set in Awake so other code can reach this component.
 */
using DG.Tweening;
using UnityEngine;

namespace ELNOVO.Manager
{
    public class BackKeyMgr : MonoBehaviour
    {
        public static BackKeyMgr Inst;
        private void Awake()
        {
            Inst = this;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (ELNOVO.Global.GLOBAL.bPopupShow)
                {
                    // Popup indices other than quit and config ignore the back key.
                    switch (Common.Popup.PopupMgr.Inst.curIdx)
                    {
                        case ELNOVO.Global.DEFINE.POPUP.POPUP_QUIT:
                            {
                                // Closing is skipped while touch is locked, and the flag is
                                // cleared before hiding, so later Escape presses do nothing until
                                // other code sets it back to true.
                                if (ELNOVO.Global.GLOBAL.bTouch == false)
                                    return;
                                ELNOVO.Global.GLOBAL.bTouch = false;

                                SoundMgr.Inst.PlaySFX(ELNOVO.Global.SOUND.SFX_BTN0);
                                Common.Popup.PopupMgr.Inst.HidePopup(false);
                                break;
                            }

                        case ELNOVO.Global.DEFINE.POPUP.POPUP_CONFIG:
                            {
                                if (ELNOVO.Global.GLOBAL.bTouch == false)
                                    return;
                                ELNOVO.Global.GLOBAL.bTouch = false;

                                SoundMgr.Inst.PlaySFX(ELNOVO.Global.SOUND.SFX_BTN0);
                                Common.Popup.PopupMgr.Inst.HidePopup(false);
                                break;
                            }
                    }
                }
                else if (!ELNOVO.Global.GLOBAL.bNewTuto)
                {
                    if (ELNOVO.Global.GLOBAL.CurrentSceneIdx != ELNOVO.Global.DEFINE.SCENE.FIRST)
                    {
                        Common.Popup.PopupMgr.Inst.ShowPopup(ELNOVO.Global.DEFINE.POPUP.POPUP_QUIT, false);
                    }
                }
            }
        }
    }
}
