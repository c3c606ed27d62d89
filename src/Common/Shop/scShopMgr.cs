/*
 * Drives the shop screen: it shows the star, coin and cash totals, the achievement badge, a
 * slide-out side menu, and the credit and costume tabs. Its public Touch methods are button
 * handlers. Most of them return at once while GLOBAL.bPopupShow is set, then open a popup, change
 * scene, open a URL or start a purchase. The side menu uses two flags: bViewSideBtns holds the
 * state being moved to, and bSideBtnsAni blocks taps from the tap until the last button's tween
 * completes. SetInfo pulls its values from GLOBAL and AchievementMgr each time the object is
 * enabled.
 */
using UnityEngine;

namespace Common.Shop
{
    using UnityEngine.UI;
    using DG.Tweening;
    using ELNOVO.Global;
    using ELNOVO.Manager;
    using ELNOVO.util;
    using ELNOVO.Platform;
    using Common.Popup;

    public class scShopMgr : MonoBehaviour
    {
        /// <summary>
        /// Set in Start, so it stays unset until the first Start has run.
        /// </summary>
        public static scShopMgr Inst;

        /// <summary>
        /// Flipped in TouchSideBtn as soon as an animation starts, so it already holds the state
        /// the menu is moving to.
        /// </summary>
        private bool bViewSideBtns;
        private bool bSideBtnsAni;

        [SerializeField]
        protected GameObject gSideBg;

        [SerializeField]
        protected GameObject gSideBtn;

        [SerializeField]
        protected GameObject[] gSideBtns;

        [SerializeField]
        protected GameObject gCloseBtn;

        [SerializeField]
        protected GameObject gAdFree;

        [SerializeField]
        protected GameObject[] gCredit;

        [SerializeField]
        protected GameObject[] gCostume;

        [SerializeField]
        protected Text[] tInfo;

        [SerializeField]
        protected GameObject gNoti;

        [SerializeField]
        protected GameObject gAchievementNoti;

        /// <summary>
        /// Open-state local Y for each side button by index, 100 units apart; gSideBtns may hold at
        /// most five entries or ShowSideBtnsAni indexes past this array.
        /// </summary>
        private float[] fBtnPositionY = { -52f, -152f, -252f, -352f, -452f };
        /// <summary>
        /// Collapsed local Y shared by every side button, so closed buttons sit stacked on one
        /// spot.
        /// </summary>
        private float fBtnPositionOriginY = 42f;

        // Use this for initialization
        private void Start()
        {
            Inst = this;
            SetInfo();

        }

        /// <summary>
        /// On first activation OnEnable runs before Start, so SetInfo runs twice then; later
        /// re-activations refresh the totals only through this call.
        /// </summary>
        private void OnEnable()
        {
            SetInfo();
        }


        /// <summary>
        /// Shows the background and close button at once, then stretches the background to 1.2 in Y
        /// over 0.29 s while each button slides to its slot over 0.3 s.
        /// </summary>
        private void ShowSideBtnsAni()
        {
            gSideBtn.SetActive(false);
            gSideBg.SetActive(true);
            gCloseBtn.SetActive(true);
            gSideBg.transform.DOScaleY(1.2f, 0.29f);
            for (int i = 0; i < gSideBtns.Length; i++)
            {
                gSideBtns[i].SetActive(true);

                // All button tweens share one duration, so only the last one carries the
                // completion callback that clears bSideBtnsAni.
                if (i == gSideBtns.Length - 1)
                {
                    gSideBtns[i].transform.DOLocalMoveY(fBtnPositionY[i], 0.3f).OnComplete(ShowSideBtnsAniCompleted);
                }
                else
                {

                    gSideBtns[i].transform.DOLocalMoveY(fBtnPositionY[i], 0.3f);
                }
            }
            // The achievement badge is re-read on every open, so it matches AchievementMgr at that
            // moment.
            if (AchievementMgr.Inst.bNoti == true)
            {
                gAchievementNoti.SetActive(true);
            }
            else if (gAchievementNoti.active == true)
            {
                gAchievementNoti.SetActive(false);
            }
        }

        private void ShowSideBtnsAniCompleted()
        {
            bSideBtnsAni = false;
        }

        /// <summary>
        /// Shrinks the background and slides every button back to the collapsed Y over 0.2 s; the
        /// objects stay active so they are visible while they move.
        /// </summary>
        private void HideSideBtnsAni()
        {
            gSideBg.transform.DOScaleY(0.2f, 0.19f);
            for (int i = 0; i < gSideBtns.Length; i++)
            {
                if (i == gSideBtns.Length - 1)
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
        /// Runs when the last button's return tween completes, so objects are hidden only after the
        /// slide has finished.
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

        public void SetInfo()
        {
            if (AchievementMgr.Inst.bNoti == true)
            {

                gNoti.SetActive(true);
            }
            else if (gNoti.active == true)
            {
                gNoti.SetActive(false);
            }

            // tInfo entries by index: 0 is the star count as a plain integer, 1 and 2 are coin and
            // cash passed through Utils.formatNumber2.
            tInfo[0].text = GLOBAL.iNewStar.ToString();
            tInfo[1].text = Utils.formatNumber2(GLOBAL.lCoin);
            tInfo[2].text = Utils.formatNumber2(GLOBAL.lCash);

            // SetAdFree is only called when the flag is true; nothing here shows gAdFree again if
            // the flag turns off.
            if (GLOBAL.bAdFree)
            {
                SetAdFree();
            }
        }

        public void SetAdFree()
        {
            gAdFree.SetActive(false);
        }

        public void TouchSideBtn()
        {
            Debug.Log("TouchSideBtn");
            if (GLOBAL.bPopupShow)
                return;
            // A tap during the slide is ignored until the running tween completes.
            if (bSideBtnsAni)
                return;

            // Both branches take the lock before starting the tween; the completion callbacks
            // release it.
            if (bViewSideBtns)
            {
                bSideBtnsAni = true;
                HideSideBtnsAni();
            }
            else
            {
                bSideBtnsAni = true;
                ShowSideBtnsAni();
            }

            bViewSideBtns = !bViewSideBtns;
        }

        public void TouchConfig()
        {
            Debug.Log("TouchConfig");
            if (GLOBAL.bPopupShow)
                return;
            // The popup is requested before InterstitialMgr.SceneChange is called.
            PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_CONFIG);
            InterstitialMgr.Inst.SceneChange();
        }

        public void TouchAchive()
        {
            Debug.Log("TouchAchive");
            if (GLOBAL.bPopupShow)
                return;
            SceneHandler.SetScene(DEFINE.SCENE.ACHIEVEMENT);
            InterstitialMgr.Inst.SceneChange();
        }

        public void TouchRanking()
        {
            Debug.Log("TouchRanking");
            if (GLOBAL.bPopupShow)
                return;

            PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_NOTIFICATION);
        }

        public void TouchCollection()
        {
            Debug.Log("TouchCollection");
            if (GLOBAL.bPopupShow)
                return;
            SceneHandler.SetScene(DEFINE.SCENE.COLLECTION);
            InterstitialMgr.Inst.SceneChange();
        }

        public void TouchLike()
        {
            Debug.Log("TouchLike");
            if (GLOBAL.bPopupShow)
                return;
            Application.OpenURL(URLs.FACEBOOK);
        }

        public void TouchStar()
        {
            if (GLOBAL.bPopupShow)
                return;
            PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUPSTAR);
        }

        /// <summary>
        /// Loops over three entries, so gCredit and gCostume need at least three each. Net effect:
        /// credit objects 0 and 2 on, credit 1 off; costume 1 on, costumes 0 and 2 off. Unlike most
        /// handlers, it does not check GLOBAL.bPopupShow.
        /// </summary>
        public void TouchCredit()
        {
            for (int i = 0; i < 3; i++)
            {
                gCredit[i].SetActive(true);
                gCostume[i].SetActive(false);
            }

            gCredit[1].SetActive(false);
            gCostume[1].SetActive(true);

        }

        /// <summary>
        /// Mirror of TouchCredit: costume objects 0 and 2 on, costume 1 off; credit 1 on, credits 0
        /// and 2 off.
        /// </summary>
        public void TouchCostume()
        {
            for (int i = 0; i < 3; i++)
            {
                gCredit[i].SetActive(false);
                gCostume[i].SetActive(true);
            }

            gCredit[1].SetActive(true);
            gCostume[1].SetActive(false);
        }

        public void TouchBuyCredit(int _iIdx)
        {
            Debug.Log("TouchBuyCredit : " + (_iIdx));
            if (GLOBAL.bPopupShow)
                return;
            
            // The button's index goes to IapManager.BuyConsumable as it stands.
            IapManager.Inst.BuyConsumable(_iIdx);
        }
        public void TouchBuyCostume(int _iIdx)
        {
            Debug.Log("TouchBuyCostume : " + (_iIdx));
            if (GLOBAL.bPopupShow)
                return;
        }

        public void TouchGotoLobby()
        {
            Debug.Log("TouchGotoLobby");
            if (GLOBAL.bPopupShow)
                return;
            SceneHandler.SetScene(DEFINE.SCENE.NEW_LOBBY);
            InterstitialMgr.Inst.SceneChange();
        }

    }
}
