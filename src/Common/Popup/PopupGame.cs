/*
 * Lets the player pick one of three games and start its next level. On show it compares
 * GLOBAL.iNewStar with DEFINE.GAME_UNLOCK_LEVEL for games 0 to 2. Each unlocked game gets a
 * "level/max" text. Games 1 and 2 also swap between open and locked objects in gGame and show the
 * number of stars they need. The first time game 1 or 2 is seen unlocked, an effect object is
 * switched on and a persisted seen flag is set. TouchGoLevel stores the chosen game type, closes
 * the popup, and either shows a notification when the game is finished or sets that game's level
 * globals and loads its scene.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Common.Popup
{
    public class PopupGame : BasePopup
    {
        /// <summary>
        /// Indexed by game number 0 to 2.
        /// </summary>
        [SerializeField]
        protected Text[] tLevel;
        /// <summary>
        /// The order is reversed relative to game numbers: entry 0 belongs to game 2 and entry 1 to
        /// game 1.
        /// </summary>
        [SerializeField]
        protected Text[] tNeedStar;

        /// <summary>
        /// Pairs of open and locked objects: entries 0 and 1 for game 2, entries 2 and 3 for game
        /// 1. Game 0 has no pair here.
        /// </summary>
        [SerializeField]
        protected GameObject[] gGame;
        /// <summary>
        /// Entry 0 is the unlock effect for game 2, and entry 1 is the one for game 1.
        /// </summary>
        [SerializeField]
        protected GameObject[] gGameEff;
        
        public PopupGame()
        {

        }

        // Customize
        // Show Popup
        public override void OnShowPopup(bool callback)
        {
            // 부모 Show
            base.OnShowPopup(callback);
            
            // 구현
            // 다른 게임들
            for (int i = 0; i < 3; i++)
            {
                Debug.Log("GLOBAL.iGameLevel[" + i + "] : " + global::ELNOVO.Global.GLOBAL.iGameLevel[i]);
                // 열린것들만
                if (global::ELNOVO.Global.GLOBAL.iNewStar >= global::ELNOVO.Global.DEFINE.GAME_UNLOCK_LEVEL[i])
                {
                    // For example, with iGameLevel[i] at 12 and MAX_LEVEL[i] at 100, the text
                    // reads "12/100".
                    tLevel[i].text = global::ELNOVO.Global.GLOBAL.iGameLevel[i] + "/" + global::ELNOVO.Global.DEFINE.MAX_LEVEL[i];
                    // 3게임
                    if (i == 2)
                    {
                        gGame[0].SetActive(true);
                        gGame[1].SetActive(false);
                    
                        // bGameOpenedShow is a one-shot flag; it is set and saved immediately, so
                        // the effect appears only on the first show after the game unlocks.
                        if (global::ELNOVO.Global.GLOBAL.bGameOpenedShow[2] == false)
                        {
                            gGameEff[0].SetActive(true);

                            global::ELNOVO.Global.GLOBAL.bGameOpenedShow[2] = true;
                            global::ELNOVO.Manager.DataMgr.Inst.SaveGameOpendShow();
                        }
                    }
                    // 2게임
                    else if (i == 1)
                    {
                        gGame[2].SetActive(true);
                        gGame[3].SetActive(false);
                    
                        if (global::ELNOVO.Global.GLOBAL.bGameOpenedShow[1] == false)
                        {
                            global::ELNOVO.Global.GLOBAL.bGameOpenedShow[1] = true;
                            gGameEff[1].SetActive(true);

                            global::ELNOVO.Manager.DataMgr.Inst.SaveGameOpendShow();
                        }
                    }
                }
                // 잠긴것들만
                else
                {
                    // 3게임
                    if (i == 2)
                    {
                        gGame[0].SetActive(false);
                        gGame[1].SetActive(true);
                        // A locked game shows the star count from GAME_UNLOCK_LEVEL that iNewStar
                        // has to reach.
                        tNeedStar[0].text = global::ELNOVO.Global.DEFINE.GAME_UNLOCK_LEVEL[i].ToString();
                    }
                    // 2게임
                    else if (i == 1)
                    {
                        gGame[2].SetActive(false);
                        gGame[3].SetActive(true);
                        tNeedStar[1].text = global::ELNOVO.Global.DEFINE.GAME_UNLOCK_LEVEL[i].ToString();
                    }
                }
            }
        }

        // Hide Popup
        public override void OnHidePopup(bool callback)
        {
            // 부모 Hide
            base.OnHidePopup(callback);
        }

        // Hide Popup Now
        public override void OnHidePopupNow(bool callback)
        {
            // 부모 Hide NOW
            base.OnHidePopupNow(callback);
        }

        // Update Popup
        public override void OnUpdatePopup()
        {
            // 부모 Update
            base.OnUpdatePopup();
        }
        // 팝업 등록
        public override void OnSetPopupData()
        {
            // 부모 등록
            base.OnSetPopupData();

            // 구현
            ShowDelegate = new OnDelegateShowCallBack(OnShowCallBack);
            HideDelegate = new OnDelegateShowCallBack(OnHideCallBack);

            m_Trans.localPosition = global::ELNOVO.Global.DEFINE.STARTPOS;
            gameObject.SetActive(false);
        }
        // 팝업 버튼 로직
        public override void OnSetPopupButton()
        {
            // 부모
            base.OnSetPopupButton();
        }

        // 팝업 보여줄 때
        void OnShowCallBack()
        {

        }

        // 팝업 숨길 때
        void OnHideCallBack()
        {
            m_Trans.localPosition = global::ELNOVO.Global.DEFINE.STARTPOS;
            gameObject.SetActive(false);
        }

        public void TouchClose()
        {
            Debug.Log("TouchClose");

            // Taps are ignored while the shared GLOBAL.bTouch gate is false.
            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            // Clearing the gate before closing blocks repeated taps on every bTouch-gated handler
            // until bTouch is set true again.
            global::ELNOVO.Global.GLOBAL.bTouch = false;

            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);

            PopupMgr.Inst.HidePopup(false);
        }

        /// <summary>
        /// This handler has no bTouch check; it plays the click and opens the star popup.
        /// </summary>
        public void TouchLock()
        {
            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);
            PopupMgr.Inst.ShowStarPopup(global::ELNOVO.Global.DEFINE.POPUP.POPUPSTAR, true);
        }

        public void TouchGoLevel(int _idx)
        {
            Debug.Log("TouchGoLevel");
            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            global::ELNOVO.Global.GLOBAL.bTouch = false;

            // The button's integer must match a GAMETYPE value, because the same value also
            // indexes iGameLevel and MAX_LEVEL.
            global::ELNOVO.Global.GLOBAL.gameType = (global::ELNOVO.Global.DEFINE.GAMETYPE)_idx;
            
            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);

            // The popup is hidden before the branch, so it closes whether a game starts or the
            // notification appears.
            PopupMgr.Inst.HidePopup(false);

            // Once the stored level reaches MAX_LEVEL for the game, no scene is loaded; only the
            // notification popup is shown.
            if (global::ELNOVO.Global.GLOBAL.iGameLevel[(int)global::ELNOVO.Global.GLOBAL.gameType] >= global::ELNOVO.Global.DEFINE.MAX_LEVEL[(int)global::ELNOVO.Global.GLOBAL.gameType])
            {
                PopupMgr.Inst.ShowPopup(global::ELNOVO.Global.DEFINE.POPUP.POPUP_NOTIFICATION, false);
                return;
            }
            
            // Each game reads this value differently; with iGameLevel at 30, RTM gets the string
            // "30", KGO gets level 31 in zone 1, and TA gets level 31.
            global::ELNOVO.Global.GLOBAL.iSelectLevel = global::ELNOVO.Global.GLOBAL.iGameLevel[(int)global::ELNOVO.Global.GLOBAL.gameType];

            switch (global::ELNOVO.Global.GLOBAL.gameType)
            {
                case global::ELNOVO.Global.DEFINE.GAMETYPE.RTM:
                    Game.GameSetupData.Instance.setResource(global::ELNOVO.Global.GLOBAL.iSelectLevel.ToString());
                    SceneHandler.SetScene(global::ELNOVO.Global.DEFINE.SCENE.GAME1);
                    break;
                case global::ELNOVO.Global.DEFINE.GAMETYPE.KGO:
                    global::ELNOVO.Global.GLOBAL.iSelectLevel2 = global::ELNOVO.Global.GLOBAL.iSelectLevel + 1;
                    // Integer division by 25 gives the zone: levels 0-24 give zone 0, and 25-49
                    // give zone 1.
                    global::ELNOVO.Global.GLOBAL.iSelectLevelZone2 = global::ELNOVO.Global.GLOBAL.iSelectLevel / 25;
                    SceneHandler.SetScene(global::ELNOVO.Global.DEFINE.SCENE.GAME2);
                    break;
                case global::ELNOVO.Global.DEFINE.GAMETYPE.TA:
                    TA.Global.scGlobal.iSelectLevel = global::ELNOVO.Global.GLOBAL.iSelectLevel + 1;
                    SceneHandler.SetScene(global::ELNOVO.Global.DEFINE.SCENE.GAME3);
                    break;
            }
        }
    }
}
