/*
 * Shows the failed-level result for the current game type and offers home, retry or an ad-free
 * purchase. OnShowPopup counts the play, records the failure and an achievement, and activates the
 * gType panel matching the game type. It then fills that type's progress: KGO gets an enemy tally,
 * and TA rebuilds up to four goal slots, each with a loaded image, a done / required count and a
 * check mark once reached. TouchRetry replays the same iSelectLevel in the running scene, while
 * TouchHome goes to the lobby; both close the global touch gate first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common.Popup
{
    public class PopupLevelFail : BasePopup
    {

        /// <summary>
        /// Indexed by the GAMETYPE value cast to int, so it needs at least three entries.
        /// </summary>
        public GameObject[] gType;
        public Text[] tRtm;
        public Text[] tKg;

        /// <summary>
        /// _gGoals, _gText and _gChk each hold four goal slots; on each TA show, _gImage is
        /// replaced with the images loaded into those slots.
        /// </summary>
        public GameObject[] _gGoals;
        public GameObject[] _gText;
        public GameObject[] _gImage;
        public GameObject[] _gChk;

        public GameObject gAdBtn;

        public override void OnShowPopup(bool callback)
        {
            base.OnShowPopup(callback);

            // Plays are counted here for every game type.
            ELNOVO.Global.GLOBAL.iPlayCnt++;
            ELNOVO.Global.GLOBAL.iPlayCnt2++;
            ELNOVO.Manager.DataMgr.Inst.FailGame();
            //광고켜져있으면 광고보기 버튼 사라지기
            if (ELNOVO.Global.GLOBAL.bAdFree || ELNOVO.Global.GLOBAL.bNewTuto)
            {
                gAdBtn.SetActive(false);
            }

            ELNOVO.Manager.AchievementMgr.Inst.ReportAchievement(ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.MINIGAME, 4);

            // Only the panel whose index equals the game type value stays active, e.g. value 1
            // shows gType[1] and hides 0 and 2.
            for (int i = 0; i < 3; i++)
            {
                if ((int)ELNOVO.Global.GLOBAL.gameType == i)
                {
                    gType[i].SetActive(true);
                }
                else
                {
                    gType[i].SetActive(false);
                }
            }
            Debug.Log("GLOBAL.gameType : " + ELNOVO.Global.GLOBAL.gameType);

            // The reported level is one-based, so iSelectLevel 7 reports 8.
            ELNOVO.Platform.Analytics.Inst.onGameOver((int)ELNOVO.Global.GLOBAL.gameType, ELNOVO.Global.GLOBAL.iSelectLevel + 1);
            Platform.FirebaseMgr.Inst.SendLevelDataReport(3);

            switch (ELNOVO.Global.GLOBAL.gameType)
            {
                case ELNOVO.Global.DEFINE.GAMETYPE.RTM:
                    break;
                case ELNOVO.Global.DEFINE.GAMETYPE.KGO:
                    // Enemies still in _enemyEntities are subtracted from enemyMax: enemyMax 10
                    // with 3 left shows 7 of 10.
                    tKg[0].text = (Game.Chaser.ChaserGameControl.Inst.enemyMax - Game.Chaser.ChaserGameControl.Inst._enemyEntities.Count).ToString();
                    tKg[1].text = Game.Chaser.ChaserGameControl.Inst.enemyMax.ToString();
                    break;
                case ELNOVO.Global.DEFINE.GAMETYPE.TA:
                    Debug.Log("ControlAssistant.main.goGoals.vGoalCount : " + ControlAssistant.main.goGoals.vGoalCount);
                    // A new four-slot array is created on each show to hold the goal images loaded
                    // below; the images of an earlier show are destroyed first.
                    if (_gImage != null)
                    {
                        for (int i = 0; i < _gImage.Length; i++)
                        {
                            if (_gImage[i] != null)
                                Destroy(_gImage[i]);
                        }
                    }
                    _gImage = new GameObject[4];

                    //모든 미션 비활성화
                    for (int i = 0; i < 4; i++)
                    {
                        // All four slots and their check marks are hidden first, so goals left over
                        // from an earlier show do not remain. vGoalCount must not exceed 4.
                        _gGoals[i].SetActive(false);
                        _gText[i].SetActive(false);
                        _gChk[i].SetActive(false);
                    }

                    //실제 사용가능한 미션 활성화
                    for (int i = 0; i < ControlAssistant.main.goGoals.vGoalCount; i++)
                    {
                        // ncnt is the amount done for this goal and is shown as "ncnt / required".
                        int ncnt = 0;
                        _gGoals[i].SetActive(true);
                        _gText[i].SetActive(true);

                        //블록이면
                        if (i < ControlAssistant.main.goGoals.vColorID.Count)
                        {
                            // The first vColorID.Count slots are block goals, each named by its
                            // chip type. Done is the level's target minus the session count: a
                            // target of 20 with a session count of 5 gives "15 / 20". The check
                            // shows once the session count is 0 or below.
                            _gImage[i] = ELNOVO.util.Utils.LoadPrefabTA("ingame/goals/block_" + FieldAssistant.chipTypes[ControlAssistant.main.goGoals.vColorID[i]]);
                            // Parented, then reset to local zero and unit scale, so the image sits
                            // at the slot's origin.
                            _gImage[i].transform.parent = _gGoals[i].transform;
                            _gImage[i].transform.localPosition = Vector2.zero;
                            _gImage[i].transform.localScale = new Vector3(1f, 1f, 1f);
                            _gImage[i].name = "goals_" + FieldAssistant.chipTypes[ControlAssistant.main.goGoals.vColorID[i]];
                            ncnt = LevelProfile.main.countOfEachTargetCount[ControlAssistant.main.goGoals.vColorID[i]] - SessionAssistant.main.countOfEachTargetCount[ControlAssistant.main.goGoals.vColorID[i]];
                            _gText[i].GetComponent<Text>().text = ncnt.ToString() + " / " + LevelProfile.main.countOfEachTargetCount[ControlAssistant.main.goGoals.vColorID[i]].ToString();

                            if (ncnt >= LevelProfile.main.countOfEachTargetCount[ControlAssistant.main.goGoals.vColorID[i]])
                            {
                                _gChk[i].SetActive(true);
                            }
                        }
                        //아니면
                        else
                        {
                            // Later slots show the level's field target. If the target is none of
                            // the three handled here, the slot's text is shown but gets no image
                            // and no new value.
                            if (LevelProfile.main.target == FieldTarget.Jelly)
                            {
                                _gImage[i] = ELNOVO.util.Utils.LoadPrefabTA("ingame/goals/tile_pollution");
                                _gImage[i].transform.parent = _gGoals[i].transform;
                                _gImage[i].transform.localPosition = Vector2.zero;
                                _gImage[i].transform.localScale = new Vector3(1f, 1f, 1f);
                                _gImage[i].name = "goals_pollution";
                                // Jelly objects still in the scene count as not done: a total of
                                // 12 with 4 found gives "8 / 12".
                                ncnt = ControlAssistant.main.goGoals.JellyTotalCount - FindObjectsOfType<Jelly>().Length;
                                _gText[i].GetComponent<Text>().text = ncnt.ToString() + " / " + ControlAssistant.main.goGoals.JellyTotalCount.ToString();


                                if (ncnt >= ControlAssistant.main.goGoals.JellyTotalCount)
                                {
                                    _gChk[i].SetActive(true);
                                }
                            }

                            else if (LevelProfile.main.target == FieldTarget.SugarDrop)
                            {
                                _gImage[i] = ELNOVO.util.Utils.LoadPrefabTA("ingame/goals/block_bringDown");
                                _gImage[i].transform.parent = _gGoals[i].transform;
                                _gImage[i].transform.localPosition = new Vector2(0f, -8f);
                                _gImage[i].transform.localScale = new Vector3(1f, 1f, 1f);
                                _gImage[i].name = "goals_bringDown";
                                // Done is the level's target minus the session count, as for block
                                // goals.
                                ncnt = LevelProfile.main.targetSugarDropsCount - SessionAssistant.main.targetSugarDropsCount;
                                _gText[i].GetComponent<Text>().text = ncnt.ToString() + " / " + LevelProfile.main.targetSugarDropsCount.ToString();
                                if (ncnt >= LevelProfile.main.targetSugarDropsCount)
                                {
                                    _gChk[i].SetActive(true);
                                }
                            }

                            else if (LevelProfile.main.target == FieldTarget.Light)
                            {
                                _gImage[i] = ELNOVO.util.Utils.LoadPrefabTA("ingame/goals/tile_light");
                                _gImage[i].transform.parent = _gGoals[i].transform;
                                _gImage[i].transform.localPosition = new Vector2(0f,4f);
                                _gImage[i].transform.localScale = new Vector3(1f, 1f, 1f);
                                _gImage[i].name = "goals_light";

                                // Unlike Jelly, the count is the number of scLight objects found,
                                // not a difference: 3 found with LightTotalCount 5 gives "3 / 5".
                                ncnt = FindObjectsOfType<scLight>().Length;
                                _gText[i].GetComponent<Text>().text = ncnt.ToString() + " / " + ControlAssistant.main.goGoals.LightTotalCount.ToString();
                                if (ncnt >= ControlAssistant.main.goGoals.LightTotalCount)
                                {
                                    _gChk[i].SetActive(true);
                                }
                            }
                        }
                    }
                    break;
            }

            // Runs for every game type, after the panels are filled.
            ELNOVO.Manager.InterstitialMgr.Inst.EndGame();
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

            // Parked at STARTPOS and inactive until shown; OnHideCallBack restores this same
            // state.
            m_Trans.localPosition = ELNOVO.Global.DEFINE.STARTPOS;
            gameObject.SetActive(false);
        }

        public override void OnSetPopupButton()
        {
            base.OnSetPopupButton();
        }

        void OnShowCallBack()
        {

        }

        void OnHideCallBack()
        {
            m_Trans.localPosition = ELNOVO.Global.DEFINE.STARTPOS;
            gameObject.SetActive(false);

        }


        /// <summary>
        /// Leaves for the lobby without granting anything; the touch gate is closed before the
        /// scene change.
        /// </summary>
        public void TouchHome()
        {
            Debug.Log("TouchHome");
            if (!ELNOVO.Global.GLOBAL.bTouch)
            {
                return;
            }

            ELNOVO.Global.GLOBAL.bTouch = false;
            ELNOVO.Manager.SoundMgr.Inst.PlaySFX(ELNOVO.Global.SOUND.SFX_BTN0);
            PopupMgr.Inst.HidePopup(false);

            SceneHandler.SetScene(ELNOVO.Global.DEFINE.SCENE.NEW_LOBBY);

            //광고
            ELNOVO.Manager.InterstitialMgr.Inst.SceneChange();


        }

        public void TouchAdsFree()
        {
            Debug.Log("TouchHome");
            if (!ELNOVO.Global.GLOBAL.bTouch)
            {
                return;
            }

            // Starts purchase of consumable 0 without closing the touch gate.
            ELNOVO.Platform.IapManager.Inst.BuyConsumable(0);
        }

        /// <summary>
        /// Replays the failed level, and unlike GoNextLv on the clear popup, it does not advance
        /// iSelectLevel. E.g. iSelectLevel 24 restarts RTM with "24", KGO with iSelectLevel2 25 and
        /// zone 24 / 25 = 0, and TA with level 25.
        /// </summary>
        public void TouchRetry()
        {
            Debug.Log("TouchRetry");
            if (!ELNOVO.Global.GLOBAL.bTouch)
            {
                return;
            }

            ELNOVO.Global.GLOBAL.bTouch = false;
            ELNOVO.Manager.SoundMgr.Inst.PlaySFX(ELNOVO.Global.SOUND.SFX_BTN0);

            PopupMgr.Inst.HidePopup(false);
            switch (ELNOVO.Global.GLOBAL.gameType)
            {
                case ELNOVO.Global.DEFINE.GAMETYPE.RTM:
                    Game.GameSetupData.Instance.setResource(ELNOVO.Global.GLOBAL.iSelectLevel.ToString());
                    Game.GameControl.Instance.StartLevel();
                    break;
                case ELNOVO.Global.DEFINE.GAMETYPE.KGO:
                    ELNOVO.Global.GLOBAL.iSelectLevel2 = ELNOVO.Global.GLOBAL.iSelectLevel+1;
                    ELNOVO.Global.GLOBAL.iSelectLevelZone2 = ELNOVO.Global.GLOBAL.iSelectLevel / 25;
                    Game.Chaser.ChaserGameControl.Inst.StartLevel();
                    break;
                case ELNOVO.Global.DEFINE.GAMETYPE.TA:
                    TA.Global.scGlobal.iSelectLevel = ELNOVO.Global.GLOBAL.iSelectLevel + 1;
                    LevelTest.Inst.StartLevel();
                    break;
            }



        }
    }
}
