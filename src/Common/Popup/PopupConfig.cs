/*
 * Runs the settings popup. On show, it reflects GLOBAL.bBGM and GLOBAL.bSFX in two pairs of toggle
 * objects. TouchBgm and TouchSfx each flip their flag, refresh their pair and save the options
 * through DataMgr. TouchBgm also starts the track for the current scene or stops the music.
 * TouchRate and TouchMoregame open addresses from the URLs class, and TouchClose closes the popup
 * behind the bTouch gate.
 */
using ELNOVO.Global;
using ELNOVO.Manager;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Popup
{
    public class PopupConfig : BasePopup
    {
        public GameObject[] gBgm;
        public GameObject[] gSfx;

        public override void OnShowPopup(bool callback)
        {
            base.OnShowPopup(callback);
            SetBgm();
            SetSfx();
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
        public void TouchClose()
        {
            Debug.Log("TouchClose");
            if (!GLOBAL.bTouch)
            {
                return;
            }
            // Blocks repeated taps until a show or hide sets bTouch true again.
            GLOBAL.bTouch = false;

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            PopupMgr.Inst.HidePopup();
        }

        public void TouchBgm()
        {
            Debug.Log("TouchBgm");
            // The flag is flipped first, so SetBgm and the play or stop branch below both see the
            // new value.
            GLOBAL.bBGM = !GLOBAL.bBGM;
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            SetBgm();
            // The scene chooses the track: GAME1, GAME2 and GAME3 each have their own, and any
            // other scene gets the lobby track.
            if (GLOBAL.bBGM)
            {
                if (SceneHandler.Inst.CurrentScene == DEFINE.SCENE.GAME1)
                {
                    SoundMgr.Inst.PlayBGM(SOUND.BGM_GAME1);
                }
                else if (SceneHandler.Inst.CurrentScene == DEFINE.SCENE.GAME2)
                {
                    SoundMgr.Inst.PlayBGM(SOUND.BGM_GAME2);
                }
                else if (SceneHandler.Inst.CurrentScene == DEFINE.SCENE.GAME3)
                {
                    SoundMgr.Inst.PlayBGM(SOUND.BGM_GAME3);
                }
                else
                {
                    SoundMgr.Inst.PlayBGM(SOUND.BGM_LOBBY);
                }
            }
            else
            {
                SoundMgr.Inst.StopBGM();
            }
            // Saved on every toggle, so the choice persists even if the popup is never closed
            // through TouchClose.
            DataMgr.Inst.SaveOption();
        }
        public void TouchSfx()
        {
            Debug.Log("TouchSfx");
            GLOBAL.bSFX = !GLOBAL.bSFX;
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            SetSfx();
            // Only the flag, the toggle pair and the saved options change here. No sound is
            // started or stopped.
            DataMgr.Inst.SaveOption();
        }

        public void TouchRate()
        {
            Debug.Log("TouchRate");
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);

            Application.OpenURL(URLs.RATE_AND);

        }

        public void TouchMoregame()
        {
            Debug.Log("TouchRate");
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
           
            Application.OpenURL(URLs.MORE_GAME_AND);
        }

        private void SetBgm()
        {
            // The two indices always differ, so exactly one of the pair is active. For example,
            // bBGM true activates gBgm[1] and deactivates gBgm[0].
            gBgm[GLOBAL.bBGM ? 1 : 0].SetActive(true);
            gBgm[!GLOBAL.bBGM ? 1 : 0].SetActive(false);
        }

        private void SetSfx()
        {
            // Same scheme as SetBgm: gSfx[1] shows when sound effects are on and gSfx[0] when they
            // are off.
            gSfx[GLOBAL.bSFX ? 1 : 0].SetActive(true);
            gSfx[!GLOBAL.bSFX ? 1 : 0].SetActive(false);
        }
    }
}
