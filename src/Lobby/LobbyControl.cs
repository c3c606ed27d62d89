/*
 * Runs the lobby screen. On the first visit it waits one frame before setting up; later visits set
 * up at once. Setup forces classic mode, shows that mode's panel and progress, plays the show
 * tweens, syncs the sound button and starts the background music. While no game is playing and
 * only one scene is loaded, it animates the two decorative pillars each physics step.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ELNOVO.Global;
using ELNOVO.Manager;
using Lobby.UI;

namespace Lobby
{
    public class LobbyControl : MonoBehaviour
    {
        /// <summary>
        /// Static, so it keeps its value when the lobby scene is loaded again within the same run.
        /// </summary>
        private static bool _isInitiated = false;

        public bool inversedControl = false;

        public GameObject logoObject;
        public GameObject buttonObject;

        public ToggleButton soundButtonObject;

        public Game.PillarControl leftPillar;
        public Game.PillarControl rightPillar;

        public GameObject[] gMode;
        public Text[] tProgress;

        public string bgmKey;

        // Use this for initialization
        void Start()
        {
            if(!_isInitiated)
            {
                StartCoroutine(initGame());
            }
            else
            {
                loadGame();
            }
        }

        private void loadGame()
        {
            // Each lobby load resets the mode to classic before SetMode shows its panel.
            GLOBAL.iMode = DEFINE.MODE.CLASSIC;
            SetMode();
            playShowTween();
            setupSoundButton();
            ELNOVO.Manager.SoundMgr.BGM(bgmKey);
        }

        public void ToggleBtnSet(bool _bShow)
        {
            Debug.Log("ToggleBtnSet:" + _bShow);
            soundButtonObject.SetVisible(_bShow);
        }

        public void playHideTween()
        {
            // Restarts the tweens tagged "logo_hide" on both the logo and the button objects.
            DOTween.Restart(logoObject, "logo_hide", true, -1);
            DOTween.Restart(buttonObject, "logo_hide", true, -1);
        }

        public void playShowTween()
        {
            
            DOTween.Restart(logoObject, "logo_show", true, -1);
            DOTween.Restart(buttonObject, "logo_show", true, -1);
        }

        public void SetMode()
        {
            
            // This assumes mode values 0 to 2, with gMode, tProgress, iGameLevel and MAX_LEVEL each
            // holding at least three entries. Level 5 of 50 shows as 5/50.
            for(int idx=0; idx < 3; idx++)
            {
                if(GLOBAL.iMode == (DEFINE.MODE)idx)
                {
                    
                    gMode[idx].SetActive(true);
                    tProgress[idx].text = GLOBAL.iGameLevel[idx] + "/" + DEFINE.MAX_LEVEL[idx];
                }
                else
                {
                    gMode[idx].SetActive(false);
                }
            }
            
        }

        private void setupSoundButton()
        {
            // If the button is unassigned or no sound manager exists, the button keeps whatever
            // state it already had.
            if (soundButtonObject != null && SoundMgr.Inst != null)
            {
                soundButtonObject.changeTo(SoundMgr.Inst.settings.sfxActive);
            }
        }

        void FixedUpdate()
        {
            // The pillars move only while the lobby is the sole loaded scene. Loading another
            // scene on top stops them.
            if(!Game.GameControl.isPlaying() && UnityEngine.SceneManagement.SceneManager.sceneCount <= 1)
            {
                // Sending a touch every step keeps both pillars in their touched direction. With
                // inversedControl set, no input is sent, so they run their released direction.
                if (!inversedControl)
                {
                    leftPillar.onTouchInput();
                    rightPillar.onTouchInput();
                }
                // Input is sent before the update, so the same step uses it.
                leftPillar.onFixedUpdate();
                rightPillar.onFixedUpdate();
            }
        }

        private IEnumerator initGame()
        {
            yield return new WaitForEndOfFrame();
            // Set before loadGame, so a later Start calls loadGame directly.
            _isInitiated = true;
            loadGame();
        }
    }
}
