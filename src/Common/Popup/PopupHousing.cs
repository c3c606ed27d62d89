/*
 * Housing screen with three tabs, for rooms, pets and furniture. Each show opens the room tab.
 * SetView turns on only the view and button at the chosen index and then passes that index, cast
 * to HOUSING_TYPE, to SetSlot. Tab order 0, 1, 2 must therefore match the enum order. SetSlot asks
 * the first slot of the matching tab to work out its state starting from SLOT_LOCK. It also
 * deactivates every room, pet or furniture object whose index is missing from the matching GLOBAL
 * index collection.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using ELNOVO.Manager;

namespace Common.Popup
{
    public class PopupHousing : BasePopup
    {
        /// <summary>
        /// gView and gBtns are both indexed 0 to 2 by SetView, so each needs at least three
        /// entries.
        /// </summary>
        public GameObject[] gView;
        public GameObject[] gBtns;

        // 방
        public PopupHousingSlot[] gRoomSlot;
        // 펫
        public PopupHousingSlot[] gPetSlot;
        // 가구
        public PopupHousingSlot[] gFurnitureSlot;

        /// <summary>
        /// The index of each object is the value looked up in GLOBAL.iRoomIdx; gPets and
        /// gFurnitures follow the same rule with iPetIdx and iFurnitureIdx.
        /// </summary>
        public GameObject[] gRooms;     // 방 0 ~ 9
        public GameObject[] gPets;      // 펫 0 ~ 9
        public GameObject[] gFurnitures;    // 응가 0 ~ 9

        public PopupHousing()
        {

        }

        // Customize
        // Show Popup
        public override void OnShowPopup(bool callback)
        {
            // 부모 Show
            base.OnShowPopup(callback);

            // Forcing tab 0 on every show means the tab selected last time is not restored.
            SetView(0);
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

        /// <summary>
        /// Selects one tab and refreshes its content; the touch handlers call it with 0, 1 or 2.
        /// </summary>
        void SetView(int _idx)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i == _idx)
                {
                    gView[i].SetActive(true);
                    gBtns[i].SetActive(true);
                }
                else
                {
                    gView[i].SetActive(false);
                    gBtns[i].SetActive(false);
                }

            }

            // Refreshing the slot on every tab switch rereads the current coins, stars and levels.
            SetSlot((global::ELNOVO.Global.DEFINE.HOUSING_TYPE)_idx);
        }

        void SetSlot(global::ELNOVO.Global.DEFINE.HOUSING_TYPE _type)
        {
            // The value is always SLOT_LOCK here; PopupHousingSlot.SetSlot turns it into the state
            // actually shown.
            global::ELNOVO.Global.DEFINE.SLOT_TYPE slotType;

            switch(_type)
            {
                case global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_ROOM:
                    {
                        {
                            slotType = global::ELNOVO.Global.DEFINE.SLOT_TYPE.SLOT_LOCK;
                            // Only the first element of each slot array is updated.
                            gRoomSlot[0].SetSlot(global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_ROOM, slotType);
                        }

                        for (int i = 0; i < gRooms.Length; i++)
                        {
                            // Objects whose index is not in the collection are deactivated. Listed
                            // objects are not activated here, so they keep whatever active state
                            // they already have.
                            if (!global::ELNOVO.Global.GLOBAL.iRoomIdx.Contains(i))
                            {
                                gRooms[i].SetActive(false);
                            }
                        }
                    }

                    break;
                case global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_PET:
                    {
                        {
                            slotType = global::ELNOVO.Global.DEFINE.SLOT_TYPE.SLOT_LOCK;
                            gPetSlot[0].SetSlot(global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_PET, slotType);
                        }
                    }
                        
                    for (int i = 0; i < gPets.Length; i++)
                    {
                        // This is the same filter as for rooms, applied to pets through iPetIdx.
                        if (!global::ELNOVO.Global.GLOBAL.iPetIdx.Contains(i))
                        {
                            gPets[i].SetActive(false);
                        }
                    }
                    break;
                case global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_FURNITURE:
                    {
                        {
                            slotType = global::ELNOVO.Global.DEFINE.SLOT_TYPE.SLOT_LOCK;
                            gFurnitureSlot[0].SetSlot(global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_FURNITURE, slotType);
                        }
                    }

                    for (int i = 0; i < gFurnitures.Length; i++)
                    {
                        // This is the same filter again, applied to furniture through
                        // iFurnitureIdx.
                        if (!global::ELNOVO.Global.GLOBAL.iFurnitureIdx.Contains(i))
                        {
                            gFurnitures[i].SetActive(false);
                        }
                    }
                    break;
            }
        }

        public void TouchClose()
        {
            Debug.Log("TouchClose");

            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            // Clearing the shared gate before closing stops repeated taps; the tab handlers below
            // only check the gate and do not clear it.
            global::ELNOVO.Global.GLOBAL.bTouch = false;

            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);

            PopupMgr.Inst.HidePopup(false);
        }

        public void TouchRoom()
        {
            Debug.Log("TouchRoom");

            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            // SetView runs before the click sound, and the tab switches while the popup stays
            // open.
            SetView(0);
            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);
        }

        public void TouchPet()
        {
            Debug.Log("TouchPet");

            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            SetView(1);
            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);
        }

        public void TouchFuniture()
        {
            Debug.Log("TouchFuniture");

            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            SetView(2);
            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);
        }
    }
}
