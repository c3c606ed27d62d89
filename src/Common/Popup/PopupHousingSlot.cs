/*
 * Draws one housing slot in one of three states, each with its own panel in slots. SetSlot stores
 * the housing type and turns every panel on. It then works out the final slotType from global
 * progress and hides every panel whose index differs from (int)slotType, so SLOT_TYPE values must
 * match panel indexes 0 to 2. For SLOT_LOCK, a room unlocks when GLOBAL.iStar reaches
 * ROOM_UNLOCK_LEVEL[iHousingLevel]. A pet or furniture slot unlocks when iHousingLevel is above
 * its own level, and it then shows a price and enables the buy button only if lCoin covers it.
 * SLOT_NORMAL keeps the type it is given.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Common.Popup
{
    public class PopupHousingSlot : MonoBehaviour
    {
        /// <summary>
        /// Holds the type from the last SetSlot call.
        /// </summary>
        public global::ELNOVO.Global.DEFINE.HOUSING_TYPE housingType;
        /// <summary>
        /// After SetSlot this is the computed state, not necessarily the value passed in.
        /// </summary>
        public global::ELNOVO.Global.DEFINE.SLOT_TYPE slotType;
        /// <summary>
        /// Indexed by SLOT_TYPE values, so it needs at least three panels.
        /// </summary>
        public GameObject[] slots;

        // 잠김
        public Text tUnlockLv;

        // 해금가능
        public GameObject gLvBtn;
        // 재화
        public Text[] tCoin;

        // 일반
        public GameObject gLvupBtn;
        // 재화
        public Text[] tLvupCoin;
        
        public PopupHousingSlot()
        {

        }

        /// <summary>
        /// The result depends only on the globals at the moment of the call, so callers rerun it
        /// whenever stars, coins or levels may have changed.
        /// </summary>
        public void SetSlot(global::ELNOVO.Global.DEFINE.HOUSING_TYPE _housingType, global::ELNOVO.Global.DEFINE.SLOT_TYPE _slotType)
        {
            housingType = _housingType;
            slotType = _slotType;

            // Every panel is turned on first so the final loop can hide all but one, whatever was
            // shown before.
            for (int i = 0; i < 3; i++)
            {
                slots[i].SetActive(true);
            }

            switch(_slotType)
            {
                // 잠김
                case global::ELNOVO.Global.DEFINE.SLOT_TYPE.SLOT_LOCK:
                    {
                        switch (_housingType)
                        {
                            case global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_ROOM:
                                {
                                    // 별 레벨 도달했다면
                                    if (global::ELNOVO.Global.GLOBAL.iStar >= global::ELNOVO.Global.DEFINE.ROOM_UNLOCK_LEVEL[global::ELNOVO.Global.GLOBAL.iHousingLevel])
                                    {
                                        // For example, with ROOM_UNLOCK_LEVEL[iHousingLevel] at
                                        // 10, an iStar of 12 gives SLOT_UNLOCK; an iStar of 8
                                        // stays SLOT_LOCK and tUnlockLv shows "10".
                                        slotType = global::ELNOVO.Global.DEFINE.SLOT_TYPE.SLOT_UNLOCK;
                                    }
                                    else
                                    {
                                        // The star requirement is written only on the locked path;
                                        // the unlocked path leaves tUnlockLv as it was.
                                        tUnlockLv.text = global::ELNOVO.Global.DEFINE.ROOM_UNLOCK_LEVEL[global::ELNOVO.Global.GLOBAL.iHousingLevel].ToString();
                                    }
                                    break;
                                }
                            // 펫
                            case global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_PET:
                                {
                                    // 펫 레벨이 집 레벨보다 작다면
                                    if (global::ELNOVO.Global.GLOBAL.iHousingLevel > global::ELNOVO.Global.GLOBAL.iPetLevel)
                                    {
                                        // For example, iHousingLevel 3 and iPetLevel 2 unlock the
                                        // slot at price PET_PRICE[2]; equal levels keep it locked.
                                        slotType = global::ELNOVO.Global.DEFINE.SLOT_TYPE.SLOT_UNLOCK;
                                        
                                        // Both coin texts show the same price.
                                        tCoin[0].text = global::ELNOVO.Global.DEFINE.PET_PRICE[global::ELNOVO.Global.GLOBAL.iPetLevel].ToString();
                                        tCoin[1].text = global::ELNOVO.Global.DEFINE.PET_PRICE[global::ELNOVO.Global.GLOBAL.iPetLevel].ToString();
                                        
                                        // 코인 있다면 버튼 온 
                                        if (global::ELNOVO.Global.GLOBAL.lCoin >= global::ELNOVO.Global.DEFINE.PET_PRICE[global::ELNOVO.Global.GLOBAL.iPetLevel])
                                        {
                                            // The button appears only when lCoin covers the price.
                                            // Otherwise the price is only displayed.
                                            gLvBtn.SetActive(true);
                                        }
                                        // 코인 없다면 그냥 보기만
                                        else
                                        {
                                            gLvBtn.SetActive(false);
                                        }
                                    }
                                    // 안된다면
                                    else
                                    {
                                        // SLOT_LOCK is written again, so the final loop keeps the
                                        // locked panel visible.
                                        slotType = global::ELNOVO.Global.DEFINE.SLOT_TYPE.SLOT_LOCK;
                                    }
                                }
                                break;
                            case global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_FURNITURE:
                                {
                                    // 가구 레벨이 집 레벨보다 작다면
                                    if (global::ELNOVO.Global.GLOBAL.iHousingLevel > global::ELNOVO.Global.GLOBAL.iFurnutureLevel)
                                    {
                                        slotType = global::ELNOVO.Global.DEFINE.SLOT_TYPE.SLOT_UNLOCK;

                                        tCoin[0].text = global::ELNOVO.Global.DEFINE.FURNITURE_PRICE[global::ELNOVO.Global.GLOBAL.iFurnutureLevel].ToString();
                                        tCoin[1].text = global::ELNOVO.Global.DEFINE.FURNITURE_PRICE[global::ELNOVO.Global.GLOBAL.iFurnutureLevel].ToString();

                                        // 코인 있다면 버튼 온 
                                        if (global::ELNOVO.Global.GLOBAL.lCoin >= global::ELNOVO.Global.DEFINE.FURNITURE_PRICE[global::ELNOVO.Global.GLOBAL.iFurnutureLevel])
                                        {
                                            gLvBtn.SetActive(true);
                                        }
                                        // 코인 없다면 그냥 보기만
                                        else
                                        {
                                            gLvBtn.SetActive(false);
                                        }
                                    }
                                    // 안된다면
                                    else
                                    {
                                        slotType = global::ELNOVO.Global.DEFINE.SLOT_TYPE.SLOT_LOCK;
                                    }
                                }
                                break;
                        }
                    }
                    break;
                // 일반
                case global::ELNOVO.Global.DEFINE.SLOT_TYPE.SLOT_NORMAL:
                    {
                        // Each housing type here leaves slotType as passed, so only the normal
                        // panel stays visible.
                        switch(_housingType)
                        {
                            case global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_ROOM:
                                {
                                    
                                }
                                break;
                            case global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_PET:
                                {

                                }
                                break;
                            case global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_FURNITURE:
                                {

                                }
                                break;
                        }
                    }
                    break;
            }

            // Only the panel at index (int)slotType stays active.
            for (int i = 0; i < 3; i++)
            {
                if (i != (int)slotType)
                {
                    slots[i].SetActive(false);
                }
            }

        }

        /// <summary>
        /// Plays the click and clears GLOBAL.bTouch, which blocks later gated taps until the gate
        /// is set true again.
        /// </summary>
        public void TouchActive()
        {
            Debug.Log("TouchActive");

            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            global::ELNOVO.Global.GLOBAL.bTouch = false;

            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);
        }

        /// <summary>
        /// Checks the gate and plays the click, but leaves bTouch unchanged.
        /// </summary>
        public void TouchLevelup()
        {
            Debug.Log("TouchLevelup");

            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);
        }
    }
}
