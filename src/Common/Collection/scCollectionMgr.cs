/*
 * Drives the collection screen: each time it is enabled it recomputes the overall completion
 * figures, resets to the furniture tab, fills the furniture slots and shows the star, coin and
 * cash totals. Slot contents come from per-theme counts in GLOBAL, handed to each scCollectionSlot
 * by array index, and the animal slots are filled lazily the first time that tab is opened. A side
 * menu of buttons slides in and out with DOTween tweens, and two flags hold its open state and
 * block taps while a slide runs. Touch handlers open popups or switch faux scenes through
 * SceneHandler, and most of them return at once while GLOBAL.bPopupShow is set.
 */
using ELNOVO.Global;
using ELNOVO.Manager;
using ELNOVO.util;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Common.Popup;
using Common.Ahievement;

namespace Common.Collection
{
    public class scCollectionMgr : MonoBehaviour
    {
        /// <summary>
        /// Points at the instance whose Awake ran last.
        /// </summary>
        public static scCollectionMgr Inst;

        /// <summary>
        /// Index 0 is the furniture list and index 1 the animal list; Init and TouchTabBtn switch
        /// between them.
        /// </summary>
        [SerializeField] protected GameObject[] gList;
        /// <summary>
        /// Four tab button states: the furniture tab shows 1 and 2, the animal tab shows 0 and 3.
        /// </summary>
        [SerializeField] protected GameObject[] gBtns;

        [SerializeField] protected scCollectionSlot[] gFurnitureSlots;
        [SerializeField] protected scCollectionSlot[] gAnimalSlots;

        [SerializeField] protected Text tCount;
        [SerializeField] protected Text tPercent;
        [SerializeField] protected Image imgProgress;

        [SerializeField] protected Text tFurnitureCount;
        [SerializeField] protected Text tAnimalCount;

        [SerializeField] protected Text tStar;
        [SerializeField] protected Text tCoin;
        [SerializeField] protected Text tCash;

        [SerializeField] protected GameObject gSideBg;
        [SerializeField] protected GameObject gSideBtn;
        [SerializeField] protected GameObject[] gSideBtns;
        [SerializeField] protected GameObject gCloseBtn;

        [SerializeField] protected GameObject gNoti;
        [SerializeField] protected GameObject gAchievementNoti;

        /// <summary>
        /// Expanded local Y for each side button by index; gSideBtns must have no more than five
        /// entries or ShowSideBtnsAni reads past this array.
        /// </summary>
        private float[] fBtnPositionY = new float[] {-52f, -152f, -252f, -352f, -452f };
        /// <summary>
        /// Collapsed local Y that every side button slides back to.
        /// </summary>
        private float fBtnPositionOriginY = 42f;

        /// <summary>
        /// Held as floats so the ratios in CalculateCollection use float division; with ints,
        /// 155/310 would give 0.
        /// </summary>
        private float fTotalCnt = 0;
        private float fTotalHaveCnt = 0;

        /// <summary>
        /// True while the side menu is open or opening; flipped by TouchSideBtn.
        /// </summary>
        private bool bViewSideBtns = false;
        /// <summary>
        /// True from the start of a side slide until its last tween completes.
        /// </summary>
        private bool bSideBtnsAni = false;

        /// <summary>
        /// Build-once guards for each slot list; Init clears them so the lists are rebuilt with
        /// fresh counts every time the screen is enabled.
        /// </summary>
        private bool bInitFurniture = false;
        private bool bInitAnimal = false;

        /// <summary>
        /// 0 while the furniture tab is shown, otherwise the animal tab; decides which count array
        /// TouchSlot checks.
        /// </summary>
        private int iShowSlotType = 0;

        void Awake()
        {
            Inst = this;
        }

        /// <summary>
        /// Runs on every activation, not only the first, so returning to the screen refreshes all
        /// figures.
        /// </summary>
        void OnEnable()
        {
            Init();
        }

        void Init()
        {
            CalculateCollection();

            // Cleared before SetFurnitureSlots so the furniture slots rebuild now and the animal
            // slots on the next animal tab tap.
            bInitFurniture = false;
            bInitAnimal = false;

            iShowSlotType = 0;
            

            // Same tab state as TouchTabBtn(0), set directly.
            gList[0].SetActive(true);
            gBtns[1].SetActive(true);
            gBtns[2].SetActive(true);

            gList[1].SetActive(false);
            gBtns[0].SetActive(false);
            gBtns[3].SetActive(false);


            SetFurnitureSlots();

            SetStar();
            SetCoin();
            SetCash();
            SetCount();
            SetPercent();
            SetProgress();

            // The badge mirrors AchievementMgr.Inst.bNoti; SetActive(false) is only called when
            // the badge is on.
            if(AchievementMgr.Inst.bNoti)
            {
                gNoti.SetActive(true);
            }
            else if( gNoti.activeSelf )
            {
                gNoti.SetActive(false);
            }
        }

        void CalculateCollection()
        {
            // Each theme contributes 30 furniture and 1 animal, matching the denominators in
            // SetFurnitureSlots and SetAnimalSlots. With MAX_THEME at 10 and 155 items owned, this
            // shows "155/310", "50% COMPLETED" and a fill of 0.5.
            fTotalCnt = DEFINE.MAX_THEME * 31;
            fTotalHaveCnt = GLOBAL.iHaveFurnitureCnt + GLOBAL.iHaveAnimalCnt;

            tCount.text = fTotalHaveCnt + "/" + fTotalCnt;
            // The percentage is not rounded, so a count such as 1 of 310 prints with all its float
            // digits.
            tPercent.text = (fTotalHaveCnt/fTotalCnt*100f) + "% COMPLETED";
            imgProgress.fillAmount = fTotalHaveCnt/fTotalCnt;

        }

        void SetStar()
        {
            tStar.text = Utils.formatNumber2(GLOBAL.iNewStar);
        }

        void SetCoin()
        {
            tCoin.text = Utils.formatNumber2(GLOBAL.lCoin);
        }

        void SetCash()
        {
            tCash.text = Utils.formatNumber2(GLOBAL.lCash);
        }

        void SetCount()
        {

        }

        void SetPercent()
        {

        }

        void SetProgress()
        {

        }

        void SetFurnitureSlots()
        {
            // Slots are built once per enable; later tab switches reuse them.
            if(bInitFurniture)
                return;
            
            else
            {
                tFurnitureCount.text = GLOBAL.iHaveFurnitureCnt + "/" + (DEFINE.MAX_THEME*30);
                // Slot i is given theme number i, so the slot array order must match the theme
                // order in GLOBAL.iFurnitureCnt.
                for(int i = 0; i < gFurnitureSlots.Length; i++)
                {
                    gFurnitureSlots[i].SetSlot(i);
                }
            }
            bInitFurniture = true;
        }

        void SetAnimalSlots()
        {
            if(bInitAnimal)
                return;

            else
            {
                // One animal per theme, so the total is MAX_THEME.
                tAnimalCount.text = GLOBAL.iHaveAnimalCnt + "/" + DEFINE.MAX_THEME;
                for(int i = 0; i < gAnimalSlots.Length; i++)
                {
                    gAnimalSlots[i].SetSlot(i);
                }
            }
            bInitAnimal = true;
        }

        #region SideBtns's Animation
        /// <summary>
        /// Swaps the toggle for the close button, shows and grows the background, then starts the
        /// slides, making each button active before it moves.
        /// </summary>
        void ShowSideBtnsAni()
        {
            gSideBtn.SetActive(false);
            gSideBg.SetActive(true);
            gCloseBtn.SetActive(true);

            // The background grows to full height over 0.29 s while the buttons slide for 0.3 s.
            gSideBg.transform.DOScaleY(1f, 0.29f);
            
            for(int i = 0; i < gSideBtns.Length; i++)
            {
                gSideBtns[i].SetActive(true);
                // Only the last button's tween carries the callback; all slides share one
                // duration, so its end marks the end of the whole animation.
                if(i == gSideBtns.Length-1)
                {
                    gSideBtns[i].transform.DOLocalMoveY(fBtnPositionY[i], 0.3f).OnComplete(ShowSideBtnsAniCompleted);
                }
                else
                {
                    gSideBtns[i].transform.DOLocalMoveY(fBtnPositionY[i], 0.3f);
                }
            }

            // Refreshes the achievement badge on the menu each time it opens.
            if(AchievementMgr.Inst.bNoti)
            {
                gAchievementNoti.SetActive(true);
            }
            else if( gAchievementNoti.activeSelf )
            {
                gAchievementNoti.SetActive(false);
            }

        }

        void ShowSideBtnsAniCompleted()
        {
            bSideBtnsAni = false;
        }

        /// <summary>
        /// Objects stay active during the slide and are hidden in HideSideBtnsAniCompleted, so the
        /// collapse stays visible.
        /// </summary>
        void HideSideBtnsAni()
        {

            // The background shrinks to 0.2 of its height rather than zero, then is deactivated on
            // completion.
            gSideBg.transform.DOScaleY(0.2f, 0.19f);
            for(int i = 0; i < gSideBtns.Length; i++)
            {
                if(i == gSideBtns.Length-1)
                {
                    gSideBtns[i].transform.DOLocalMoveY(fBtnPositionOriginY, 0.2f).OnComplete(HideSideBtnsAniCompleted);
                }
                else
                {
                    gSideBtns[i].transform.DOLocalMoveY(fBtnPositionOriginY, 0.2f);
                }
            }


            
        }

        /// <summary>
        /// Restores the collapsed layout and releases the lock set by TouchSideBtn.
        /// </summary>
        void HideSideBtnsAniCompleted()
        {
            gSideBtn.SetActive(true);            
            gSideBg.SetActive(false);
            gCloseBtn.SetActive(false);
            for(int i = 0; i < gSideBtns.Length; i++)
            {
                gSideBtns[i].SetActive(false);
            }
            bSideBtnsAni = false;
        }
        #endregion

        #region Touch Events
        /// <summary>
        /// 0 selects the furniture tab; any other value selects the animal tab. A list already
        /// built since the last enable is not rebuilt.
        /// </summary>
        public void TouchTabBtn(int _iIdx)
        {
            if(_iIdx == 0)
            {
                gList[0].SetActive(true);
                gList[1].SetActive(false);

                gBtns[0].SetActive(false);
                gBtns[1].SetActive(true);
                gBtns[2].SetActive(true);
                gBtns[3].SetActive(false);
                SetFurnitureSlots();
            }
            else
            {
                gList[0].SetActive(false);
                gList[1].SetActive(true);

                gBtns[0].SetActive(true);
                gBtns[1].SetActive(false);
                gBtns[2].SetActive(false);
                gBtns[3].SetActive(true);
                
                SetAnimalSlots();
            }
            iShowSlotType = _iIdx;
        }

        /// <summary>
        /// _iIdx is the theme index into the current tab's count array; a theme with a count of
        /// zero opens nothing. Unlike most handlers here it does not check GLOBAL.bPopupShow.
        /// </summary>
        public void TouchSlot(int _iIdx)
        {
            if(iShowSlotType == 0)
            {
                if(GLOBAL.iFurnitureCnt[_iIdx] != 0 )
                {
                    // The chosen theme is stored globally before the popup is shown.
                    GLOBAL.iSelectedTheme = _iIdx;
                    PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_FURNITURE, false);
                }
            }
            else
            {
                if( GLOBAL.iAnimalCnt[_iIdx] != 0 )
                {
                    GLOBAL.iSelectedTheme = _iIdx;
                    PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_ANIMAL, false);
                }
            }
        }

        public void TouchCashShop()
        {
            Debug.Log("TouchCashShop");
            // Blocked while any popup is open; the handlers below share this guard.
            if(GLOBAL.bPopupShow) return;
            SceneHandler.SetScene(DEFINE.SCENE.SHOP);
        }

        public void TouchLobby()
        {
            Debug.Log("TouchLobby");
            if(GLOBAL.bPopupShow) return;
            SceneHandler.SetScene(DEFINE.SCENE.NEW_LOBBY);
            // Called after the switch, once setScene has reset GLOBAL.bTouch and
            // GLOBAL.bPopupShow.
            InterstitialMgr.Inst.SceneChange();
        }

        public void TouchStar()
        {
            if(GLOBAL.bPopupShow) return;
            PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUPSTAR, false);
        }

        public void TouchSideBtn()
        {
            Debug.Log("TouchSideBtn");
            if(GLOBAL.bPopupShow) return;
            // A tap during the slide is ignored until the running tween completes.
            if(bSideBtnsAni) return;
            if( bViewSideBtns )
            {
                bSideBtnsAni = true;
                HideSideBtnsAni();
            }
            else
            {
                bSideBtnsAni = true;
                ShowSideBtnsAni();
            }

            // Flipped after the animation starts, so it holds the state being moved to.
            bViewSideBtns = !bViewSideBtns;
            
        }

        public void TouchConfig()
        {
            Debug.Log("TouchConfig");
            if(GLOBAL.bPopupShow) return;
            PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_CONFIG, false);
            InterstitialMgr.Inst.SceneChange();
        }

        public void TouchAchive()
        {
            Debug.Log("TouchAchive");
            if(GLOBAL.bPopupShow) return;
            SceneHandler.SetScene(DEFINE.SCENE.ACHIEVEMENT);
            InterstitialMgr.Inst.SceneChange();
        }

        public void TouchRanking()
        {
            Debug.Log("TouchRanking");
            if(GLOBAL.bPopupShow) return;
            PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_NOTIFICATION, false);
        }

        /// <summary>
        /// Only logs once past the guard.
        /// </summary>
        public void TouchCollection()
        {
            Debug.Log("TouchCollection");
            if(GLOBAL.bPopupShow) return;
            
        }

        public void TouchLike()
        {
            Debug.Log("TouchLike");
            if(GLOBAL.bPopupShow) return;
            // Opens the address in URLs.FACEBOOK through the platform's URL handler.
            Application.OpenURL(URLs.FACEBOOK);
        }
        #endregion
    }
}
