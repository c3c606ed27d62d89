/*
 * Sets up and handles one level button of a level-select popup. SetBtn stores the shown and
 * cleared flags and the level number, writes the label, colours the two images by cleared state
 * and deactivates the button when it is not shown; TouchGameStart later reads those stored values
 * to launch the level for the current game type.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Common.Popup
{
    public class PopupLevelBtn : MonoBehaviour
    {

        [SerializeField]
        Text tLevel;

        [SerializeField]
        Image[] img;

        private bool bShow;
        private bool bClear;

        int iLv;

        public void SetBtn(bool _bShow, int _iLv, bool _bClear)
        {
            bClear = _bClear;
            bShow = _bShow;
            iLv = _iLv;

            tLevel.text = iLv.ToString();

            if (bClear)
            {
                img[0].color = ELNOVO.Global.DEFINE.BTN_COLOR_FRONT_1;
                img[1].color = ELNOVO.Global.DEFINE.BTN_COLOR_SHADOW_1;
            }
            else
            {
                img[0].color = ELNOVO.Global.DEFINE.BTN_COLOR_FRONT_0;
                img[1].color = ELNOVO.Global.DEFINE.BTN_COLOR_SHADOW_0;

            }

            if (!_bShow)
            {
                gameObject.SetActive(false);
            }
        }

        public void TouchGameStart()
        {
            Debug.Log("TouchGameTest");
            if (!ELNOVO.Global.GLOBAL.bTouch)
            {
                return;
            }

            // Taps on a button set up as not cleared or not shown are ignored, and the global
            // touch gate is left open.
            if (!bClear || !bShow)
            {
                return;
            }

            ELNOVO.Global.GLOBAL.bTouch = false;
            ELNOVO.Manager.SoundMgr.Inst.PlaySFX(ELNOVO.Global.SOUND.SFX_BTN0);

            PopupMgr.Inst.HidePopup(false);

            // The label is one-based and iSelectLevel zero-based: button 26 stores 25, which gives
            // KGO iSelectLevel2 26 and zone 25 / 25 = 1, and gives TA level 26.
            ELNOVO.Global.GLOBAL.iSelectLevel = iLv - 1;

            switch (ELNOVO.Global.GLOBAL.gameType)
            {
                case ELNOVO.Global.DEFINE.GAMETYPE.RTM:
                    Game.GameSetupData.Instance.setResource(ELNOVO.Global.GLOBAL.iSelectLevel.ToString());
                    SceneHandler.SetScene(ELNOVO.Global.DEFINE.SCENE.GAME1);
                    break;
                case ELNOVO.Global.DEFINE.GAMETYPE.KGO:
                    ELNOVO.Global.GLOBAL.iSelectLevel2 = ELNOVO.Global.GLOBAL.iSelectLevel + 1;
                    ELNOVO.Global.GLOBAL.iSelectLevelZone2 = ELNOVO.Global.GLOBAL.iSelectLevel / 25;
                    SceneHandler.SetScene(ELNOVO.Global.DEFINE.SCENE.GAME2);

                    break;
                case ELNOVO.Global.DEFINE.GAMETYPE.TA:
                    TA.Global.scGlobal.iSelectLevel = ELNOVO.Global.GLOBAL.iSelectLevel + 1;
                    SceneHandler.SetScene(ELNOVO.Global.DEFINE.SCENE.GAME3);
                    break;
            }
        }
    }
}
