/*
 * Runs the lobby's housing view: a container of room themes that can be shown as an overview,
 * zoomed to one room for editing or viewing, rearranged by swapping two rooms, or panned and
 * zoomed by touch in photo mode. Each slot i in Themes is kept in step with GLOBAL.iRoomType[i]
 * and GLOBAL.iRoomNums[i], and GLOBAL.iSelectedRoomNum names the slot that the furniture, tooltip
 * and pet calls act on. Mode changes go through the Into* methods, which reset the container to
 * scale 1 at (0, 0, 400), re-initialise every theme and then hand over to scLobby. Touch gestures
 * arrive through EasyTouch events that are subscribed while the component is enabled. Taps only
 * act in ROOM_EDIT mode, and swipes, pinches and double taps only act in PHOTO_MODE after bInit
 * has been set.
 */
using UnityEngine;
using Common.Eff;
using Common.Popup;
using DG.Tweening;
using System.Collections;
using HedgehogTeam.EasyTouch;
using ELNOVO.Global;
using ELNOVO.Manager;
using Platform;
using UnityEngine.SceneManagement;

namespace Common.NewLobby
{
	public class scHousingMgr : MonoBehaviour
	{
        /// <summary>
        /// Singleton reference assigned in Awake, so other objects can use it only after this
        /// component has awakened.
        /// </summary>
        public static scHousingMgr Inst;

        [SerializeField] protected GameObject gEditThemes;
        /// <summary>
        /// Room themes indexed by slot; SwitchRooms reorders this array, so a slot index and a
        /// theme object are not bound to each other.
        /// </summary>
        public scTheme[] Themes;

        [SerializeField] protected GameObject gSwitchBlocker;
        [SerializeField] protected GameObject gSwitchBtn;
        [SerializeField] protected GameObject gHomeBtn;
        [SerializeField] protected GameObject gPlayBtn;
        [SerializeField] protected GameObject[] gPhotoSelectBtn;
        /// <summary>
        /// The first pick of a two-step room swap, held until the second pick arrives; tempThemeNum
        /// and iSwitchRoom1 belong to the same pick.
        /// </summary>
        scTheme tempTheme;

        [SerializeField] protected GameObject PriceTooltip;
        [SerializeField] protected GameObject gTooltip_Unlock_Select;

        int tempThemeNum;
        bool bSwitchMode; 
        bool bSwitchSelected;

        bool bPhotoSelect;
        [SerializeField] protected GameObject gPhotoHomeBtn;
        [SerializeField] protected GameObject gPhotoClickBtn;

        int iSwitchRoom1;
        int iSwitchRoom2;

        /// <summary>
        /// Index 0 holds the screen position of the first swap pick and index 1 that of the second;
        /// each room is moved to the other's position.
        /// </summary>
        Vector3[] vSwitchPositions;

        int tempRoomNum;

        /// <summary>
        /// World point of the previous swipe sample, so each On_Swipe moves the container by only
        /// the distance since the last event.
        /// </summary>
        Vector3 deltaPosition;
        /// <summary>
        /// True while the container's scale is 1; On_DoubleTap reads it to choose between scale 3
        /// and scale 1, and every Into* reset sets it back to true.
        /// </summary>
        bool bMin;
        /// <summary>
        /// Swipe, pinch and double-tap handlers ignore input until one of the Into* methods has set
        /// this flag.
        /// </summary>
        bool bInit;

        /// <summary>
        /// True while photo selection has zoomed in on one room, which tells
        /// TouchPhotoViewSelectMode whether it must restore the overview.
        /// </summary>
        bool bPhotoOneSelected;

        [SerializeField] protected GameObject gSlide_Comp;
        [SerializeField] protected GameObject gSlide_Open;
        [SerializeField] protected GameObject gSlide_NewGameOpen;

        private void Awake()
		{
            Inst = this;

            vSwitchPositions = new Vector3[2];
        }

        /// <summary>
        /// Shows the room overview. If the lobby is still in ROOM_EDIT, the zoomed room is first
        /// tweened back to scale 1 and to its slot position from DEFINE.ROOM_POSITIONS over 0.2 and
        /// 0.25 seconds. After that every theme is rebuilt from GLOBAL.iRoomType and both tooltips
        /// are closed.
        /// </summary>
        public void IntoEditRooms()
        {
            Debug.Log("IntoEditRooms");

            if (GLOBAL.LobbyMode == DEFINE.LOBBY_MODE.ROOM_EDIT)
            {
                Themes[GLOBAL.iSelectedRoomNum].transform.DOScale(new Vector3(1, 1, 1), 0.2f);
                Themes[GLOBAL.iSelectedRoomNum].transform.DOLocalMove(DEFINE.ROOM_POSITIONS[GLOBAL.iSelectedRoomNum], 0.25f);
                Themes[GLOBAL.iSelectedRoomNum].BackToEditMode();
            }

            gEditThemes.SetActive(true);
            for(int i=0; i< Themes.Length; i++)
            {
                Themes[i].InitRoom(GLOBAL.iRoomType[i], i);
            }

            bMin = true;
            bInit = true;

            // Resetting the container to scale 1 matches bMin = true set just above, so the next
            // double tap zooms in instead of out.
            gEditThemes.transform.localScale = new Vector3(1, 1, 1);
            gEditThemes.transform.localPosition = new Vector3(0, 0, 400);
            // Closing the select tooltip here also flushes any pending furniture analytics flags
            // (see SetHideSelectToolTip).
            SetHideSelectToolTip();
            if(PriceTooltip.active)
            {
                PriceTooltip.SetActive(false);
            }
        }
        /// <summary>
        /// Does the same work as IntoEditRooms but assigns scale and position directly, with no
        /// tweens, so the layout is final as soon as the call returns.
        /// </summary>
        public void IntoEditRoomsImmediate()
        {
            if (GLOBAL.LobbyMode == DEFINE.LOBBY_MODE.ROOM_EDIT)
            {
                Themes[GLOBAL.iSelectedRoomNum].transform.localScale = new Vector3(1, 1, 1);
                Themes[GLOBAL.iSelectedRoomNum].transform.localPosition = DEFINE.ROOM_POSITIONS[GLOBAL.iSelectedRoomNum];
                Themes[GLOBAL.iSelectedRoomNum].BackToEditMode();
            }
            {
                gEditThemes.SetActive(true);
                for (int i = 0; i < Themes.Length; i++)
                {
                    Themes[i].InitRoom(GLOBAL.iRoomType[i], i);
                }

                bMin = true;
                bInit = true;

                gEditThemes.transform.localScale = new Vector3(1, 1, 1);
                gEditThemes.transform.localPosition = new Vector3(0, 0, 400);
                SetHideSelectToolTip();
                if (PriceTooltip.active)
                {
                    PriceTooltip.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Tweenless form of IntoMainLobbyMode. It runs the reset of the selected room when leaving
        /// ROOM_EDIT and also when photo selection was active, and it clears both photo flags so
        /// that photo mode starts fresh next time.
        /// </summary>
        public void IntoMainLobbyModeImmediate()
        {
            if (GLOBAL.LobbyMode == DEFINE.LOBBY_MODE.ROOM_EDIT || bPhotoSelect)
            {
                bPhotoOneSelected = false;
                bPhotoSelect = false;

                Themes[GLOBAL.iSelectedRoomNum].transform.localScale = new Vector3(1, 1, 1);
                Themes[GLOBAL.iSelectedRoomNum].transform.localPosition = DEFINE.ROOM_POSITIONS[GLOBAL.iSelectedRoomNum];
            }
            {
                SetHideSelectToolTip();
                if (PriceTooltip.active)
                {
                    PriceTooltip.SetActive(false);
                }

                gEditThemes.SetActive(true);
                for (int i = 0; i < Themes.Length; i++)
                {
                    // InitRoom runs before LobbyMainMode so each theme is rebuilt for its current
                    // type before it switches to the lobby presentation.
                    Themes[i].InitRoom(GLOBAL.iRoomType[i], i);
                    Themes[i].LobbyMainMode();
                }

                bMin = true;
                bInit = true;

                gEditThemes.transform.localScale = new Vector3(1, 1, 1);
                gEditThemes.transform.localPosition = new Vector3(0, 0, 400);
            }

            
        }
        /// <summary>
        /// Animated return to the main lobby, tweening the selected room back to its slot. It ends
        /// by calling IntoEditRooms, which runs InitRoom for every theme again after LobbyMainMode
        /// and repeats the container reset.
        /// </summary>
        public void IntoMainLobbyMode()
        {
            if (GLOBAL.LobbyMode == DEFINE.LOBBY_MODE.ROOM_EDIT || bPhotoSelect)
            {
                bPhotoOneSelected = false;
                bPhotoSelect = false;

                Themes[GLOBAL.iSelectedRoomNum].transform.DOScale(new Vector3(1, 1, 1), 0.2f);
                Themes[GLOBAL.iSelectedRoomNum].transform.DOLocalMove(DEFINE.ROOM_POSITIONS[GLOBAL.iSelectedRoomNum], 0.25f);
            }
            {
                SetHideSelectToolTip();
                if (PriceTooltip.active)
                {
                    PriceTooltip.SetActive(false);
                }

                gEditThemes.SetActive(true);
                for (int i = 0; i < Themes.Length; i++)
                {
                    Themes[i].InitRoom(GLOBAL.iRoomType[i], i);
                    Themes[i].LobbyMainMode();
                }

                bMin = true;
                bInit = true;

                gEditThemes.transform.localScale = new Vector3(1, 1, 1);
                gEditThemes.transform.localPosition = new Vector3(0, 0, 400);
            }

            IntoEditRooms();
        }

        /// <summary>
        /// Zooms into one slot for editing. It stamps the edit start time and sets
        /// GLOBAL.bEditEnter, puts only the chosen room into edit mode, hides every other theme and
        /// tweens the chosen one to scale 3 at DEFINE.ROOM_EDIT_POSITION. Later code that indexes
        /// by GLOBAL.iSelectedRoomNum then targets this slot.
        /// </summary>
        public void IntoEditOneRoom(int _iSelected)
        {
            Debug.Log("IntoEditOneRoom : "+ _iSelected);

            GLOBAL.tEditStartTime = System.DateTime.Now;
            GLOBAL.bEditEnter = true;

            for (int i = 0; i < Themes.Length; i++)
            {
                if (i == _iSelected)
                {
                    Themes[i].room.GetComponent<scRoom>().SetEditMode();
                }
                else
                {
                    Themes[i].SetVisible(false, true);
                }
            }
            // The selected slot must be stored before the tweens below, because they index Themes
            // through GLOBAL.iSelectedRoomNum.
            GLOBAL.iSelectedRoomNum = _iSelected;

            Themes[GLOBAL.iSelectedRoomNum].transform.DOScale(new Vector3(3, 3, 3), 0.1f);
            Themes[GLOBAL.iSelectedRoomNum].transform.DOLocalMove(DEFINE.ROOM_EDIT_POSITION, 0.15f);

            scLobby.Inst.IntoEditRoomMode();
        }
        /// <summary>
        /// Zooms into one slot for viewing during photo selection. Every theme leaves view mode and
        /// all but the chosen one are hidden. bPhotoOneSelected is set so that leaving selection
        /// later restores the overview.
        /// </summary>
        public void IntoViewOneRoom(int _iSelected)
        {
            bPhotoOneSelected = true;

            gSwitchBlocker.SetActive(false);

            // The photo home and click buttons are hidden when photo selection starts, so they are
            // shown again here once a room has been picked.
            if(bPhotoSelect)
            {
                gPhotoHomeBtn.SetActive(true);
                gPhotoClickBtn.SetActive(true);
            }

            for (int i = 0; i < Themes.Length; i++)
            {
                Themes[i].ViewMode(false);
                if (i != _iSelected)
                {
                    Themes[i].SetVisible(false, true);
                }
            }
            GLOBAL.iSelectedRoomNum = _iSelected;

            Themes[GLOBAL.iSelectedRoomNum].transform.DOScale(new Vector3(3, 3, 3), 0.1f);
            Themes[GLOBAL.iSelectedRoomNum].transform.DOLocalMove(DEFINE.ROOM_EDIT_POSITION, 0.15f);

            scLobby.Inst.IntoViewRoomMode();
        }
        /// <summary>
        /// Lets the theme in the given slot build its first layout, then plays the unlock effect
        /// and the "open" slide.
        /// </summary>
        public void MakeTheme(int _iIdx)
        {
            Debug.Log("MakeTheme");
            Themes[_iIdx].MakeThemeFirst();

            // Coroutines here are started by method name, so renaming GetNewRoom, GetNewGame or
            // CompletedRoom without updating these strings stops the slides from showing.
            StartCoroutine("GetNewRoom");
        }
        /// <summary>
        /// Shows the room-open slide for one second and plays the unlock effect at the same moment.
        /// </summary>
        IEnumerator GetNewRoom()
        {
            scEffMgr.Inst.UnlockRoom();

            gSlide_Open.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            gSlide_Open.SetActive(false);
        }

        #region 게임 오픈 체크
        /// <summary>
        /// Unlocks at most one game per call, and game 2 is only checked once game 1 is already
        /// open. The comparison is strict: with GLOBAL.iNewStar equal to
        /// DEFINE.GAME_UNLOCK_LEVEL[1], nothing opens. It takes one more star to open game 1, and a
        /// later call to open game 2.
        /// </summary>
        public void CheckOpenGame()
        {
            bool bNewOpen = false;

            if (!GLOBAL.bGameOpened[1])
            {
                if (GLOBAL.iNewStar > DEFINE.GAME_UNLOCK_LEVEL[1])
                {
                    GLOBAL.bGameOpened[1] = true;
                    bNewOpen = true;
                }
            }
            else
            {
                if(!GLOBAL.bGameOpened[2])
                {
                    if (GLOBAL.iNewStar > DEFINE.GAME_UNLOCK_LEVEL[2])
                    {
                        GLOBAL.bGameOpened[2] = true;
                        bNewOpen = true;
                    }

                }
            }

            if(bNewOpen)
            {
                StartCoroutine("GetNewGame");
            }
        }
        /// <summary>
        /// Plays the theme sound and shows the new-game slide for one second.
        /// </summary>
        IEnumerator GetNewGame()
        {
            SoundMgr.Inst.PlaySFX(SOUND.Popup_GetTheme);
            gSlide_NewGameOpen.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            gSlide_NewGameOpen.SetActive(false);
        }

        #endregion

        public void CompleteRoom()
        {
            StartCoroutine("CompletedRoom");
        }

        /// <summary>
        /// Shows the room-complete slide for one second.
        /// </summary>
        IEnumerator CompletedRoom()
        {
            gSlide_Comp.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            gSlide_Comp.SetActive(false);
        }

        /// <summary>
        /// Two-call swap protocol. The first call remembers the room, its slot, its screen position
        /// and its GLOBAL.iRoomNums entry. The second call exchanges the two themes, their iRoomNum
        /// values, their positions, GLOBAL.iRoomType and GLOBAL.iRoomNums, then saves both slots.
        /// Example: first call (0, p0), second call (2, p2) moves the old slot-2 theme into slot 0
        /// at p0 and the old slot-0 theme into slot 2 at p2.
        /// </summary>
        public void SwitchRooms(int _iRoomnum, Vector3 vPosition)
        {
            Debug.Log("bSwitchSelected : "+ bSwitchSelected + " / _iRoomnum : "+_iRoomnum);
            if (bSwitchSelected)
            {
                vSwitchPositions[1] = vPosition;

                // Slot iSwitchRoom1 is overwritten first, which is safe only because its original
                // theme is still held in tempTheme.
                Themes[iSwitchRoom1] = Themes[_iRoomnum];

                Themes[iSwitchRoom1].iRoomNum = iSwitchRoom1;
                Themes[iSwitchRoom1].SetSwitchPosition(vSwitchPositions[0]);
                
                // This still reads the second-picked theme, because Themes[_iRoomnum] is not
                // replaced until two lines below.
                GLOBAL.iRoomType[iSwitchRoom1] = Themes[_iRoomnum].iType;

                
                Themes[_iRoomnum] = tempTheme;
                Themes[_iRoomnum].iRoomNum = _iRoomnum;
                Themes[_iRoomnum].SetSwitchPosition(vSwitchPositions[1]);
                GLOBAL.iRoomType[_iRoomnum] = tempTheme.iType;

                GLOBAL.iRoomNums[iSwitchRoom1] = GLOBAL.iRoomNums[_iRoomnum];
                GLOBAL.iRoomNums[_iRoomnum] = tempThemeNum;

                // Clearing the flag makes the next call start a new pair again.
                bSwitchSelected = false;

                // Both slots are saved because the themes, types and room numbers of each have
                // changed.
                DataMgr.Inst.SaveRoomData(iSwitchRoom1);
                DataMgr.Inst.SaveRoomData(_iRoomnum);

                scEffMgr.Inst.MoveRoomEff(vSwitchPositions[1]);
            }
            else
            {
                tempTheme = Themes[_iRoomnum];
                iSwitchRoom1 = _iRoomnum;
                vSwitchPositions[0] = vPosition;

                bSwitchSelected = true;
                tempThemeNum = GLOBAL.iRoomNums[_iRoomnum];
            }
        }

        public void SetPetSkin()
        {
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            Themes[GLOBAL.iSelectedRoomNum].SetPetSkin();
        }

        public void SelectFurniture(int _iIdx)
        {
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            Themes[GLOBAL.iSelectedRoomNum].SelectFurniture(GLOBAL.iSelectFurnitureIdx, _iIdx);
        }

        /// <summary>
        /// Opens the price tooltip for a furniture index. It first closes the select tooltip, so
        /// only one of the two tooltips is visible at a time. The price is read from row 0 of
        /// DEFINE.FURNITURES_PRICE for the selected room's number.
        /// </summary>
        public void SetPriceToolTip(Vector3 vPosition, int _iIdx)
        {
            SetHideSelectToolTip();

            // The index is stored globally because BuyFurnuture, Buy3rdFurniture and
            // Get3rdFurniture read it later instead of taking a parameter.
            GLOBAL.iSelectFurnitureIdx = _iIdx;
            
            PriceTooltip.SetActive(true);
            PriceTooltip.GetComponent<scPriceTooltip>().SetTooltip(vPosition, DEFINE.FURNITURES_PRICE[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 0, _iIdx], _iIdx);
        }
        public void SetHideToolTip()
        {
            if (PriceTooltip.active)
            {
                PriceTooltip.SetActive(false);
            }
        }

        /// <summary>
        /// Opens the select tooltip at a position after closing the price tooltip. _bFirst is
        /// passed on unchanged, and taps on already opened furniture pass false.
        /// </summary>
        public void SetSelectToolTip(Vector3 vPosition, int _iIdx, bool _bFirst=true)
        {
            SetHideToolTip();

            GLOBAL.iSelectFurnitureIdx = _iIdx;

            gTooltip_Unlock_Select.SetActive(true);
            gTooltip_Unlock_Select.GetComponent<scSelectTooltip>().SetSelectTooltip(vPosition, _iIdx, _bFirst);
        }
        /// <summary>
        /// Plays the special unlock effect for the selected theme's room number, then buys the
        /// furniture whose index was stored by the last tooltip call.
        /// </summary>
        public void Buy3rdFurniture()
        {
            scEffMgr.Inst.UnlockFurnitureSp(Themes[GLOBAL.iSelectedRoomNum].iRoomNum);
            Themes[GLOBAL.iSelectedRoomNum].Buy3rdFurniture(GLOBAL.iSelectFurnitureIdx);
        }

        public void Get3rdFurniture()
        {
            Themes[GLOBAL.iSelectedRoomNum].Get3rdFurniture(GLOBAL.iSelectFurnitureIdx);
        }

        /// <summary>
        /// Completes a furniture purchase. The effect is placed at the price tooltip's position,
        /// which is read before SetSelectToolTip hides that tooltip. bFirstShowPurniture is set
        /// before the select tooltip opens and survives until SetHideSelectToolTip reports and
        /// clears it.
        /// </summary>
        public void BuyFurnuture()
        {
            scEffMgr.Inst.UnlockFurniture(PriceTooltip.transform.localPosition);

            GLOBAL.bFirstShowPurniture = true;

            SetSelectToolTip(DEFINE.SELECTTOOLTIP_POSITION[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], GLOBAL.iSelectFurnitureIdx], GLOBAL.iSelectFurnitureIdx);

            Themes[GLOBAL.iSelectedRoomNum].BuyFurniture(GLOBAL.iSelectFurnitureIdx);
        }

        public void CheckAnimal()
        {
            Themes[GLOBAL.iSelectedRoomNum].CheckAnimal();
        }

        /// <summary>
        /// Closes the select tooltip if it is open and returns true only in that case, which lets
        /// On_SimpleTap use a tap just to dismiss it. Before closing, each set GLOBAL ad, cash or
        /// change flag sends one room-data report and is cleared, so each action is reported once.
        /// bFirstShowPurniture picks which report variant is sent.
        /// </summary>
        public bool SetHideSelectToolTip(bool bShow = true)
        {
            if (gTooltip_Unlock_Select.active)
            {
                #region Analytics

                if (GLOBAL.bAdPurniture)
                {
                    GLOBAL.bAdPurniture = false;

                    if (GLOBAL.bFirstShowPurniture)
                    {
                        FirebaseMgr.Inst.SendRoomDataReport(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 1, 3, 0);
                    }
                    else
                    {
                        FirebaseMgr.Inst.SendRoomDataReport(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 3, 3, 0);
                    }
                }
                if (GLOBAL.bCashPurniture)
                {
                    GLOBAL.bCashPurniture = false;

                    if (GLOBAL.bFirstShowPurniture)
                    {
                        // The cash report also carries a price from row 2 of
                        // DEFINE.FURNITURES_PRICE, indexed by GLOBAL.iBuyIdx and not by the
                        // tooltip's furniture index.
                        FirebaseMgr.Inst.SendRoomDataReport(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 1, 2,
                            DEFINE.FURNITURES_PRICE[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 2, GLOBAL.iBuyIdx]);
                    }
                    else
                    {
                        FirebaseMgr.Inst.SendRoomDataReport(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 3, 2,
                            DEFINE.FURNITURES_PRICE[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 2, GLOBAL.iBuyIdx]);
                    }
                }
                if (GLOBAL.bChangePurniture)
                {
                    GLOBAL.bChangePurniture = false;

                    if (GLOBAL.bFirstShowPurniture)
                    {
                        FirebaseMgr.Inst.SendRoomDataReport(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 1, 4, 0);
                    }
                    else
                    {
                        FirebaseMgr.Inst.SendRoomDataReport(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 3, 4, 0);
                    }
                }

                // Cleared even when no flag was set, so a later close of the tooltip is not
                // treated as a first showing.
                GLOBAL.bFirstShowPurniture = false;

                #endregion Analytics

                gTooltip_Unlock_Select.GetComponent<scSelectTooltip>().HideTooltip();
                gTooltip_Unlock_Select.SetActive(false);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets the housing view without tweens, then tells scLobby to return to the main lobby.
        /// </summary>
        public void ReturnToLobbyModeImmediate()
        {
            IntoMainLobbyModeImmediate();
            scLobby.Inst.ReturnMainLobby();
        }
        public void ReturnToLobbyMode()
        {
            IntoMainLobbyMode();
            scLobby.Inst.ReturnMainLobby();
        }

        /// <summary>
        /// Button handler that does nothing while a popup is shown. Otherwise it plays the click
        /// sound and runs the animated return to the lobby.
        /// </summary>
        public void TouchReturnLobby()
        {
            Debug.Log("TouchReturnLobby");
            if (GLOBAL.bPopupShow)
            {
                return;
            }
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            IntoMainLobbyMode();
            scLobby.Inst.ReturnMainLobby();
        }
        /// <summary>
        /// Toggles room-swap mode on every theme. While it is on, the blocker and switch button are
        /// shown and the home and play buttons are hidden. Turning it off reverses all four.
        /// </summary>
        public void TouchSwitchMode()
        {
            Debug.Log("TouchSwitch");
            if (GLOBAL.bPopupShow)
            {
                return;
            }
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            if(bSwitchMode)
            {
                bSwitchMode = false;

                for(int i=0; i<Themes.Length; i++)
                {
                    Themes[i].SwitchMode(false);
                }

                gSwitchBlocker.SetActive(false);
                gSwitchBtn.SetActive(false);

                gHomeBtn.SetActive(true);
                gPlayBtn.SetActive(true);
            }
            else
            {
                bSwitchMode = true;

                for (int i = 0; i < Themes.Length; i++)
                {
                    Themes[i].SwitchMode(true);
                }

                gSwitchBlocker.SetActive(true);
                gSwitchBtn.SetActive(true);

                gHomeBtn.SetActive(false);
                gPlayBtn.SetActive(false);

            }
        }

        /// <summary>
        /// Button toggle for photo selection, with three paths. Entering puts every theme into view
        /// mode and shows the blocker. Leaving after a room was zoomed resets the container, shows
        /// all themes and tweens that room back to its slot. Leaving without a zoom takes the
        /// themes out of view mode and shows the photo home and click buttons again.
        /// </summary>
        public void TouchPhotoViewSelectMode()
        {
            Debug.Log("TouchPhotoViewSelectMode : "+ bPhotoSelect);
            if (GLOBAL.bPopupShow)
            {
                return;
            }
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);

            if (bPhotoSelect)
            {
                bPhotoSelect = false;

                gPhotoSelectBtn[0].SetActive(true);
                gPhotoSelectBtn[1].SetActive(false);

                if(bPhotoOneSelected)
                {
                    gEditThemes.transform.localScale = new Vector3(1, 1, 1);
                    gEditThemes.transform.localPosition = new Vector3(0, 0, 400);

                    for (int i = 0; i < Themes.Length; i++)
                    {
                        Themes[i].SetVisible(true, false);
                    }

                    Themes[GLOBAL.iSelectedRoomNum].transform.DOScale(new Vector3(1, 1, 1), 0.2f);
                    Themes[GLOBAL.iSelectedRoomNum].transform.DOLocalMove(DEFINE.ROOM_POSITIONS[GLOBAL.iSelectedRoomNum], 0.25f);

                    bPhotoOneSelected = false;
                }
                else
                {
                    gSwitchBlocker.SetActive(false);
                    for (int i = 0; i < Themes.Length; i++)
                    {
                        Themes[i].ViewMode(false);
                    }

                    gPhotoHomeBtn.SetActive(true);
                    gPhotoClickBtn.SetActive(true);
                }
            }
            else
            {
                bPhotoSelect = true;
                
                gEditThemes.transform.localScale = new Vector3(1, 1, 1);
                gEditThemes.transform.localPosition = new Vector3(0, 0, 400);

                for (int i = 0; i < Themes.Length; i++)
                {
                    Themes[i].ViewMode(true);
                }

                gSwitchBlocker.SetActive(true);

                gPhotoSelectBtn[1].SetActive(true);
                gPhotoSelectBtn[0].SetActive(false);

                gPhotoHomeBtn.SetActive(false);
                gPhotoClickBtn.SetActive(false);
            }
        }

        /// <summary>
        /// Prepares photo mode with both photo flags cleared and the first photo-select button
        /// showing, then switches every theme to its photo presentation.
        /// </summary>
        public void IntoPhotoMode()
        {
            bPhotoOneSelected = false;
            bPhotoSelect = false;

            gPhotoSelectBtn[0].SetActive(true);
            if(gPhotoSelectBtn[1].active)
            {
                gPhotoSelectBtn[1].SetActive(false);
            }

            for (int i = 0; i < Themes.Length; i++)
            {
                Themes[i].SetPhotoMode();
            }
        }

        /// <summary>
        /// Button handler that only plays the click sound, and only when no popup is shown.
        /// </summary>
        public void TouchBuyRoom()
        {
            Debug.Log("TouchBuyRoom");
            if (GLOBAL.bPopupShow)
            {
                return;
            }
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
        }

        /// <summary>
        /// Button handler that only plays the click sound, and only when no popup is shown.
        /// </summary>
        public void TouchEditRoom()
        {
            Debug.Log("TouchEditRoom");
            if (GLOBAL.bPopupShow)
            {
                return;
            }
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
        }

        /// <summary>
        /// Subscribes the gesture handlers. The paired unsubscribe in OnDisable stops a disable and
        /// re-enable cycle from adding the same handlers twice.
        /// </summary>
        private void OnEnable()
        {
            Debug.Log("OnEnable");
            EasyTouch.On_Swipe += On_Swipe;
            EasyTouch.On_SwipeStart += On_SwipeStart;
            EasyTouch.On_SwipeEnd += On_SwipeEnd;
            EasyTouch.On_DoubleTap += On_DoubleTap;
            EasyTouch.On_TouchStart2Fingers += On_TouchStart2Fingers;
            EasyTouch.On_PinchIn += On_PinchIn;
            EasyTouch.On_PinchOut += On_PinchOut;
            EasyTouch.On_PinchEnd += On_PinchEnd;

            EasyTouch.On_TouchUp += On_SimpleTap;
        }

        private void OnDisable()
        {
            Debug.Log("OnDisable");
            UnsubscribeEvent();
        }

        /// <summary>
        /// Also unsubscribes on destroy. In C#, removing a delegate that is not subscribed has no
        /// effect, so running this after OnDisable does no harm.
        /// </summary>
        private void OnDestroy()
        {
            Debug.Log("OnDestroy");
            UnsubscribeEvent();
        }
        private void UnsubscribeEvent()
        {
            EasyTouch.On_Swipe -= On_Swipe;
            EasyTouch.On_SwipeStart -= On_SwipeStart;
            EasyTouch.On_SwipeEnd -= On_SwipeEnd;
            EasyTouch.On_DoubleTap -= On_DoubleTap;
            EasyTouch.On_TouchStart2Fingers -= On_TouchStart2Fingers;
            EasyTouch.On_PinchIn -= On_PinchIn;
            EasyTouch.On_PinchOut -= On_PinchOut;
            EasyTouch.On_PinchEnd -= On_PinchEnd;
            EasyTouch.On_TouchUp -= On_SimpleTap;
        }

        /// <summary>
        /// Handles a touch release only in ROOM_EDIT mode and outside the new tutorial. When a
        /// tooltip is open, the tap closes it and does nothing else. Otherwise the parent of the
        /// touched object names its index, where values below 10 are furniture and values of 10 or
        /// more open the animal popup.
        /// </summary>
        void On_SimpleTap(Gesture gesture)
        {
            if(GLOBAL.LobbyMode != DEFINE.LOBBY_MODE.ROOM_EDIT)
            {
                return;
            }

            if (GLOBAL.bNewTuto)
            {
                return;
            }

            Debug.Log("On_TouchDown");

            if (gesture.pickedObject != null)
            {
                Debug.Log("gesture.pickedObject.name : " + gesture.pickedObject.transform.parent.name);

                if (SetHideSelectToolTip())
                {
                    return;
                }

                if (PriceTooltip.active)
                {
                    PriceTooltip.SetActive(false);
                    return;
                }

                // Reads characters 2 and 3 of the parent's name as an integer; with digits 1 and 2
                // in those places, iIdx is 12. int.Parse throws if those characters are not
                // digits, and Substring throws if the name is shorter than four characters.
                int iIdx = int.Parse(gesture.pickedObject.transform.parent.name.Substring(2, 2));
                Debug.Log("iIdx : "+ iIdx);
                if (iIdx < 10)
                {
                    SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
                    // The select tooltip opens only for furniture marked opened in set 1 of the
                    // selected room's flags. Other furniture only plays the click sound.
                    if (GLOBAL.bOpenedFurniture[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum]][1][iIdx])
                    {
                        SetSelectToolTip(DEFINE.SELECTTOOLTIP_POSITION[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], iIdx], iIdx, false);
                    }
                }
                else
                {
                    SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
                    PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_ANIMAL, false);
                }
            }
        }
        
        /// <summary>
        /// Pans the container in photo mode by adding the x and y movement since the previous
        /// sample and keeping z, so dragging moves the rooms with the finger.
        /// </summary>
        void On_Swipe(Gesture gesture)
        {
            Debug.Log("On_Swipe 0");
            if (!bInit)
            {
                return;
            }
            Debug.Log("On_Swipe 1");
            if (GLOBAL.LobbyMode != DEFINE.LOBBY_MODE.PHOTO_MODE)
            {
                return;
            }
            Debug.Log("On_Swipe 2");
            // Uses the same argument 5 as On_SwipeStart so the start point and each sample are
            // measured the same way.
            Vector3 newPosition = gesture.GetTouchToWorldPoint(5);
            gEditThemes.transform.position = new Vector3(gEditThemes.transform.position.x + (newPosition - deltaPosition).x,
                                                      gEditThemes.transform.position.y + (newPosition - deltaPosition).y,
                                                      gEditThemes.transform.position.z);
            deltaPosition = newPosition;
        }

        /// <summary>
        /// Records the starting world point of a swipe. Without it, the first On_Swipe would jump
        /// by the distance from a stale point.
        /// </summary>
        void On_SwipeStart(Gesture gesture)
        {
            if (!bInit)
            {
                return;
            }
            if (GLOBAL.LobbyMode != DEFINE.LOBBY_MODE.PHOTO_MODE)
            {
                return;
            }

            deltaPosition = gesture.GetTouchToWorldPoint(5);
        }

        void On_SwipeEnd(Gesture gesture)
        {
        }

        /// <summary>
        /// Toggles photo-mode zoom between scale 1 and scale 3 using bMin. It is ignored during
        /// photo selection, which relies on the container staying at scale 1.
        /// </summary>
        void On_DoubleTap(Gesture gesture)
        {
            if (!bInit)
            {
                return;
            }
            if (GLOBAL.LobbyMode != DEFINE.LOBBY_MODE.PHOTO_MODE)
            {
                return;
            }
            if(bPhotoSelect)
            {
                return;
            }

            if (bMin)
            {
                gEditThemes.transform.localScale = new Vector3(3, 3, 3);
                bMin = false;
            }
            else
            {
                gEditThemes.transform.localScale = new Vector3(1, 1, 1);
                bMin = true;
            }
            
        }

        /// <summary>
        /// Switches EasyTouch to pinch-only, with twist off, when a two-finger touch starts on this
        /// object in photo mode.
        /// </summary>
        void On_TouchStart2Fingers(Gesture gesture)
        {
            if (!bInit)
            {
                return;
            }
            if (GLOBAL.LobbyMode != DEFINE.LOBBY_MODE.PHOTO_MODE)
            {
                return;
            }

            if (gesture.pickedObject == this.gameObject)
            {
                EasyTouch.SetEnableTwist(false);
                EasyTouch.SetEnablePinch(true);
            }
        }

        /// <summary>
        /// Shrinks the container by (deltaTime * deltaPinch) / 10 on every axis, with a lower limit
        /// of 1. Example: deltaTime 0.016 and deltaPinch 50 give 0.08, so scale 1.5 becomes 1.42.
        /// Only x is checked, but all three axes are set together, so they stay equal.
        /// </summary>
        void On_PinchIn(Gesture gesture)
        {
            if (!bInit)
            {
                return;
            }
            if (GLOBAL.LobbyMode != DEFINE.LOBBY_MODE.PHOTO_MODE)
            {
                return;
            }

            float increaseFactor = (Time.deltaTime * gesture.deltaPinch)/10;

            Vector3 newScale = new Vector3(gEditThemes.transform.localScale.x - increaseFactor,
                                            gEditThemes.transform.localScale.y - increaseFactor,
                                            gEditThemes.transform.localScale.z - increaseFactor);
            if (newScale.x < 1)
            {
                newScale.x = 1;
                newScale.y = 1;
                newScale.z = 1;
            }
            gEditThemes.transform.localScale = newScale;
        }

        /// <summary>
        /// Grows the container by the same factor as On_PinchIn, with an upper limit of 3 to match
        /// the double-tap zoom. Example: scale 2.95 plus 0.08 gives 3.03, which is clamped to 3.
        /// </summary>
        void On_PinchOut(Gesture gesture)
        {
            if (!bInit)
            {
                return;
            }
            if (GLOBAL.LobbyMode != DEFINE.LOBBY_MODE.PHOTO_MODE)
            {
                return;
            }

            float increaseFactor = (Time.deltaTime * gesture.deltaPinch)/10;

            Vector3 newScale = new Vector3(gEditThemes.transform.localScale.x + increaseFactor,
                                            gEditThemes.transform.localScale.y + increaseFactor,
                                            gEditThemes.transform.localScale.z + increaseFactor);
            if (newScale.x > 3)
            {
                newScale.x = 3;
                newScale.y = 3;
                newScale.z = 3;
            }
            gEditThemes.transform.localScale = newScale;
        }

        void On_PinchEnd(Gesture gesture)
        {
        }
    }


}
