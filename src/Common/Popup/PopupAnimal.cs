/*
 * Runs the accessory shop for one animal. OnShowPopup takes the animal index iIdx from the room
 * selection in the new lobby, or from the selected theme elsewhere, then loads that animal's
 * prefab and marks each accessory as owned or priced, and which one is equipped. TouchPreView
 * tries an accessory on without saving it, TouchSelect equips an owned one and saves, TouchBuyBtn
 * spends cash, equips and saves, and TouchCancle restores the restore point. Each of them writes
 * GLOBAL.iSelectAnimalAcc[iIdx] and then calls scPet.SetPet.
 */
using ELNOVO.Global;
using ELNOVO.Manager;
using ELNOVO.util;
using Common.NewLobby;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Platform;

namespace Common.Popup
{
    public class PopupAnimal : BasePopup
    {
        [SerializeField]
        protected Text tName;
        [SerializeField]
        protected GameObject gPetParent;
        [SerializeField]
        protected GameObject gBtns;

        private GameObject gPet;
        [SerializeField]
        protected Image[] img;
        [SerializeField]
        protected Text[] tPrice;
        [SerializeField]
        protected GameObject[] gSelected;
        [SerializeField]
        protected GameObject[] gBuyBtns;
        [SerializeField]
        protected GameObject[] gAvailableBtns;
        [SerializeField]
        protected GameObject[] gBottomBtns;
        [SerializeField]
        protected Text tBtnPrice;

        /// <summary>
        /// iSelectIdx is the accessory being previewed or just acted on. iPreIdx is the one
        /// TouchCancle restores. Both use -1 for none.
        /// </summary>
        int iSelectIdx = -1;
        int iPreIdx = -1;
        /// <summary>
        /// The animal index used for the DEFINE tables, GLOBAL.bBuyAcc, GLOBAL.iSelectAnimalAcc and
        /// the two arrays below.
        /// </summary>
        int iIdx = 0;
        /// <summary>
        /// Set once any purchase happens during this showing. Confirm and cancel use it to choose
        /// their report arguments.
        /// </summary>
        bool bBuy = false;

        /// <summary>
        /// Scale for gPetParent, indexed by iIdx. It has seven entries, the same count as
        /// fAnimalPosition.
        /// </summary>
        Vector3[] fParentScale = {new Vector3(1.5f, 1.5f, 1.5f), new Vector3(1.8f, 1.8f, 1.8f), new Vector3(1.4f, 1.4f, 1.4f)
                                  ,new Vector3(1.2f, 1.2f, 1.2f), new Vector3(2.5f, 2.2f, 2.2f), new Vector3(2.2f, 2.2f, 2.2f) ,  new Vector3(1f, 1f, 1f)
        };

        /// <summary>
        /// Local position for the prefab, indexed by iIdx and used only in the new lobby branch.
        /// Elsewhere the pet loads at the origin.
        /// </summary>
        Vector3[] fAnimalPosition = { new Vector3(0, 260, 0), new Vector3(0, 196, 0), new Vector3(0, 271, 0),
                                      new Vector3(0, 320 , 0), new Vector3( 0, 142.5f , 0) , new Vector3( 0, 160f , 0) , new Vector3(0,403,0) };



        public override void OnShowPopup(bool callback)
        {
            base.OnShowPopup(callback);
            // Reset at each showing, so a selection or purchase from an earlier showing does not
            // carry over.
            iPreIdx = iSelectIdx = -1;
            bBuy = false;
            if (SceneHandler.Inst.CurrentScene == DEFINE.SCENE.NEW_LOBBY)
            {
                iIdx = GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum];
                gPet = Utils.LoadPrefab(gPetParent, DEFINE.ANIMAL_PATH[iIdx], fAnimalPosition[iIdx]);
                gPetParent.transform.localScale = fParentScale[iIdx];
                // The prefab is scaled up by 1000 on top of the parent scale, with a fixed
                // rotation that differs between the two scenes.
                gPet.transform.localScale = new Vector3(1000.0f, 1000.0f, 1000.0f);
                gPet.transform.localRotation = Quaternion.Euler(new Vector3(-3.19f, 122.89f, -1.6f));
            }
            else
            {
                iIdx = GLOBAL.iSelectedTheme;
                gPet = Utils.LoadPrefab(gPetParent, DEFINE.ANIMAL_PATH[iIdx], new Vector3(0, 0, 0));
                gPetParent.transform.localScale = fParentScale[iIdx];
                gPet.transform.localScale = new Vector3(1000.0f, 1000.0f, 1000.0f);
                gPet.transform.localRotation = Quaternion.Euler(new Vector3(12f, 125.0f, -20.0f));

            }

            tName.text = DEFINE.ANIMAL_NAME[iIdx];
            string tempStr = DEFINE.ANIMAL_PATH[iIdx];
            Debug.Log("tempStr : " + tempStr);
            // The loop runs over img.Length, so tPrice, gSelected, gBuyBtns, gAvailableBtns and
            // the GLOBAL.bBuyAcc[iIdx] row all need at least that many entries. An owned item
            // swaps its buy button for the available one. An unowned item only gets its price
            // text.
            for (int i = 0; i < img.Length; i++)
            {

                if (GLOBAL.bBuyAcc[iIdx][i])
                {
                    gBuyBtns[i].SetActive(false);
                    gAvailableBtns[i].SetActive(true);
                }
                else
                {
                    tPrice[i].text = DEFINE.ACC_PRICE[iIdx, i].ToString();
                }

                // The equipped accessory becomes both the selection and the restore point. If no
                // index matches, for example when the entry is -1, both stay -1.
                if (GLOBAL.iSelectAnimalAcc[iIdx] == i)
                {
                    gSelected[i].SetActive(true);
                    iPreIdx = iSelectIdx = i;
                }

            }
            gPet.GetComponent<scPet>().SetPet();

            for (int i = 0; i < img.Length; i++)
            {
                tempStr = DEFINE.ACC_THUMBNAIL_PATH[i];
                img[i].sprite = Resources.Load<Sprite>(tempStr);
            }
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
            m_Trans.localPosition = DEFINE.STARTPOS;
            gameObject.SetActive(false);
        }
        public override void OnSetPopupButton()
        {
            base.OnSetPopupButton();

        }

        private void OnShowCallBack()
        {

        }
        private void OnHideCallBack()
        {
            m_Trans.localPosition = DEFINE.STARTPOS;
            gameObject.SetActive(false);
        }
        

        /// <summary>
        /// The preview writes GLOBAL.iSelectAnimalAcc but does not save it through DataMgr, so
        /// TouchCancle can roll it back to iPreIdx. It shows bottom button 1 and hides button 0,
        /// the reverse of TouchSelect and TouchBuyBtn.
        /// </summary>
        public void TouchPreView(int _iIdx)
        {
            iSelectIdx = _iIdx;
            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);

            if (gBottomBtns[0].active)
            {
                gBottomBtns[0].SetActive(false);
            }
            gBottomBtns[1].SetActive(true);

            // Unmarks the item marked before. -1 means no item was marked.
            if (GLOBAL.iSelectAnimalAcc[iIdx] != -1)
            {
                gSelected[GLOBAL.iSelectAnimalAcc[iIdx]].SetActive(false);
            }

            gSelected[iSelectIdx].SetActive(true);
            GLOBAL.iSelectAnimalAcc[iIdx] = iSelectIdx;
            gPet.GetComponent<scPet>().SetPet();
            // Shows the previewed item's price on the bottom button, for TouchBuyBtn, which buys
            // iSelectIdx.
            tBtnPrice.text = DEFINE.ACC_PRICE[iIdx, iSelectIdx].ToString();
        }
        /// <summary>
        /// Confirm leaves GLOBAL.iSelectAnimalAcc as it is, so a preview stays in memory, and this
        /// method does not save it.
        /// </summary>
        public void TouchConfirm()
        {
            Debug.Log("TouchConfirm");
            if (!GLOBAL.bTouch)
            {
                return;
            }

            // bBuy chooses which set of report arguments is sent with iIdx.
            if (bBuy)
            {
                FirebaseMgr.Inst.SendRoomDataReport(iIdx, 2, 2, 60 );
            }
            else
            {
                FirebaseMgr.Inst.SendRoomDataReport(iIdx, 2, 4, 0);
            }

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            PopupMgr.Inst.HidePopup();
        }
        
        public void TouchCancle()
        {
            Debug.Log("TouchCancle");
            if (!GLOBAL.bTouch)
            {
                return;
            }

            // Rolls the preview back to the accessory equipped at open or last equipped or bought.
            // iPreIdx may be -1, meaning none.
            if (iSelectIdx != iPreIdx)
            {
                GLOBAL.iSelectAnimalAcc[iIdx] = iPreIdx;
                gPet.GetComponent<scPet>().SetPet();
                // In the new lobby the housing manager's pet skin is refreshed too, so the room
                // shows the restored accessory.
                if (SceneHandler.Inst.CurrentScene == DEFINE.SCENE.NEW_LOBBY)
                {
                    scHousingMgr.Inst.SetPetSkin();
                }
            }

            if (bBuy)
            {
                FirebaseMgr.Inst.SendRoomDataReport(iIdx, 2, 2, 60);
            }
            else
            {
                FirebaseMgr.Inst.SendRoomDataReport(iIdx, 2, 4, 0);
            }

            SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
            PopupMgr.Inst.HidePopup();
        }

        public void TouchSelect(int _iIdx)
        {
            Debug.Log("TouchSelect : " + _iIdx);
            if (!GLOBAL.bTouch)
            {
                return;
            }

            // Only owned accessories can be equipped. A tap on an unowned one does nothing, not
            // even a sound.
            if (GLOBAL.bBuyAcc[iIdx][_iIdx])
            {
                SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);

                if (GLOBAL.iSelectAnimalAcc[iIdx] != -1)
                {
                    gSelected[GLOBAL.iSelectAnimalAcc[iIdx]].SetActive(false);
                }

                if (gBottomBtns[1].active)
                {
                    gBottomBtns[1].SetActive(false);
                }
                gBottomBtns[0].SetActive(true);

                iSelectIdx = _iIdx;
                // Equipping saves the choice, so it is also what a later Cancel restores.
                iPreIdx = _iIdx;
                gSelected[_iIdx].SetActive(true);
                GLOBAL.iSelectAnimalAcc[iIdx] = _iIdx;
                gPet.GetComponent<scPet>().SetPet();
                // Saves this animal's equipped choice. Ownership is not changed here.
                DataMgr.Inst.SaveAnimalData(iIdx);
                if (SceneHandler.Inst.CurrentScene == DEFINE.SCENE.NEW_LOBBY)
                {
                    scHousingMgr.Inst.SetPetSkin();
                }
            }
        }

        public void TouchBuyBtn()
        {
            Debug.Log("TouchBuyBtn : " + iSelectIdx);
            if (!GLOBAL.bTouch)
            {
                return;
            }

            // iSelectIdx must be a valid accessory index, set by TouchPreView or the show loop.
            // For example, with 150 cash and a price of 100 the purchase goes through and leaves
            // 50. With 90 cash, this popup closes and the need-credit popup opens instead.
            if (GLOBAL.lCash >= DEFINE.ACC_PRICE[iIdx, iSelectIdx])
            {
                bBuy = true;
                gBuyBtns[iSelectIdx].SetActive(false);
                gAvailableBtns[iSelectIdx].SetActive(true);
                GLOBAL.lCash -= DEFINE.ACC_PRICE[iIdx, iSelectIdx];


                if (GLOBAL.iSelectAnimalAcc[iIdx] != -1)
                {
                    gSelected[GLOBAL.iSelectAnimalAcc[iIdx]].SetActive(false);
                }

                if (gBottomBtns[1].active)
                {
                    gBottomBtns[1].SetActive(false);
                }
                gBottomBtns[0].SetActive(true);

                gSelected[iSelectIdx].SetActive(true);
                GLOBAL.iSelectAnimalAcc[iIdx] = iSelectIdx;
                // Ownership is recorded in memory and then on save. SaveAnimalData stores the
                // equipped choice and SaveBoolBuyAcc stores the owned flag.
                GLOBAL.bBuyAcc[iIdx][iSelectIdx] = true;

                DataMgr.Inst.SaveAnimalData(iIdx);
                DataMgr.Inst.SaveBoolBuyAcc(iIdx, iSelectIdx);
                // The bought item becomes the restore point, so a cancel after a purchase keeps it
                // equipped.
                iPreIdx = iSelectIdx;
                gPet.GetComponent<scPet>().SetPet();
                if (SceneHandler.Inst.CurrentScene == DEFINE.SCENE.NEW_LOBBY)
                {
                    // Only in the new lobby is the cash display refreshed. Elsewhere only
                    // GLOBAL.lCash changes here.
                    scLobby.Inst.SetCash();
                    scHousingMgr.Inst.SetPetSkin();
                }

                SoundMgr.Inst.PlaySFX(SOUND.Popup_GetAnimal);
            }
            else
            {
                // This popup is hidden before PopupMgr is asked to show the credit popup.
                PopupMgr.Inst.HidePopup();
                SoundMgr.Inst.PlaySFX(SOUND.SFX_BTN0);
                PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_NEEDCREDIT);
            }
        }

    }
}
