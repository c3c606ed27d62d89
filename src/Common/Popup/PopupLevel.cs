/*
 * Level-select grid for the current GLOBAL.gameType, with 25 buttons per page. On show it sets a
 * fixed title for each game type and opens the page holding the stored level, iGameLevel / 25.
 * SetBtns gives each button its absolute level number, 25 * iPage + i + 1, and tells it whether
 * that level exists (not above MAX_LEVEL) and whether it is open (not above iGameLevel + 1). It
 * then hides the left arrow on page 0 and the right arrow on page MAX_LEVEL_PAGE. TouchLeft and
 * TouchRight move the page within those bounds and redraw.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Common.Popup
{
    public class PopupLevel : BasePopup
    {
        [SerializeField]
        private Text tTile;

        [SerializeField]
        private GameObject[] gBottomBtns;
        /// <summary>
        /// SetBtns addresses entries 0 to 24, so the array needs at least 25 buttons.
        /// </summary>
        [SerializeField]
        private PopupLevelBtn[] Btns;

        /// <summary>
        /// Zero-based page, shared by the show handler, the arrow handlers and SetBtns.
        /// </summary>
        private int iPage;

        public PopupLevel()
        {

        }

        // Customize
        // Show Popup
        public override void OnShowPopup(bool callback)
        {
            // 부모 Show
            base.OnShowPopup(callback);

            // 구현
            switch(global::ELNOVO.Global.GLOBAL.gameType)
            {
                case global::ELNOVO.Global.DEFINE.GAMETYPE.RTM:
                    tTile.text = "Save Rubber Duck";
                    break;
                case global::ELNOVO.Global.DEFINE.GAMETYPE.KGO:
                    tTile.text = "Knight Go";
                    break;
                case global::ELNOVO.Global.DEFINE.GAMETYPE.TA:
                    tTile.text = "Triangles";
                    break;
            }

            Debug.Log("GLOBAL.iGameLevel[" + global::ELNOVO.Global.GLOBAL.gameType + "] : " + global::ELNOVO.Global.GLOBAL.iGameLevel[(int)global::ELNOVO.Global.GLOBAL.gameType]);

            // For example, an iGameLevel of 30 opens page 1, which shows levels 26 to 50.
            iPage = global::ELNOVO.Global.GLOBAL.iGameLevel[(int)global::ELNOVO.Global.GLOBAL.gameType] / 25;

            SetBtns();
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

        private void SetBtns()
        {
            Debug.Log("SetBtns : " + iPage);
            Debug.Log("GLOBAL.iGameLevel[" + global::ELNOVO.Global.GLOBAL.gameType + "] : " + global::ELNOVO.Global.GLOBAL.iGameLevel[(int)global::ELNOVO.Global.GLOBAL.gameType]);

            // Every button is reactivated and then set, so a page change fully replaces the
            // previous page's state.
            for (int i = 0; i < 25; i++)
            {
                Btns[i].gameObject.SetActive(true);
                // 벗어나는거면
                if ((25 * iPage + (i + 1)) > global::ELNOVO.Global.DEFINE.MAX_LEVEL[(int)global::ELNOVO.Global.GLOBAL.gameType])
                {
                    // For example, on page 1 with a MAX_LEVEL of 40, buttons for levels 41 to 50
                    // get false as their first argument.
                    Btns[i].SetBtn(false, 25 * iPage + (i + 1), false);
                }
                // 개방안됬으면
                else if ((25 * iPage + (i + 1)) > global::ELNOVO.Global.GLOBAL.iGameLevel[(int)global::ELNOVO.Global.GLOBAL.gameType] + 1)
                {
                    // With an iGameLevel of 30, levels 1 to 31 take the open branch below, and
                    // levels from 32 up to MAX_LEVEL land here with false as the third argument.
                    Btns[i].SetBtn(true, 25 * iPage + (i + 1), false);
                }
                // 개방됬으면
                else
                {
                    Btns[i].SetBtn(true, 25 * iPage + (i + 1), true);
                }
            }

            // 페이지 넘기기 버튼 
            // 0페이지일 때
            if (iPage == 0)
            {
                // No earlier page exists on page 0, so the left arrow is hidden.
                gBottomBtns[0].SetActive(false);
            }
            else
            {
                gBottomBtns[0].SetActive(true);
            }
            // 마지막 페이지일 때
            if (iPage == global::ELNOVO.Global.DEFINE.MAX_LEVEL_PAGE[(int)global::ELNOVO.Global.GLOBAL.gameType])
            {
                // MAX_LEVEL_PAGE is treated as the last valid page index, so the right arrow is
                // hidden there.
                gBottomBtns[1].SetActive(false);
            }
            else
            {
                gBottomBtns[1].SetActive(true);
            }
        }

        public void TouchClose()
        {
            Debug.Log("TouchClose");

            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            // Clearing the shared gate before closing blocks repeated taps until bTouch is set
            // true again.
            global::ELNOVO.Global.GLOBAL.bTouch = false;

            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);

            PopupMgr.Inst.HidePopup(false);            
        }

        /// <summary>
        /// Behaves the same as TouchClose: it checks and clears the gate, plays the click and hides
        /// the popup.
        /// </summary>
        public void TouchBack()
        {
            Debug.Log("TouchBack");

            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            global::ELNOVO.Global.GLOBAL.bTouch = false;

            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);
            
            PopupMgr.Inst.HidePopup(false);
        }

        public void TouchLeft()
        {
            Debug.Log("TouchLeft");

            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            // The page never goes below 0; the grid is redrawn even when it does not move.
            if (iPage > 0)
                iPage--;

            SetBtns();
        }

        public void TouchRight()
        {
            Debug.Log("TouchRight");

            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            // The page stops at MAX_LEVEL_PAGE, matching the check that hides the right arrow.
            if (iPage < global::ELNOVO.Global.DEFINE.MAX_LEVEL_PAGE[(int)global::ELNOVO.Global.GLOBAL.gameType])
                iPage++;

            SetBtns();
        }

    }
}
