/*
 * Drives a three-slot picker for the variants of one furniture piece, index iIdx, in the currently
 * selected room. Slot i stands for variant i + 1, which is how variants are stored in
 * GLOBAL.iSelectedFurniture and passed to scHousingMgr.SelectFurniture. iPrevIdx holds the
 * committed slot and iSelectedIdx the one on show. Equipping or previewing moves only
 * iSelectedIdx, TouchConfirm or a purchase commits it, and HideTooltip rolls an uncommitted choice
 * back. iBtnsType records the visible button group: 0 for gBtns[0], 1 for the cash group opened by
 * a type-0 preview, 2 for the ad group opened by any other preview.
 */
using UnityEngine;


using UnityEngine.UI;

using ELNOVO.Global;
using ELNOVO.Manager;
using Common.Eff;
using Common.Tuto;
using Common.Popup;
using Platform;

using ELNOVO.util;


namespace Common.NewLobby
{
    public class scSelectTooltip : MonoBehaviour
    {
        [SerializeField]
        protected scFurnitureSlot[]     slots;
        [SerializeField]
        protected GameObject[]          gBtns;
        [SerializeField]
        protected Text                  tPrice;

        int                             iSelectedIdx;
        int                             iPrevIdx;
        int                             iIdx;
        int                             iBtnsType;
        /// <summary>
        /// Whether the third variant counts as owned; HideTooltip reads it to decide how to redraw
        /// slot 2 when leaving it.
        /// </summary>
        bool                            bPurchased;

        #region main logic
      
        /// <summary>
        /// The index is stored before Init because Init reads it to look up the piece's type and
        /// ownership.
        /// </summary>
        public void SetSelectTooltip(Vector3 vPosition, int _iIdx, bool bFirst)
        {
            Debug.Log("iIdx : " + iIdx);
            iIdx = _iIdx;
            Init(bFirst);
        }

        void Init(bool bFirst)
        {
            // First-time setup selects slot 0 (variant 1); slots 0 and 1 get 0 as first argument
            // and slot 2 gets the piece's type from DEFINE.FURNITURE_TYPE.
            if (bFirst)
            {
                iSelectedIdx = 0;
                iPrevIdx = 0;
                iBtnsType = 0;
                bPurchased = false;

                slots[0].SetSlot(0, 0, true, false);
                slots[1].SetSlot(0, 1, false, false);
                slots[2].SetSlot(DEFINE.FURNITURE_TYPE[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum],iIdx], 2, false, false);
            }
            else
            {
                iBtnsType = 0;
                // Stored variants are 1-based, so a saved 3 gives slot 2; both indices start
                // equal, so nothing is pending.
                iPrevIdx = iSelectedIdx = GLOBAL.iSelectedFurniture[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum]][iIdx] - 1;

                // Ownership flags are indexed i + 1, so slot i reads variant i + 1; opened
                // variants get 0 as first argument and closed ones the furniture type. bPurchased
                // is overwritten on each pass, so it ends holding the result for slot 2 only.
                for (int i = 0; i < 3; i++)
                {
                    if (GLOBAL.bOpenedFurniture[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum]][i + 1][iIdx])
                    {
                        bPurchased = true;
                        slots[i].SetSlot(0, i, false, false);
                    }
                    else
                    {
                        bPurchased = false;
                        slots[i].SetSlot(DEFINE.FURNITURE_TYPE[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum],iIdx], i, false, false);
                    }
                }
                slots[iSelectedIdx].SetSlot(0, iSelectedIdx, true, false);

                gBtns[0].SetActive(true);
                if (gBtns[1].active) gBtns[1].SetActive(false);
                if (gBtns[2].active) gBtns[2].SetActive(false);
            }
        }

        /// <summary>
        /// Commits slot 2 as both the shown and the saved selection, then has scHousingMgr grant
        /// the third variant; gBtns[0] is turned on before the open preview group is turned off.
        /// </summary>
        public void Buy3rdFurniture()
        {
            slots[iSelectedIdx].SetSlot(0, iSelectedIdx, false, false);
            iSelectedIdx = 2;
            iPrevIdx = 2;
            slots[iSelectedIdx].SetSlot(0, iSelectedIdx, true, false);

            scHousingMgr.Inst.Get3rdFurniture();

            bPurchased = true;

            gBtns[0].SetActive(true);
            gBtns[iBtnsType].SetActive(false);
            iBtnsType = 0;
        }


        public void HideTooltip()
        {
            Debug.Log("HideTooltip iPrevIdx : " + iPrevIdx + " / iSelectedIdx : " + iSelectedIdx);

            if (iPrevIdx != iSelectedIdx)
            {
                // If the third variant is not owned, slot 2 is redrawn with its fourth argument
                // true, as TouchPreview drew it, rather than as an owned slot.
                if (iSelectedIdx == 2)
                {
                    if (bPurchased)
                    {
                        slots[iSelectedIdx].SetSlot(0, iSelectedIdx, false, false);
                    }
                    else
                    {
                        slots[iSelectedIdx].SetSlot(0, iSelectedIdx, false, true);
                    }
                }
                else
                {
                    slots[iSelectedIdx].SetSlot(0, iSelectedIdx, false, false);   
                }
                // Restore the committed slot and show its variant (slot + 1) in the room again.
                iSelectedIdx = iPrevIdx;

                scHousingMgr.Inst.SelectFurniture(iSelectedIdx + 1);
                slots[iSelectedIdx].SetSlot(0, iSelectedIdx, true, false);   
            }
        }


        public void TouchPreview( int _iType)
        {
            // With slot 2 already on show the touch is ignored entirely, sound included.
            if (iSelectedIdx == 2) return;
   
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);

            // Type 0 is the cash route: it opens gBtns[1] and shows the variant-3 price, middle
            // index 2 of FURNITURES_PRICE, for GLOBAL.iSelectFurnitureIdx.
            if (_iType == 0)
            {
                slots[iSelectedIdx].SetSlot(0, iSelectedIdx, false, false);
                iSelectedIdx = 2;
                slots[iSelectedIdx].SetSlot(0, iSelectedIdx, true, true);
                scHousingMgr.Inst.SelectFurniture(iSelectedIdx + 1);

                gBtns[0].SetActive(false);
                gBtns[1].SetActive(true);
                iBtnsType = 1;

                tPrice.text = DEFINE.FURNITURES_PRICE[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 2, GLOBAL.iSelectFurnitureIdx].ToString();
            }
            else
            {
                // Any other type opens the ad group in gBtns[2]; iPrevIdx is left alone so
                // HideTooltip can revert the preview.
                slots[iSelectedIdx].SetSlot(0, iSelectedIdx, false, false);
                iSelectedIdx = 2;
                slots[iSelectedIdx].SetSlot(0, iSelectedIdx, true, true);
                scHousingMgr.Inst.SelectFurniture(iSelectedIdx + 1);

                gBtns[0].SetActive(false);
                gBtns[2].SetActive(true);
                iBtnsType = 2;
            }
        }

        /// <summary>
        /// _iIdx is only logged; the price checked is always variant 3 of
        /// GLOBAL.iSelectFurnitureIdx. With lCash 50 and a price of 40 the slot is committed and
        /// the purchase runs; with a price of 60 the need-credit popup opens and the tooltip is
        /// hidden.
        /// </summary>
        public void TouchBuyCashBtn(int _iIdx)
        {
            Debug.Log("TouchBuyCashBtn : " + _iIdx);
            Debug.Log("slots[_iIdx].iPrice : " + slots[_iIdx].iPrice);
            Debug.Log("GLOBAL.lCash : " + GLOBAL.lCash);
            Debug.Log("FURNITURES_PRICE : " + DEFINE.FURNITURES_PRICE[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 2, GLOBAL.iSelectFurnitureIdx]);

            if (GLOBAL.lCash >= DEFINE.FURNITURES_PRICE[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 2, GLOBAL.iSelectFurnitureIdx])
            {
                slots[iSelectedIdx].SetSlot(0, iSelectedIdx, false, false);
                iSelectedIdx = 2;
                // The purchase saves variant 3, so it is also what a later HideTooltip keeps.
                iPrevIdx = 2;
                slots[iSelectedIdx].SetSlot(0, iSelectedIdx, true, false);

                gBtns[0].SetActive(true);
                gBtns[iBtnsType].SetActive(false);
                iBtnsType = 0;

                scHousingMgr.Inst.Buy3rdFurniture();

                bPurchased = true;
            }
            else
            {
                PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_NEEDCREDIT, false);
                scHousingMgr.Inst.SetHideSelectToolTip(true);
            }
        }
    
        public void TouchAdBtn(int _iIdx)
        {
            Debug.Log("TouchAdBtn : " + _iIdx);

            AdmobMgr.Inst.ShowRewardedVideoAd((int)DEFINE.ADS_REWARD_TYPE.FURNITURE);
            FirebaseMgr.Inst.SendAdDataReport((int)DEFINE.ADMOB_REWARD_TYPE.REWARD_VIDEO, GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum]+3, 1);
        }

        public void TouchEquipBtn(int _iIdx)
        {
            Debug.Log("TouchEquipBtn : " + _iIdx);

            // Tapping the slot already on show changes nothing; only the sound plays.
            if (iSelectedIdx != _iIdx)
            {

                // Leaving slot 2 while a cash or ad group is open means it was only previewed, so
                // it keeps its preview flag.
                if (iSelectedIdx == 2)
                {
                    if (iBtnsType != 0)
                    {
                        slots[iSelectedIdx].SetSlot(0, iSelectedIdx, false, true);
                    }
                    else
                    {
                        slots[iSelectedIdx].SetSlot(0, iSelectedIdx, false, false);
                    }
                }
                else
                {
                    slots[iSelectedIdx].SetSlot(0, iSelectedIdx, false, false);   
                }

                // iPrevIdx is not updated, so the change stays pending until TouchConfirm;
                // HideTooltip before that reverts it.
                iSelectedIdx = _iIdx;
                slots[iSelectedIdx].SetSlot(0, iSelectedIdx, true, false);
                scHousingMgr.Inst.SelectFurniture(_iIdx + 1);

                AchievementMgr.Inst.ReportAchievement(DEFINE.ACHIEVEMENT_TYPE.FURNITURE, (int)DEFINE.FURNITURE.CHANGE, 1);

                if (iBtnsType == 1)
                {
                    iBtnsType = 0;
                    gBtns[0].SetActive(true);
                    gBtns[1].SetActive(false);
                }
                else if (iBtnsType == 2)
                {
                    iBtnsType = 0;
                    gBtns[0].SetActive(true);
                    gBtns[2].SetActive(false);
                }
            }

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
        }

        public void TouchConfirm()
        {
            if (GLOBAL.bNewTuto)
            {
                if (GLOBAL.iNewTutoIdx == (int)DEFINE.NEWTUTO.NEWTUTO_SELECT || GLOBAL.iNewTutoIdx == (int)DEFINE.NEWTUTO.NEWTUTO_SELECT_END)
                {
                    scTutoMgr.Inst.NextTuto();
                }
            }

            Debug.Log("TouchConfirm");

            // Commit the shown slot so the HideTooltip that follows has nothing to roll back.
            iPrevIdx = iSelectedIdx;

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            scHousingMgr.Inst.SetHideSelectToolTip(true);

            DataMgr.Inst.SaveFurnitureData(GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum]);
        }
        #endregion
    }
}
