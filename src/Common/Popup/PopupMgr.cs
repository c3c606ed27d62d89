using ELNOVO.Global;
using ELNOVO.util;
using UnityEngine;

namespace Common.Popup
{
    /// <summary>
    /// Opens and closes the popups of one faux scene; SceneHandler points Inst at the manager of the
    /// screen on show. One popup is open at a time, plus the star overlay. Each show makes a fresh
    /// popup from "Popup/" + the key's name, because a popup destroys itself when it hides.
    /// </summary>
    public class PopupMgr : MonoBehaviour
    {
        public static PopupMgr Inst;

        public DEFINE.POPUP curIdx = DEFINE.POPUP.NONE;

        private BasePopup curPopup;
        private BasePopup starPopup;

        public void ShowPopup(DEFINE.POPUP idx, bool callback = false)
        {
            // A new popup replaces the open one.
            if (curPopup != null)
            {
                curPopup.OnHidePopupNow(false);
            }
            curPopup = Show(idx, callback);
            curIdx = idx;
        }

        public void HidePopup(bool callback = false)
        {
            if (curPopup == null)
            {
                return;
            }
            BasePopup popup = curPopup;
            curPopup = null;
            curIdx = DEFINE.POPUP.NONE;
            popup.OnHidePopup(callback);
            if (popup.HideDelegate != null) popup.HideDelegate();
            if (starPopup != null) GLOBAL.bPopupShow = true;
        }

        public void ShowStarPopup(DEFINE.POPUP idx, bool callback)
        {
            if (starPopup != null)
            {
                starPopup.OnHidePopupNow(false);
            }
            starPopup = Show(idx, callback);
        }

        public void HideStarPopup()
        {
            // The star popup also opens as a plain popup (lobby, shop, collection).
            if (starPopup == null)
            {
                if (curIdx == DEFINE.POPUP.POPUPSTAR) HidePopup();
                return;
            }
            BasePopup popup = starPopup;
            starPopup = null;
            popup.OnHidePopup(false);
            // Hiding the overlay clears bPopupShow, but the popup under it is still open.
            if (curPopup != null) GLOBAL.bPopupShow = true;
        }

        private BasePopup Show(DEFINE.POPUP idx, bool callback)
        {
            GLOBAL.bTouch = false;
            GameObject obj = Utils.LoadPopupPrefab(GameObject.Find("Popup"), idx.ToString());
            BasePopup popup = obj.GetComponent<BasePopup>();
            popup.type = idx;
            popup.OnSetPopupButton();
            popup.OnSetPopupData();
            obj.SetActive(true);
            popup.OnShowPopup(callback);
            if (popup.ShowDelegate != null) popup.ShowDelegate();
            return popup;
        }

        void Update()
        {
            if (curPopup != null) curPopup.OnUpdatePopup();
        }
    }
}
