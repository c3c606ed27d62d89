/*
 * Drives the main lobby screen's UI. It shows the star, coin and cash totals from GLOBAL, opens
 * and closes an animated side menu, and routes button touches to popups, scene changes or
 * scHousingMgr modes. Start publishes the instance through the static Inst so other scripts, such
 * as scPhotomode and scRoom, can call back into it. OnEnable resets the lobby to theme-edit mode
 * each time the object is enabled and may open the daily-bonus popup. Most touch handlers return
 * at once while a popup is showing, and several also while the tutorial runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Popup;
using UnityEngine.UI;
using MEC;
using ELNOVO.Global;
using ELNOVO.Manager;
using ELNOVO.util;
using DG.Tweening;
using Common.Tuto;
using Common.Eff;
using Platform;

namespace Common.NewLobby
{
    public class scLobby : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start and never cleared here, since OnDisable is empty. Unity runs Start
        /// after the first OnEnable, so code reached from that first OnEnable can't use Inst yet.
        /// </summary>
        public static scLobby Inst;

        /// <summary>
        /// True while the side menu is open or opening. Touch handlers flip it when the slide
        /// starts, not when it ends. SetNoti reads it to pick which badge to drive.
        /// </summary>
        private bool bViewSideBtns = false;
        /// <summary>
        /// True while a show or hide slide is running. TouchSideBtn ignores touches until the last
        /// button's tween completion callback clears it.
        /// </summary>
        private bool bSideBtnsAni = false;

        [SerializeField] protected Text tStar;
        [SerializeField] protected Text tCoin;
        [SerializeField] protected Text tCash;

        //버튼 묶음
        [SerializeField] protected GameObject gTopBtns; //상점 코인 보석 등이 있는 영역

        //사이드 버튼 영역
        [SerializeField] protected GameObject gSideBg; //사이드버튼 영역 배경
        [SerializeField] protected GameObject gSideBtn; //사이드버튼 열기 버튼
        [SerializeField] protected GameObject[] gSideBtns; //사이드버튼 버튼들
        [SerializeField] protected GameObject gCloseBtn; //사이드버튼 닫기 버튼

        [SerializeField] protected GameObject gDailyBtn; //보상 버튼
        [SerializeField] protected GameObject gSevenBtn; //보상 버튼

        [SerializeField] protected GameObject gBottomMainBtns; //기본 버튼 영역
        [SerializeField] protected GameObject gBottomRoomBtns; //방 편집 버튼 영역
        [SerializeField] protected GameObject gBottomPhotoBtns; //편집 버튼 영역

        //좌표 설정
        private float[] fBtnPositionY = { -52f, -152f, -252f, -352f, -452f };
        /// <summary>
        /// Every side button slides back to this local Y on hide. On show, button i moves to entry
        /// i of fBtnPositionY, so gSideBtns may hold at most that array's five entries. For
        /// example, the third button (i = 2) goes to -252.
        /// </summary>
        private float fBtnPositionOriginY = 42f;

        /// <summary>
        /// SetNoti uses this badge while the side menu is closed and gAchievementNoti while it is
        /// open.
        /// </summary>
        [SerializeField] protected GameObject gNoti;
        [SerializeField] protected GameObject gAchievementNoti;

        // Start is called before the first frame update
        void Start()
        {
            // Other scripts reach the lobby through this, for example scRoom.SetPet refreshing the
            // star label.
            Inst = this;

            // During tutorial steps 6 through 16 inclusive, the lobby goes straight to editing
            // room 0.
            if (GLOBAL.bNewTuto)
            {
                if (GLOBAL.iNewTutoIdx >= 6 && GLOBAL.iNewTutoIdx <= 16)
                {
                    scHousingMgr.Inst.IntoEditOneRoom(0);
                }
            }
        }

        /// <summary>
        /// Opens the daily-bonus popup only while GLOBAL.DailyBonusIndex is below 7. At 7 or above
        /// it does nothing.
        /// </summary>
        void ShowDailyReward()
        {
            if (GLOBAL.DailyBonusIndex < 7) //출석 완료 아니면 출석 팝업
            {
                PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_DAILYBONUS, false);
                return;
            }
        }
        private void OnEnable()
        {
            SoundMgr.Inst.PlayBGM(SOUND.BGM_LOBBY);

            GLOBAL.LobbyMode = DEFINE.LOBBY_MODE.THEME_EDIT;

            // The labels are refreshed from the current GLOBAL values each time the lobby becomes
            // active.
            SetStar();
            SetCoin();
            SetCash();
            SetRoom();

            SetNoti();

            // The housing view enters main-lobby mode first. IntoEditMode then sets the lobby mode
            // and hides the room-edit bar.
            scHousingMgr.Inst.IntoMainLobbyMode();
            IntoEditMode();

            // The daily reward is offered only when TimeMgr says it is due and the tutorial is not
            // running.
            if (TimeMgr.CanRewardBeenGiven() && !GLOBAL.bNewTuto)
            {
                ShowDailyReward();
            }

            if (GLOBAL.bNewTuto)
            {
                // Start covers the whole 6–16 range, but here room 0 editing is re-entered only at
                // steps 6 and 14. On the first enable both checks run.
                if(GLOBAL.iNewTutoIdx == 6 || GLOBAL.iNewTutoIdx == 14)
                {
                    scHousingMgr.Inst.IntoEditOneRoom(0);
                }
            }
        }

        /// <summary>
        /// When AchievementMgr.bNoti is set, shows one badge: gAchievementNoti while the side menu
        /// is open, gNoti while it is closed. Clearing touches only the badge for the current menu
        /// state, so a badge shown under the other state stays on until SetNoti runs again in that
        /// state.
        /// </summary>
        public void SetNoti()
        {
            if (AchievementMgr.Inst.bNoti)
            {
                if (bViewSideBtns)
                {
                    gAchievementNoti.SetActive(true);
                }
                else
                {
                    gNoti.SetActive(true);
                }
            }
            else
            {
                if (bViewSideBtns)
                {
                    if (gAchievementNoti.active)
                    {
                        gAchievementNoti.SetActive(false);
                    }
                }
                else
                {
                    if (gNoti.active)
                    {
                        gNoti.SetActive(false);
                    }
                }
            }
        }
        /// <summary>
        /// MEC coroutine that waits one frame at a time until PopupMgr.Inst exists, then runs
        /// ShowDailyReward. If the manager never appears, it keeps waiting.
        /// </summary>
        IEnumerator<float> CoShowDailyReward()
        {
            while (PopupMgr.Inst == null)
            {
                yield return Timing.WaitForOneFrame;
            }
            ShowDailyReward();

        }
        private void OnDisable()
        {

        }

        /// <summary>
        /// Puts the lobby back in its resting state. If the side menu is open, it starts the hide
        /// slide and locks side-menu touches until the slide ends. If the room-edit bar is showing,
        /// it leaves room editing through the housing manager's immediate calls.
        /// </summary>
        public void ResetScene()
        {
            if (bViewSideBtns)
            {
                bSideBtnsAni = true;
                HideSideBtnsAni();
                SoundMgr.Inst.PlaySFX(SOUND.SFX_POPUP1);
                bViewSideBtns = false;
            }
            // The room-edit bar's visibility is the only sign used that room editing was active.
            // The order matters: IntoEditRoomsImmediate, then IntoEditMode (which hides the bar),
            // then ReturnToLobbyModeImmediate.
            if (gBottomRoomBtns.activeSelf)
            {
                scHousingMgr.Inst.IntoEditRoomsImmediate();
                IntoEditMode();
                scHousingMgr.Inst.ReturnToLobbyModeImmediate();
            }
        }
        public void SetStar()
        {
            tStar.text = Utils.formatNumber2(GLOBAL.iNewStar);
        }
        public void SetCoin()
        {
            tCoin.text = Utils.formatNumber2(GLOBAL.lCoin);
        }
        public void SetCash()
        {
            tCash.text = Utils.formatNumber2(GLOBAL.lCash);
        }
        public void SetRoom()
        {
        }

        /// <summary>
        /// Swaps the open button for the close button and background. It grows the background to
        /// 1.2 on Y over 0.29 s and slides every side button to its slot over 0.30 s. Only the last
        /// button's tween gets the completion callback; all button tweens share one duration, so
        /// its finish marks the end of the slide.
        /// </summary>
        private void ShowSideBtnsAni()
        {
            gSideBtn.SetActive(false);
            gSideBg.SetActive(true);
            gCloseBtn.SetActive(true);

            gSideBg.transform.DOScaleY(1.20f, 0.29f);

            for (int i = 0; i < gSideBtns.Length; i++)
            {
                gSideBtns[i].SetActive(true);
                // With an empty gSideBtns no tween gets the callback, so bSideBtnsAni stays true
                // and the menu can no longer be toggled.
                if (i == (gSideBtns.Length - 1))
                {
                    gSideBtns[i].transform.DOLocalMoveY(fBtnPositionY[i], 0.30f).OnComplete(ShowSideBtnsAniCompleted);
                }
                else
                {
                    gSideBtns[i].transform.DOLocalMoveY(fBtnPositionY[i], 0.30f);
                }
            }
        }
        private void ShowSideBtnsAniCompleted()
        {
            bSideBtnsAni = false;
        }

        /// <summary>
        /// Reverse slide: shrinks the background to 0.2 on Y over 0.19 s and moves each button back
        /// to fBtnPositionOriginY over 0.20 s. The objects stay active during the slide;
        /// HideSideBtnsAniCompleted turns them off once the last button arrives.
        /// </summary>
        private void HideSideBtnsAni()
        {
            gSideBg.transform.DOScaleY(0.20f, 0.19f);

            for (int i = 0; i < gSideBtns.Length; i++)
            {
                if (i == (gSideBtns.Length - 1))
                {
                    gSideBtns[i].transform.DOLocalMoveY(fBtnPositionOriginY, 0.20f).OnComplete(HideSideBtnsAniCompleted);
                }
                else
                {
                    gSideBtns[i].transform.DOLocalMoveY(fBtnPositionOriginY, 0.20f);
                }

            }
        }
        /// <summary>
        /// Runs when the last button's hide tween finishes. It restores the open button, hides the
        /// background, the close button and all side buttons, and then allows new toggles.
        /// </summary>
        private void HideSideBtnsAniCompleted()
        {
            gSideBtn.SetActive(true);
            gSideBg.SetActive(false);
            gCloseBtn.SetActive(false);
            for (int i = 0; i < gSideBtns.Length; i++)
            {
                gSideBtns[i].SetActive(false);
            }
            bSideBtnsAni = false;
        }

        /// <summary>
        /// Toggles the side menu. Touches are ignored while a popup is up, during the tutorial, or
        /// while a slide is still running. bViewSideBtns flips right away, while bSideBtnsAni stays
        /// set until the slide's completion callback.
        /// </summary>
        public void TouchSideBtn()
        {
            Debug.Log("TouchSideBtn");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                      return;
            }

            if (GLOBAL.bNewTuto) //튜토중 ==>  return;
            {
                return;
            }

            if (bSideBtnsAni) // the menu is still sliding
            {
                return;
            }

            if (bViewSideBtns)
            {
                bSideBtnsAni = true;
                HideSideBtnsAni();
                SoundMgr.Inst.PlaySFX(SOUND.SFX_POPUP1);
            }
            else
            {
                bSideBtnsAni = true;
                ShowSideBtnsAni();
                SoundMgr.Inst.PlaySFX(SOUND.SFX_POPUP0);
            }
            bViewSideBtns = !bViewSideBtns;
        }
        
        /// <summary>
        /// Opens the settings popup and calls InterstitialMgr.SceneChange. It plays no click sound
        /// and leaves the side menu as it is.
        /// </summary>
        public void TouchConfig()
        {
            Debug.Log("TouchConfig");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }


            PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_CONFIG, false);
            InterstitialMgr.Inst.SceneChange();
        }
        /// <summary>
        /// Clears GLOBAL.bEditEnter before reporting, so each flagged edit session is reported
        /// once. The report gets the selected room's number and the whole seconds since
        /// GLOBAL.tEditStartTime. It then switches to the achievement scene.
        /// </summary>
        public void TouchAchive()
        {
            Debug.Log("TouchAchive");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }

            if (GLOBAL.bEditEnter)
            {
                GLOBAL.bEditEnter = false;
                // The cast truncates the elapsed time, so an edit started 95.7 s ago is reported
                // as 95.
                FirebaseMgr.Inst.SendRoomDataReport(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 4, 4, (int)(DateTime.Now - GLOBAL.tEditStartTime).TotalSeconds);
            }




            SceneHandler.SetScene(DEFINE.SCENE.ACHIEVEMENT);
            InterstitialMgr.Inst.SceneChange();
        }
        /// <summary>
        /// Opens the POPUP_NOTIFICATION popup. It is allowed during the tutorial and reports no
        /// edit session.
        /// </summary>
        public void TouchRanking()
        {
            Debug.Log("TouchRanking");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }

            PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_NOTIFICATION, false);
        }

        /// <summary>
        /// Sends the same edit-session report as TouchAchive, then switches to the collection
        /// scene.
        /// </summary>
        public void TouchCollection()
        {
            Debug.Log("TouchCollection");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }
            if (GLOBAL.bEditEnter)
            {
                GLOBAL.bEditEnter = false;
                FirebaseMgr.Inst.SendRoomDataReport(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 4, 4, (int)(DateTime.Now - GLOBAL.tEditStartTime).TotalSeconds);
            }


            SceneHandler.SetScene(DEFINE.SCENE.COLLECTION);
            InterstitialMgr.Inst.SceneChange();
        }

        /// <summary>
        /// Sends the edit-session report, then hands URLs.FACEBOOK to Application.OpenURL; the
        /// lobby scene itself is not changed.
        /// </summary>
        public void TouchLike()
        {

            Debug.Log("TouchLike");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }
            if (GLOBAL.bEditEnter)
            {
                GLOBAL.bEditEnter = false;
                FirebaseMgr.Inst.SendRoomDataReport(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 4, 4, (int)(DateTime.Now - GLOBAL.tEditStartTime).TotalSeconds);
            }

            Application.OpenURL(URLs.FACEBOOK);
        }

        /// <summary>
        /// Opens the star popup. Only the popup check guards it, so it also works during the
        /// tutorial.
        /// </summary>
        public void TouchStar()
        {
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }

            PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUPSTAR, false);
        }

        /// <summary>
        /// Blocked during the tutorial. Reports any open edit session, plays the click sound and
        /// closes the side menu if open. It then switches to the shop scene without calling
        /// InterstitialMgr.SceneChange.
        /// </summary>
        public void TouchCashShop()
        {
            Debug.Log("TouchCashShop");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }

            if (GLOBAL.bNewTuto) //튜토중 ==>  return;
            {
                return;
            }

            if (GLOBAL.bEditEnter)
            {
                GLOBAL.bEditEnter = false;
                FirebaseMgr.Inst.SendRoomDataReport(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 4, 4, (int)(DateTime.Now - GLOBAL.tEditStartTime).TotalSeconds);
            }

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);

            if (bViewSideBtns) //콤팩트 메뉴 보이는중이면 사라지게 해야됨
            {
                bSideBtnsAni = true;
                HideSideBtnsAni();
                SoundMgr.Inst.PlaySFX(SOUND.SFX_POPUP1);
                bViewSideBtns = false;
            }

            SceneHandler.SetScene(DEFINE.SCENE.SHOP);
        }

        /// <summary>
        /// Only plays the click sound, and only when no popup is showing.
        /// </summary>
        public void TouchCoinNoti()
        {
            Debug.Log("TouchCoinNoti");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
        }

        /// <summary>
        /// Like TouchCoinNoti, plays the click sound and nothing else.
        /// </summary>
        public void TouchDailyBonus()
        {
            Debug.Log("TouchDailyBonus");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
        }

        /// <summary>
        /// Plays the click sound when no popup is up; no reward logic runs here.
        /// </summary>
        public void TouchSevenBonus()
        {
            Debug.Log("TouchSevenBonus");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
        }

        /// <summary>
        /// Switches to the COLLECTION scene, the same target as TouchCollection. Unlike
        /// TouchCollection, it is blocked during the tutorial and plays the click sound first.
        /// </summary>
        public void TouchShop()
        {
            Debug.Log("TouchShop");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }
            if (GLOBAL.bNewTuto) //튜토중 ==>  return;
            {
                return;
            }

            if (GLOBAL.bEditEnter)
            {
                GLOBAL.bEditEnter = false;
                FirebaseMgr.Inst.SendRoomDataReport(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 4, 4, (int)(DateTime.Now - GLOBAL.tEditStartTime).TotalSeconds);
            }

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            SceneHandler.SetScene(DEFINE.SCENE.COLLECTION);
            InterstitialMgr.Inst.SceneChange();
        }


        /// <summary>
        /// Allowed during the tutorial. It closes the side menu and asks the housing manager to
        /// enter room editing. IntoEditMode then hides the room-edit bar, which only
        /// IntoEditRoomMode shows.
        /// </summary>
        public void TouchEdit()
        {
            Debug.Log("TouchEdit");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);

            if (bViewSideBtns) //콤팩트 메뉴 보이는중이면 사라지게 해야됨
            {
                bSideBtnsAni = true;
                HideSideBtnsAni();
                SoundMgr.Inst.PlaySFX(SOUND.SFX_POPUP1);
                bViewSideBtns = false;
            }

            scHousingMgr.Inst.IntoEditRooms();
            IntoEditMode();
        }

        /// <summary>
        /// Blocked during the tutorial. Closes the side menu, then switches the UI and housing view
        /// to photo mode.
        /// </summary>
        public void TouchCamera()
        {
            Debug.Log("TouchCamera");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }
            if (GLOBAL.bNewTuto) //튜토중 ==>  return;
            {
                return;
            }
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);

            if (bViewSideBtns) //콤팩트 메뉴 보이는중이면 사라지게 해야됨
            {
                bSideBtnsAni = true;
                HideSideBtnsAni();
                SoundMgr.Inst.PlaySFX(SOUND.SFX_POPUP1);
                bViewSideBtns = false;
            }

            IntoPhotomode();
        }



        /// <summary>
        /// Opens one of six game popups chosen by GLOBAL.gameTypeOrder. Any value outside the six
        /// cases opens nothing. No click sound plays here.
        /// </summary>
        public void TouchGame()
        {
            Debug.Log("TouchGame");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }

            if (GLOBAL.bNewTuto) //튜토중 ==>  return;
            {
                return;
            }

            if (bViewSideBtns) //콤팩트 메뉴 보이는중이면 사라지게 해야됨
            {
                bSideBtnsAni = true;
                HideSideBtnsAni();
                SoundMgr.Inst.PlaySFX(SOUND.SFX_POPUP1);
                bViewSideBtns = false;
            }

            // Each order value maps to its own popup, POPUP_GAME0 to POPUP_GAME5, in the order
            // listed.
            switch (GLOBAL.gameTypeOrder)
            {
                case DEFINE.GAMETYPE_ORDER.R_K_T:
                    PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_GAME0, false);
                    break;
                case DEFINE.GAMETYPE_ORDER.R_T_K:
                    PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_GAME1, false);
                    break;
                case DEFINE.GAMETYPE_ORDER.K_R_T:
                    PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_GAME2, false);
                    break;
                case DEFINE.GAMETYPE_ORDER.K_T_R:
                    PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_GAME3, false);
                    break;
                case DEFINE.GAMETYPE_ORDER.T_R_K:
                    PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_GAME4, false);
                    break;
                case DEFINE.GAMETYPE_ORDER.T_K_R:
                    PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_GAME5, false);
                    break;
            }
        }




        /// <summary>
        /// Reports any edit session, then has the housing manager enter room editing and resets the
        /// lobby to theme-edit mode. ReturnMainLobby runs last, so the housing view ends in
        /// main-lobby mode and the top and main bars are shown.
        /// </summary>
        public void TouchReturnEditTheme()
        {
            Debug.Log("TouchGame");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }

            if (GLOBAL.bNewTuto) //튜토중 ==>  return;
            {
                return;
            }

            if (GLOBAL.bEditEnter)
            {
                GLOBAL.bEditEnter = false;
                FirebaseMgr.Inst.SendRoomDataReport(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 4, 4, (int)(DateTime.Now - GLOBAL.tEditStartTime).TotalSeconds);
            }

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            scHousingMgr.Inst.IntoEditRooms();
            IntoEditMode();
            ReturnMainLobby();
            InterstitialMgr.Inst.SceneChange();
        }

        /// <summary>
        /// Only sets LobbyMode to THEME_EDIT and hides the room-edit bar. The top and main bottom
        /// bars are left as they are.
        /// </summary>
        public void IntoEditMode()
        {
            Debug.Log("IntoEditMode");

            GLOBAL.LobbyMode = DEFINE.LOBBY_MODE.THEME_EDIT;

            if (gBottomRoomBtns.active)
            {
                gBottomRoomBtns.SetActive(false);
            }
        }
        /// <summary>
        /// Hides the top and main bottom bars, shows the photo bar, then tells the housing manager.
        /// scPhotomode.TouchReturnLobby leads back through ReturnMainLobby.
        /// </summary>
        public void IntoPhotomode()
        {
            GLOBAL.LobbyMode = DEFINE.LOBBY_MODE.PHOTO_MODE;
            gTopBtns.SetActive(false);
            gBottomMainBtns.SetActive(false);
            gBottomPhotoBtns.SetActive(true);

            scHousingMgr.Inst.IntoPhotoMode();
        }

        /// <summary>
        /// Undoes IntoPhotomode: brings back the top and main bars, hides the photo bar if active,
        /// and returns the housing view to main-lobby mode.
        /// </summary>
        public void ReturnMainLobby()
        {
            Debug.Log("ReturnMainLobby");
            GLOBAL.LobbyMode = DEFINE.LOBBY_MODE.THEME_EDIT;

            gTopBtns.SetActive(true);
            gBottomMainBtns.SetActive(true);
            if (gBottomPhotoBtns.active)
            {
                gBottomPhotoBtns.SetActive(false);
            }
            
            scHousingMgr.Inst.IntoMainLobbyMode();
        }

        /// <summary>
        /// Sets ROOM_EDIT, which scRoom checks before showing buy buttons and accepting buy
        /// touches. It also swaps the main bottom bar for the room-edit bar.
        /// </summary>
        public void IntoEditRoomMode()
        {
            Debug.Log("IntoEditRoomMode");
            GLOBAL.LobbyMode = DEFINE.LOBBY_MODE.ROOM_EDIT;
            gBottomMainBtns.SetActive(false);
            gBottomRoomBtns.SetActive(true);
        }
        /// <summary>
        /// Only sets LobbyMode to PHOTO_MODE; no UI object changes.
        /// </summary>
        public void IntoViewRoomMode()
        {
            Debug.Log("IntoEditRoomMode");
            GLOBAL.LobbyMode = DEFINE.LOBBY_MODE.PHOTO_MODE;

        }
    }
}
