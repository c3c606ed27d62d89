/*
 * Shows the housing item the player just obtained. On show it hides all three images in gObjImg
 * and enables the one indexed by GLOBAL.showHousingType. It then builds a Resources path from that
 * type's folder and letter prefix plus the formatted GLOBAL.iShowHousingIdx, and loads the sprite
 * into the enabled image. TouchClose closes the popup behind the bTouch gate. TouchRetry starts a
 * rewarded video and sends an ad report but leaves the popup open. RetryForReward plays the click
 * and closes.
 */
using UnityEngine;
using UnityEngine.UI;

using ELNOVO.Manager;
using ELNOVO.util;

using Platform;

namespace Common.Popup
{
    public class PopupGetItem : BasePopup
    {
        /// <summary>
        /// The order must follow the HOUSING_TYPE values, because the array is indexed by casting
        /// the enum; it needs at least three entries.
        /// </summary>
        public GameObject[] gObjImg;

        public PopupGetItem()
        {

        }

        // Customize
        // Show Popup
        public override void OnShowPopup(bool callback)
        {
            // 부모 Show
            base.OnShowPopup(callback);

            string tempStr = string.Empty;
            for (int i = 0; i < 3; i++)
            {
                gObjImg[i].SetActive(false);
            }

            // Only the image for the current type remains active after the reset loop above.
            gObjImg[(int)global::ELNOVO.Global.GLOBAL.showHousingType].SetActive(true);

            switch(global::ELNOVO.Global.GLOBAL.showHousingType)
            {
                case global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_ROOM:
                    // For a room with index 7, the path is "Housing/Img/Img_Room/r" +
                    // formatNumber4(7); pets use folder Img_Pet with prefix "c", and furniture
                    // uses Img_Furniture with prefix "f".
                    tempStr = "Housing/Img/Img_Room/r" + global::ELNOVO.util.Utils.formatNumber4(global::ELNOVO.Global.GLOBAL.iShowHousingIdx);
                    break;
                case global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_PET:
                    tempStr = "Housing/Img/Img_Pet/c" + global::ELNOVO.util.Utils.formatNumber4(global::ELNOVO.Global.GLOBAL.iShowHousingIdx);
                    break;
                case global::ELNOVO.Global.DEFINE.HOUSING_TYPE.HOUSING_FURNITURE:
                    tempStr = "Housing/Img/Img_Furniture/f" + global::ELNOVO.util.Utils.formatNumber4(global::ELNOVO.Global.GLOBAL.iShowHousingIdx);
                    break;
            }
            Debug.Log("tempStr : " + tempStr);
            // The sprite goes onto the same object enabled above, so the type and the path always
            // refer to the same image.
            gObjImg[(int)global::ELNOVO.Global.GLOBAL.showHousingType].GetComponent<Image>().sprite = (Sprite)Resources.Load(tempStr, typeof(Sprite));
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
        /// This handler has no bTouch check and does not clear it; it only plays the click and
        /// hides the popup.
        /// </summary>
        public void RetryForReward()
        {
            Debug.Log("RetryForReward");
            
            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);
            PopupMgr.Inst.HidePopup(false);
        }

        public void TouchClose()
        {
            Debug.Log("TouchClose");
            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            // Clearing the shared gate blocks further gated taps until bTouch is set true again.
            global::ELNOVO.Global.GLOBAL.bTouch = false;
            
            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);
            PopupMgr.Inst.HidePopup(false);
        }

        public void TouchRetry()
        {
            Debug.Log("TouchRoom");
            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            // The popup is not hidden here, and bTouch stays as it was.
            AdmobMgr.Inst.ShowRewardedVideoAd(1);
            FirebaseMgr.Inst.SendAdDataReport((int)global::ELNOVO.Global.DEFINE.ADMOB_REWARD_TYPE.REWARD_VIDEO, 2, 1);
        }
    }
}
