/*
 * Runs a step-indexed tutorial. The current step is GLOBAL.iNewTutoIdx, and each step is a
 * GameObject in gTuto. Awake maps a saved step to a resume point, saves it, then shows that step
 * or destroys this object when no tutorial is running. NextTuto moves to the next step with
 * special cases: steps 5, 13 and 17 launch a game, step 8 skips to 10, and step 16 opens a popup.
 * DataMgr.SaveNewTuto writes the progress after each change. OnEnable shows the step again when
 * the scene comes back from a game.
 */
using System.Collections.Generic;

namespace Common.Tuto
{
    using UnityEngine;
    using ELNOVO.Global;
    using ELNOVO.Manager;
    using ELNOVO.Platform;
    using DG.Tweening;
    using UnityEngine.UI;
    using Common.Popup;
    using Game;
    using MEC;


    public class scTutoMgr : MonoBehaviour
    {
        public static scTutoMgr Inst;

        [SerializeField]
        public GameObject[] gTuto;

        // Set by the first OnEnable, which follows Awake; Awake has shown the step (or destroyed
        // this object) by then.
        bool bEnabled;

        void Awake()
        {
            Inst = this;

            // Resume mapping: below 6 gives 0, 6 with zero coins gives 0, 9 to 13 give 11, 14 with
            // zero coins gives 11, 15 gives 14, and above 15 ends the tutorial. Other values (7,
            // 8, and 6 or 14 with coins) stay as saved. Example: saved 12 resumes at 11.
            if (GLOBAL.bNewTuto)
            {
                if (GLOBAL.iNewTutoIdx < 6)
                {
                    GLOBAL.iNewTutoIdx = 0;
                }
                else if (GLOBAL.iNewTutoIdx == 6 && GLOBAL.lCoin == 0)
                {
                    GLOBAL.iNewTutoIdx = 0;
                }
                else if (GLOBAL.iNewTutoIdx > 8 && GLOBAL.iNewTutoIdx < 14)
                {
                    GLOBAL.iNewTutoIdx = 11;
                }
                else if (GLOBAL.iNewTutoIdx == 14 && GLOBAL.lCoin == 0)
                {
                    GLOBAL.iNewTutoIdx = 11;
                }
                else if (GLOBAL.iNewTutoIdx == 15)
                {
                    GLOBAL.iNewTutoIdx = 14;
                }
                else if (GLOBAL.iNewTutoIdx > 15)
                {
                    GLOBAL.bNewTuto = false;
                    DataMgr.Inst.SaveNewTuto();
                    DestroyObject(this.gameObject);
                    return;
                }

                DataMgr.Inst.SaveNewTuto();
                Init();
            }
            else
            {
                DestroyObject(this.gameObject);
            }
        }

        /// <summary>
        /// Assumes gTuto has an entry for the current index; it reports the step to analytics and
        /// then shows it.
        /// </summary>
        void Init()
        {
            Analytics.Inst.onTuto(GLOBAL.iNewTutoIdx);
            gTuto[GLOBAL.iNewTutoIdx].SetActive(true);
        }

        /// <summary>
        /// Uses a MEC coroutine: it waits 3 s and shows the step only if the index is still 5 or
        /// 13, so nothing appears if the step has moved on.
        /// </summary>
        IEnumerator<float> ShowHand()
        {
            yield return Timing.WaitForSeconds(3f);
            if (GLOBAL.iNewTutoIdx == 5 || GLOBAL.iNewTutoIdx == 13)
            {
                gTuto[GLOBAL.iNewTutoIdx].SetActive(true);
            }

        }

        public void ActiveTuto()
        {
            Analytics.Inst.onTuto(GLOBAL.iNewTutoIdx);
            gTuto[GLOBAL.iNewTutoIdx].SetActive(true);
        }

        public void NextTuto()
        {
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            // Step 17 is not hidden here; its branch below ends the tutorial instead.
            if (GLOBAL.iNewTutoIdx != 17)
            {
                gTuto[GLOBAL.iNewTutoIdx].SetActive(false);
            }

            if (GLOBAL.iNewTutoIdx == 0)
            {
                AchievementMgr.Inst.ReportAchievement(DEFINE.ACHIEVEMENT_TYPE.HOUSE, 0);
            }

            // The index is raised to 6 and saved before leaving for the game. On return, Awake
            // keeps 6 if coins were earned and otherwise restarts at 0.
            if (GLOBAL.iNewTutoIdx == 5)
            {
                GLOBAL.iNewTutoIdx++;
                DataMgr.Inst.SaveNewTuto();
                PopupMgr.Inst.HidePopup();
                GLOBAL.iSelectLevel = 0;
                GoGame();
                return;
            }
            else if (GLOBAL.iNewTutoIdx == 8)
            {
                // Step 9 is skipped: the index goes from 8 straight to 10.
                GLOBAL.iNewTutoIdx = 10;
                gTuto[GLOBAL.iNewTutoIdx].SetActive(true);
            }
            else if (GLOBAL.iNewTutoIdx == 13)
            {
                GLOBAL.iNewTutoIdx++;
                DataMgr.Inst.SaveNewTuto();
                PopupMgr.Inst.HidePopup();
                GLOBAL.iSelectLevel = 1;
                GoGame();
                return;
            }
            else if (GLOBAL.iNewTutoIdx == 16)
            {
                // Returns before the closing SaveNewTuto, so 17 is set in GLOBAL but not saved
                // here.
                GLOBAL.iNewTutoIdx++;
                PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_NEEDCOIN2);
                return;
            }
            else if (GLOBAL.iNewTutoIdx == 17)
            {
                // The tutorial is marked finished and saved before the game loads, and this object
                // is then destroyed.
                GLOBAL.bNewTuto = false;
                DataMgr.Inst.SaveNewTuto();
                PopupMgr.Inst.HidePopup();
                GLOBAL.iSelectLevel = 2;
                GoGame();
                DestroyObject(this.gameObject);
                return;
            }
            else
            {
                // Steps 5 and 13 appear only after ShowHand's 3 s delay; every other step appears
                // at once.
                GLOBAL.iNewTutoIdx++;
                if (GLOBAL.iNewTutoIdx == 5 || GLOBAL.iNewTutoIdx == 13)
                {
                    Timing.RunCoroutine(ShowHand());
                }
                else
                {
                    gTuto[GLOBAL.iNewTutoIdx].SetActive(true);
                }
            }
            DataMgr.Inst.SaveNewTuto();
        }

        void GoGame()
        {
            // RTM comes first in R_K_T and R_T_K, KGO in K_R_T and K_T_R, TA in the rest.
            if (GLOBAL.gameTypeOrder < DEFINE.GAMETYPE_ORDER.K_R_T)
            {
                GLOBAL.gameType = DEFINE.GAMETYPE.RTM;

                // RTM takes the 0-based level as a string resource key, for example "0" for the
                // first tutorial game.
                GameSetupData.Instance.setResource(GLOBAL.iSelectLevel.ToString());
                SceneHandler.SetScene(DEFINE.SCENE.GAME1);
            }
            else if (GLOBAL.gameTypeOrder < DEFINE.GAMETYPE_ORDER.T_R_K)
            {
                GLOBAL.gameType = DEFINE.GAMETYPE.KGO;

                
                // KGO levels are 1-based and split into zones of 25. Example: iSelectLevel 1 gives
                // iSelectLevel2 2 and iSelectLevelZone2 1 / 25 = 0.
                GLOBAL.iSelectLevel2 = GLOBAL.iSelectLevel+1;
                GLOBAL.iSelectLevelZone2 = GLOBAL.iSelectLevel / 25;

                SceneHandler.SetScene(DEFINE.SCENE.GAME2);
            }
            else
            {
                // TA also takes a 1-based level, stored in its own global.
                TA.Global.scGlobal.iSelectLevel = GLOBAL.iSelectLevel+1;
                GLOBAL.gameType = DEFINE.GAMETYPE.TA;
                SceneHandler.SetScene(DEFINE.SCENE.GAME3);
            }
        }

        public void TouchSelectFurniture(int _iIdx)
        {
            Debug.Log("TouchViewMode");
            if (GLOBAL.bPopupShow)
                return;

            // Index 0 advances normally; any other index hides the current step and jumps straight
            // to step 11, then saves.
            if (_iIdx == 0)
            {
                NextTuto();
            }
            else
            {
                SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
                gTuto[GLOBAL.iNewTutoIdx].SetActive(false);
                GLOBAL.iNewTutoIdx = 11;
                gTuto[GLOBAL.iNewTutoIdx].SetActive(true);
                DataMgr.Inst.SaveNewTuto();
            }
        }
        void OnEnable()
        {
            Debug.Log("Tuto OnEnable");
            // Only a later activation (back from a game) shows the step again, so Init and the
            // onTuto report run once per activation.
            if (bEnabled)
            {
                Init();
            }
            bEnabled = true;
        }

        void OnDisable()
        {
            Debug.Log("OnDisable");
        }

    }
}
