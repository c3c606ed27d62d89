/*
 * Controls one lobby tile for the room position iRoomNum: a set of button groups in gThemeTyoe
 * picked by the THEME_EDIT value in iType, plus an optional room prefab whose scRoom it drives.
 * InitRoom runs first; it sets iType and iRoomNum and builds or reactivates the room, and every
 * method that calls room.GetComponent needs that room to exist. GLOBAL.iRoomNums maps a position
 * to the theme id that indexes the DEFINE tables and GLOBAL furniture arrays. The furniture
 * methods change balances, ownership flags and counters in GLOBAL, redraw the piece through
 * scRoom, refresh the lobby display and save.
 */
using UnityEngine;


using UnityEngine.UI;

using ELNOVO.Global;
using ELNOVO.Manager;
using Common.Eff;
using Common.Tuto;


using Platform;
using ELNOVO.util;

using Common.Popup;


namespace Common.NewLobby
{
    public class scTheme : MonoBehaviour
    {
        /// <summary>
        /// Button groups indexed by the THEME_EDIT value; indices 3 and 4 are the switch and view
        /// groups.
        /// </summary>
        [SerializeField]
        protected GameObject[]  gThemeTyoe;
        [SerializeField]
        protected Text          tCoin;
        [SerializeField]
        protected GameObject    gSelected;
        public int              iRoomNum;
        public GameObject       room;
        public DEFINE.THEME_EDIT           iType;

        bool                    bShow;

        #region main logic

        public void InitRoom(DEFINE.THEME_EDIT _iType, int _iRoomNum)
        {
            iType = _iType;
            Debug.Log("iType : " + iType);
            iRoomNum = _iRoomNum;

            // During the new tutorial only position 0 goes on; other tiles store their type and
            // number and return before any group or room is shown.
            if (GLOBAL.bNewTuto && _iRoomNum != 0) return;

            gThemeTyoe[(int)iType].SetActive(true);

            // The add button shows the next room price: with no room opened yet it is looked up by
            // this position, otherwise by the open-room count, so with iOpenRoomCnt 2 it shows
            // ROOM_PRICE[2].
            if (iType == DEFINE.THEME_EDIT.THEME_BTN_ADD)
            {
                if (GLOBAL.iOpenRoomCnt == 0)
                {
                    tCoin.text = Utils.formatNumber2(DEFINE.ROOM_PRICE[iRoomNum]);
                }
                else
                {
                    tCoin.text = Utils.formatNumber2(DEFINE.ROOM_PRICE[GLOBAL.iOpenRoomCnt]);
                }
            }
                  
            bShow = true;

            // A -1 entry leaves the position without a room; otherwise the prefab is loaded once
            // and only reactivated after that.
            if (GLOBAL.iRoomNums[iRoomNum] != -1)
            {
                if (room == null)
                {
                    MakeTheme();
                }
                else
                {
                    room.SetActive(true);
                }
            }
        }

        public void SetPhotoMode()
        {
            gThemeTyoe[(int)iType].SetActive(false);
        }


        public void BackToEditMode()
        {
            room.GetComponent<scRoom>().BackToEditMode();
        }

        public void SetPetSkin()
        {
            room.GetComponent<scRoom>().SetPetSkin();
        }
		

        public void LobbyMainMode()
        {
            gThemeTyoe[(int)iType].SetActive(false);
        }


        public void SwitchMode(bool bChange)
        {
            // True swaps the tile's own group for the switch group at index 3; false swaps back.
            if (bChange == true)
            {
                gThemeTyoe[3].SetActive(true);
                gThemeTyoe[(int)iType].SetActive(false);
            }
            else
            {
                gThemeTyoe[(int)iType].SetActive(true);
                gThemeTyoe[3].SetActive(false);
            }
        }

        public void ViewMode(bool bChange)
        {
            if (bChange == true)
            {
                // The view group at index 4 is toggled only on a tile whose room has been built.
                if (room != null)
                {
                    gThemeTyoe[4].SetActive(true);
                }

            }
            else
            {
                if (room != null)
                {
                    gThemeTyoe[4].SetActive(false);
                }
            }
        }

        #endregion

        #region btn event
        public void TouchViewMode()
        {
            Debug.Log("TouchViewMode");

            // Touches are ignored while a popup is shown.
            if (GLOBAL.bPopupShow) return;

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);

            scHousingMgr.Inst.IntoViewOneRoom(iRoomNum);
        }


        public void TouchEditRoom()
        {
            Debug.Log("TouchEditRoom");

            if (GLOBAL.bPopupShow) return;

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);

            // At the tutorial's edit step, advance it and save the selected room's data before
            // entering edit mode.
            if (GLOBAL.bNewTuto)
            {
                if (GLOBAL.iNewTutoIdx == (int)DEFINE.NEWTUTO.NEWTUTO_EDIT)
                {
                    scTutoMgr.Inst.NextTuto();
                    DataMgr.Inst.SaveRoomData(GLOBAL.iSelectedRoomNum);
                }
            }

            gThemeTyoe[(int)iType].SetActive(false);
            scHousingMgr.Inst.IntoEditOneRoom(iRoomNum);
            room.GetComponent<scRoom>().SetEditMode();

            Debug.Log("GLOBAL.LobbyMode : " + GLOBAL.LobbyMode);
            Debug.Log("GLOBAL.iSelectedRoomNum : " + GLOBAL.iSelectedRoomNum);
            Debug.Log("iRoomNum : " + iRoomNum);

        }


        public void TouchBuyRoom()
        {
            Debug.Log("TouchBuyRoom : " + iRoomNum);

            if (GLOBAL.bPopupShow) return;

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);

            // Affordability is checked against the open-room count. No coin is taken here; the
            // tile switches to its edit group, records itself as the selected room and opens the
            // get-theme popup.
            if (GLOBAL.lCoin >= DEFINE.ROOM_PRICE[GLOBAL.iOpenRoomCnt])
            {
                gThemeTyoe[(int)iType].SetActive(false);
                iType = DEFINE.THEME_EDIT.THEME_BTN_EDIT;
                gThemeTyoe[(int)iType].SetActive(true);

                GLOBAL.iSelectedRoomNum = iRoomNum;
                PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_GETTHEME, false);  
            }
            else
            {
                PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_NEEDCOIN2, false);
            }
        }
          

        public void TouchSwitchRoom()
        {
            Debug.Log("TouchSwitchRoom");

            if (GLOBAL.bPopupShow) return;

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);

            // Marks this tile as picked and hands its position to scHousingMgr; SetSwitchPosition
            // clears the mark and moves the tile.
            gSelected.SetActive(true);
            scHousingMgr.Inst.SwitchRooms(iRoomNum,transform.localPosition);
        }

        public void SetSwitchPosition(Vector3 vPosition)
        {
            gSelected.SetActive(false);
            transform.localPosition = vPosition;
        }
        #endregion

        public void MakeThemeFirst()
        {
            gThemeTyoe[(int)iType].SetActive(false);
            MakeTheme();
        }

        public void MakeTheme()
        {
            // Loads the prefab for this position's theme id, passing this tile's gameObject, and
            // initialises its scRoom with the same id.
            room = Utils.LoadPrefab(gameObject, DEFINE.THEME_PATH[GLOBAL.iRoomNums[iRoomNum]]);
            room.GetComponent<scRoom>().InitRoom(GLOBAL.iRoomNums[iRoomNum]);
        }

        public void CheckAnimal()
        {
            room.GetComponent<scRoom>().SetPet();
        }


        /// <summary>
        /// A coin purchase charges the piece's first-tier price (middle index 0) and opens variants
        /// 1 and 2 together with variant 1 selected, so furniture counts and stars rise by 2 while
        /// the open count rises by 1. Price, counters and stats use GLOBAL.iSelectedRoomNum;
        /// ownership flags and the redraw use this tile's iRoomNum.
        /// </summary>
        public void BuyFurniture(int _iIdx)
        {
            GLOBAL.lCoin -= DEFINE.FURNITURES_PRICE[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 0, _iIdx];
            FirebaseMgr.Inst.SendRoomDataReport(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], (int)DEFINE.ROOM_DATA_REPORT.COIN, 1, 
                DEFINE.FURNITURES_PRICE[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 0, _iIdx]);

            AchievementMgr.Inst.ReportAchievement(DEFINE.ACHIEVEMENT_TYPE.COIN, (int)DEFINE.ACHIEVEMENT_COIN_TYPE.FURNITURE,
                DEFINE.FURNITURES_PRICE[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 0, _iIdx]);

            GLOBAL.iSelectedFurniture[GLOBAL.iRoomNums[iRoomNum]][_iIdx] = 1;
            GLOBAL.bOpenedFurniture[GLOBAL.iRoomNums[iRoomNum]][1][_iIdx] = true;
            GLOBAL.bOpenedFurniture[GLOBAL.iRoomNums[iRoomNum]][2][_iIdx] = true;

            GLOBAL.iFurnitureCnt[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum]] += 2;
            GLOBAL.iFurnitureOpenCnt[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum]]++;
            GLOBAL.iHaveFurnitureCnt += 2;
            GLOBAL.iNewStar += 2; 
            scHousingMgr.Inst.CheckOpenGame();

            scEffMgr.Inst.GetStarEnd();

            AchievementMgr.Inst.ReportAchievement(DEFINE.ACHIEVEMENT_TYPE.FURNITURE, (int)DEFINE.FURNITURE.BUY, 2);

            room.GetComponent<scRoom>().SetFurniture(_iIdx, true);

            scLobby.Inst.SetStar();
            scLobby.Inst.SetCoin();
            // Both rooms' furniture data are saved, then the balance; when both indices name the
            // same room it is written twice.
            DataMgr.Inst.SaveFurnitureData(GLOBAL.iRoomNums[iRoomNum]);
            DataMgr.Inst.SaveFurnitureData(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum]);
            DataMgr.Inst.SaveBalance();
        }


        /// <summary>
        /// Grants variant 3 without charging any currency and sets GLOBAL.bAdPurniture; counters
        /// and stars rise by 1.
        /// </summary>
        public void Get3rdFurniture(int _iIdx)
        {
            GLOBAL.iSelectedFurniture[GLOBAL.iRoomNums[iRoomNum]][_iIdx] = 3;
            GLOBAL.bOpenedFurniture[GLOBAL.iRoomNums[iRoomNum]][3][_iIdx] = true;

            GLOBAL.iFurnitureCnt[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum]]++;
            GLOBAL.iHaveFurnitureCnt++;
            GLOBAL.iNewStar++; 
            scHousingMgr.Inst.CheckOpenGame();

            scEffMgr.Inst.GetStarEnd();

            GLOBAL.bAdPurniture = true;

            AchievementMgr.Inst.ReportAchievement(DEFINE.ACHIEVEMENT_TYPE.FURNITURE, (int)DEFINE.FURNITURE.GET, 1);
            // The equality check fires only on the grant that brings this room's count to exactly
            // 30, as from 29 to 30.
            if (GLOBAL.iFurnitureCnt[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum]] == 30)
            {
                AchievementMgr.Inst.ReportAchievement(DEFINE.ACHIEVEMENT_TYPE.HOUSE, (int)DEFINE.HOUSE.FORTY, 1);
                FirebaseMgr.Inst.SendRoomDataReport(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], (int)DEFINE.ROOM_DATA_REPORT.END, 4, 0);
            }

            room.GetComponent<scRoom>().SetFurniture(_iIdx, true);

            scLobby.Inst.SetStar();
            scLobby.Inst.SetCash();
            DataMgr.Inst.SaveFurnitureData(GLOBAL.iRoomNums[iRoomNum]);
            DataMgr.Inst.SaveFurnitureData(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum]);
            DataMgr.Inst.SaveBalance();
        }

        public void Buy3rdFurniture(int _iIdx)
        {
            // Charges lCash the third-tier price (middle index 2), selects and opens variant 3,
            // and records the piece in GLOBAL.iBuyIdx with GLOBAL.bCashPurniture set.
            GLOBAL.lCash -= DEFINE.FURNITURES_PRICE[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 2, _iIdx];
            GLOBAL.iSelectedFurniture[GLOBAL.iRoomNums[iRoomNum]][_iIdx] = 3;
            GLOBAL.bOpenedFurniture[GLOBAL.iRoomNums[iRoomNum]][3][_iIdx] = true;
            GLOBAL.iBuyIdx = _iIdx;
            GLOBAL.bCashPurniture = true;

            AchievementMgr.Inst.ReportAchievement(DEFINE.ACHIEVEMENT_TYPE.FURNITURE, (int)DEFINE.FURNITURE.GET, 1);

            GLOBAL.iFurnitureCnt[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum]]++;
            GLOBAL.iHaveFurnitureCnt++;
            GLOBAL.iNewStar++; 
            scHousingMgr.Inst.CheckOpenGame();


            scEffMgr.Inst.GetStarEnd();


            // Same 30-piece achievement as Get3rdFurniture, but without the end-of-room analytics
            // report.
            if (GLOBAL.iFurnitureCnt[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum]] == 30)
            {
                AchievementMgr.Inst.ReportAchievement(DEFINE.ACHIEVEMENT_TYPE.HOUSE, (int)DEFINE.HOUSE.FORTY, 1);
            }
            
            room.GetComponent<scRoom>().SetFurniture(_iIdx, true);

            scLobby.Inst.SetStar();
            scLobby.Inst.SetCash();
            DataMgr.Inst.SaveFurnitureData(GLOBAL.iRoomNums[iRoomNum]);
            DataMgr.Inst.SaveFurnitureData(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum]);
            DataMgr.Inst.SaveBalance();
        }

        /// <summary>
        /// _iIdx2 is the 1-based variant stored for piece _iIdx; SetFurniture gets false here,
        /// where the grant and buy paths pass true.
        /// </summary>
        public void SelectFurniture(int _iIdx, int _iIdx2)
        {
            GLOBAL.bChangePurniture = true;
            GLOBAL.iSelectedFurniture[GLOBAL.iRoomNums[iRoomNum]][_iIdx] = _iIdx2;
            room.GetComponent<scRoom>().SetFurniture(_iIdx, false);
        }

        /// <summary>
        /// Showing restores the tile's group only when _bEditmode is true, the default; hiding
        /// always clears it. The room is toggled only once built.
        /// </summary>
        public void SetVisible(bool _bShow, bool _bEditmode = true)
        {
            bShow = _bShow;
            if(bShow)
            {
                if (_bEditmode)
                {
                    gThemeTyoe[(int)iType].SetActive(true);
                }

                if (room != null)
                {
                    room.SetActive(true);
                }
            }
            else
            {
                Debug.Log("iRoomNum : " + iRoomNum);
                gThemeTyoe[(int)iType].SetActive(false);

                if (room != null)
                {
                    Debug.Log("false");
                    room.SetActive(false);
                }
            }
        
        }
    }
}
