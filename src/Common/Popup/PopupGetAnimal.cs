/*
 * Announces a newly gained animal and records it. On show it looks up the animal index through
 * GLOBAL.iRoomNums at the selected room, then shows that animal's name and thumbnail. It also
 * raises the owned count, marks the animal in iAnimalCnt, saves through DataMgr, reports two
 * achievements and plays the popup sound. TouchConfirm passes the same index to
 * scEffMgr.UnlockAnimal and then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

using ELNOVO.util;

namespace Common.Popup
{
    public class PopupGetAnimal : BasePopup
    {
        [SerializeField]
        protected Image img;

        [SerializeField]
        protected Text tName;

        /// <summary>
        /// Set on show and read by TouchConfirm, so it is valid only after OnShowPopup has run.
        /// </summary>
        private int iIdx;

        public PopupGetAnimal()
        {

        }

        // Customize
        // Show Popup
        public override void OnShowPopup(bool callback)
        {
            // 부모 Show
            base.OnShowPopup(callback);

            // 구현
            iIdx = global::ELNOVO.Global.GLOBAL.iRoomNums[global::ELNOVO.Global.GLOBAL.iSelectedRoomNum];
            // The same index selects both the name in ANIMAL_NAME and the path in
            // ANIMAL_THUMBNAIL_PATH.
            tName.text = global::ELNOVO.Global.DEFINE.ANIMAL_NAME[iIdx];

            img.sprite = (Sprite)Resources.Load(global::ELNOVO.Global.DEFINE.ANIMAL_THUMBNAIL_PATH[iIdx], typeof(Sprite));

            // The count goes up on every show, regardless of the current iAnimalCnt entry, while
            // that entry is set to 1 rather than incremented.
            global::ELNOVO.Global.GLOBAL.iHaveAnimalCnt++;
            global::ELNOVO.Global.GLOBAL.iAnimalCnt[iIdx] = 1;
            // The save runs right after the in-memory change, so the stored data matches what this
            // popup just recorded.
            global::ELNOVO.Manager.DataMgr.Inst.SaveAnimalData(iIdx);

            global::ELNOVO.Manager.AchievementMgr.Inst.ReportAchievement(global::ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.ANIMAL, 0, 1);
            global::ELNOVO.Manager.AchievementMgr.Inst.ReportAchievement(global::ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.HOUSE, 1, 1);

            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.Popup_GetAnimal);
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

        public void TouchConfirm()
        {
            Debug.Log("TouchConfirm");
            // Taps are ignored while GLOBAL.bTouch is false.
            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);
            
            // 애니메이션 나오도록 하기 (인자로 인덱스 전달)
            Common.Eff.scEffMgr.Inst.UnlockAnimal(iIdx);
            
            // UnlockAnimal is called before the popup hides and still receives the index captured
            // at show time.
            PopupMgr.Inst.HidePopup(false);
        }
    }
}
