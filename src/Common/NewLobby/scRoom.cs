/*
 * Shows one themed lobby room's furniture and pet from the per-theme selections in GLOBAL. Each of
 * ten slots holds 0 for the base piece or 1–3 for variant A, B or C. InitRoom turns on the
 * matching objects and, in room-edit mode, buy buttons for up to five base slots. A buy touch asks
 * scHousingMgr for a price tooltip, and SetFurniture swaps a slot's object and refreshes the
 * buttons. Once all ten pieces are open, SetPet completes the room, picks the normal or special
 * pet and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using ELNOVO.Global;
using ELNOVO.Manager;
using Common.Eff;
using Common.Tuto;
using Common.Popup;
using DG.Tweening;

namespace Common.NewLobby
{
    public class scRoom : MonoBehaviour
    {
        //순서는 [0]밥그릇 [1]러그 [2]커튼 [3]장식 [4]거울 [5]조명 [6]그림 [7]가구 [8]방석

        private int iBaseCnt;
        /// <summary>
        /// Index into the per-theme GLOBAL arrays. It is set only by InitRoom, so the other methods
        /// need InitRoom to have run first.
        /// </summary>
        private int iTheme;
        /// <summary>
        /// Base pieces, turned on by slot position in InitRoom. baseDic maps the number read from
        /// each object's name to its position here.
        /// </summary>
        [SerializeField] protected GameObject[] gTypeBase;
        /// <summary>
        /// gTypeA, gTypeB and gTypeC are indexed by slot; SetFurniture reads all three at the given
        /// slot.
        /// </summary>
        [SerializeField] protected GameObject[] gTypeA;
        [SerializeField] protected GameObject[] gTypeB;
        [SerializeField] protected GameObject[] gTypeC;

        /// <summary>
        /// One buy button per slot. SetEditMode and BackToEditMode walk ten slots, so ten entries
        /// are needed.
        /// </summary>
        [SerializeField] protected GameObject[] gBtns;

        /// <summary>
        /// iSpType and iSpIdx name the slot and variant that bring the special pet. When slot
        /// iSpType holds variant iSpIdx in a completed room, SetPet picks gPetSpecial.
        /// </summary>
        [SerializeField] protected int iSpType;
        [SerializeField] protected int iSpIdx;


        [SerializeField] protected GameObject gPetNormal;
        [SerializeField] protected GameObject gPetSpecial;

        private int iTempIdx;
        private int iBtnCnt;

        /// <summary>
        /// Keys are numbers parsed from base object names; values are positions in gTypeBase.
        /// SetFurniture looks it up by slot index to hide the base piece.
        /// </summary>
        Dictionary<int, int> baseDic = new Dictionary<int, int>();
        Vector3 tempVector3;

        /// <summary>
        /// Only turns objects on and never off, so it expects a room whose pieces are not yet
        /// shown.
        /// </summary>
        public void InitRoom(int _iTheme)
        {
            iBaseCnt = gTypeBase.Length;
            iTheme = _iTheme;

            Debug.Log("iTheme : " + iTheme);
            iBtnCnt = 0;
            // Ten slots are read whatever the array lengths; only gTypeBase is bounds-checked,
            // through iBaseCnt.
            for(int i = 0; i < 10; i++)
            {
                Debug.Log("GLOBAL.iSelectedFurniture[iTheme][" + i + "] : " + GLOBAL.iSelectedFurniture[iTheme][i]);
                switch (GLOBAL.iSelectedFurniture[iTheme][i])
                {
                    case 0:
                        if(iBaseCnt > i)
                        {
                            gTypeBase[i].SetActive(true);

                            // Parses the two characters at name positions 2 and 3 as an integer. A
                            // name shorter than four characters throws, and non-digits there make
                            // int.Parse throw.
                            iTempIdx = int.Parse(gTypeBase[i].name.Substring(2, 2));
                            
                            // The first base object with a given number keeps the entry; later
                            // duplicates are skipped, so Add never throws.
                            if (!baseDic.ContainsKey(iTempIdx))
                            {
                                baseDic.Add(iTempIdx, i);
                            }
                        }
                        // Buttons appear only in ROOM_EDIT, and at most five. iBtnCnt counts every
                        // base slot but only the first five get a button. With base slots
                        // 0,2,3,5,7,8, buttons show for 0,2,3,5,7 and 8 stays hidden.
                        if(GLOBAL.LobbyMode == DEFINE.LOBBY_MODE.ROOM_EDIT)
                        {
                            if (iBtnCnt < 5)
                            {
                                gBtns[i].SetActive(true);
                            }

                            iBtnCnt++;
                        }
                        break;
                    case 1:
                        gTypeA[i].SetActive(true);

                        break;
                    case 2:
                        gTypeB[i].SetActive(true);

                        break;
                    case 3:
                        gTypeC[i].SetActive(true);

                        break;
                }
            }

            // Choice 0 shows the normal pet and 1 swaps to the special one; other values change
            // nothing. Case 0 here does not hide gPetSpecial.
            switch (GLOBAL.iSelectedPet[iTheme])
            {
                case 0:
                    gPetNormal.SetActive(true);
                    gPetNormal.GetComponent<scPet>().SetPet();

                    break;
                case 1:
                    if (gPetNormal.active)
                    {
                        gPetNormal.SetActive(false);
                    }
                    gPetSpecial.SetActive(true);
                    gPetSpecial.GetComponent<scPet>().SetPet();
                    break;
            }


            
        }

      

        /// <summary>
        /// Re-shows buttons for the first five base slots but never hides one, so the caller must
        /// hide a bought slot's button first. After slot 0 of base slots 0,2,3,5,7,8 is bought,
        /// this pass shows 2,3,5,7,8.
        /// </summary>
        public void SetEditMode()
        {
            iBtnCnt = 0;
            for (int i = 0; i < 10; i++)
            {
                if (GLOBAL.iSelectedFurniture[iTheme][i] == 0)
                {
                    if (iBtnCnt < 5)
                    {
                        gBtns[i].SetActive(true);
                    }

                    iBtnCnt++;
                }
            }

        }
        /// <summary>
        /// Hides all ten buy buttons, whatever the lobby mode.
        /// </summary>
        public void BackToEditMode()
        {
            for (int i = 0; i < 10; ++i)
            {
               
                if (gBtns[i].active)
                {
                    gBtns[i].SetActive(false);
                }
            }

        }
        /// <summary>
        /// Hides every variant at the slot, then shows the one GLOBAL now records; a value of 0
        /// leaves no variant shown. The button is hidden before SetEditMode, so the recount can
        /// bring in the next base slot's button.
        /// </summary>
        public void SetFurniture(int _iIdx, bool bFirst = true)
        {
            if (gTypeA[_iIdx].active)
            {
                gTypeA[_iIdx].SetActive(false);
            }
            if (gTypeB[_iIdx].active)
            {
                gTypeB[_iIdx].SetActive(false);
            }
            if (gTypeC[_iIdx].active)
            {
                gTypeC[_iIdx].SetActive(false);
            }


            switch (GLOBAL.iSelectedFurniture[iTheme][_iIdx])
            {              
                case 1:
                    gTypeA[_iIdx].SetActive(true);

                    break;
                case 2:
                    gTypeB[_iIdx].SetActive(true);

                    break;
                case 3:
                    gTypeC[_iIdx].SetActive(true);

                    break;
            }
                       


            gBtns[_iIdx].SetActive(false);

            // With bFirst false the base piece stays visible. By default, the base object stored
            // in baseDic under this slot number is hidden.
            if (bFirst)
            {
                if (baseDic.ContainsKey(_iIdx))
                {
                    if (gTypeBase[baseDic[_iIdx]].active)
                    {
                        gTypeBase[baseDic[_iIdx]].SetActive(false);
                    }
                }
            }

            
            SetEditMode();
        }

        /// <summary>
        /// Same pet switch as InitRoom, but choice 0 also hides the special pet, so it can run on a
        /// room already shown.
        /// </summary>
        public void SetPetSkin()
        {
            switch (GLOBAL.iSelectedPet[iTheme])
            {
                case 0:
                    if (gPetSpecial.active)
                    {
                        gPetSpecial.SetActive(false);
                    }
                    gPetNormal.SetActive(true);
                    gPetNormal.GetComponent<scPet>().SetPet();

                    break;
                case 1:
                    if (gPetNormal.active)
                    {
                        gPetNormal.SetActive(false);
                    }
                    gPetSpecial.SetActive(true);
                    gPetSpecial.GetComponent<scPet>().SetPet();
                    break;
            }
        }
        public void SetPet()
        {
            // Nothing happens until this theme's open-furniture count is exactly 10.
            if(GLOBAL.iFurnitureOpenCnt[iTheme] == 10)
            {
                // The completion reward runs once per theme, guarded by bRoomCompeled. It
                // completes the room, checks games, adds 5 stars, plays the star effect, refreshes
                // the lobby label and opens the pet popup.
                if (!GLOBAL.bRoomCompeled[iTheme])
                {
                    GLOBAL.bRoomCompeled[iTheme] = true;
                    scHousingMgr.Inst.CompleteRoom();
                    scHousingMgr.Inst.CheckOpenGame(); //스테이지 연 후 그 스테이지에 있는 인형 자판기 열기
                    GLOBAL.iNewStar += 5;
                    scEffMgr.Inst.GetStarEnd();
                    scLobby.Inst.SetStar();

                    PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_GETANIMAL, false);
                }

                // Each call past the count check re-picks the pet from the current selection in
                // slot iSpType.
                if(GLOBAL.iSelectedFurniture[iTheme][iSpType] == iSpIdx)
                {
                    GLOBAL.iSelectedPet[iTheme] = 1;
                }
                else
                {
                    GLOBAL.iSelectedPet[iTheme] = 0;
                }

                switch (GLOBAL.iSelectedPet[iTheme])
                {
                    case 0:
                        if (gPetSpecial.active)
                        {
                            gPetSpecial.SetActive(false);
                        }
                        gPetNormal.SetActive(true);
                        gPetNormal.GetComponent<scPet>().SetPet();

                        break;
                    case 1:
                        if (gPetNormal.active)
                        {
                            gPetNormal.SetActive(false);
                        }
                        gPetSpecial.SetActive(true);
                        gPetSpecial.GetComponent<scPet>().SetPet();
                        break;
                }


                // Pet, room and balance data are saved on every call that passes the count check,
                // including later calls after completion.
                DataMgr.Inst.SaveAnimalData(iTheme);
                DataMgr.Inst.SaveRoomData(iTheme);
                DataMgr.Inst.SaveBalance();
            }
        }
        /// <summary>
        /// Ignored outside ROOM_EDIT. The click sound plays before the tutorial check. During the
        /// tutorial only steps 3, 6, 11 and 14 go on, advancing the tutorial; others return with no
        /// tooltip. The tooltip position comes from DEFINE.PRICETOOLTIP_POSITION by theme and slot.
        /// </summary>
        public void TouchBuyBtn(int _iIdx)
        {
            if (GLOBAL.LobbyMode != DEFINE.LOBBY_MODE.ROOM_EDIT)
            {
                return;
            }

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            Debug.Log("TouchBuyBtn : " + _iIdx);
            if (GLOBAL.bNewTuto)
            {
                if(GLOBAL.iNewTutoIdx == 3 || GLOBAL.iNewTutoIdx == 6 || GLOBAL.iNewTutoIdx == 11 || GLOBAL.iNewTutoIdx == 14)
                {
                    scTutoMgr.Inst.NextTuto();
                }
                else
                {
                    return;
                }
            }

          
            
            scHousingMgr.Inst.SetPriceToolTip(DEFINE.PRICETOOLTIP_POSITION[iTheme, _iIdx], _iIdx);

          
        }

        public void TouchSelectFurniture(int _iIdx)
        {
            
        }
       
    }
}
