/*
 * Gives every popup the same lifecycle: setup through OnSetPopupButton and then OnSetPopupData, an
 * animated show that ends by re-enabling input, and a hide that destroys the object. Two shared
 * flags in GLOBAL carry the state between popups: bPopupShow is true while a popup is up, and
 * bTouch gates input during transitions. Subclasses override the virtual hooks and call the base
 * version first.
 */
using ELNOVO.Global;
using ELNOVO.Manager;
using DG.Tweening;
using Platform;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Popup
{
    public class BasePopup : MonoBehaviour
    {
        /// <summary>
        /// Filled only in OnSetPopupButton. Subclasses read it in OnSetPopupData, so
        /// OnSetPopupButton must run first or m_Trans is still null.
        /// </summary>
        protected Transform m_Trans;

        public delegate void OnDelegateShowCallBack();

        public OnDelegateShowCallBack ShowDelegate;
        public OnDelegateShowCallBack HideDelegate;
        public DEFINE.POPUP type;
        private bool ShowCallBack;
        private bool HideCallBack;

        public virtual void OnSetPopupData()
        { }

        public virtual void OnSetPopupButton()
        {
            m_Trans = transform;
        }

        public virtual void OnShowPopup(bool callback)
        {
            GLOBAL.bPopupShow = true;
            gameObject.transform.localPosition = DEFINE.POPUP_STARTPOS;
            gameObject.transform.localScale = new Vector3(DEFINE.POPUP_SCALE_MIN, DEFINE.POPUP_SCALE_MIN, DEFINE.POPUP_SCALE_MIN);
            // The popup grows from the minimum scale to the maximum and then gets a punch.
            // SetUpdate(true) runs the sequence on unscaled time, so it still plays when
            // Time.timeScale is zero.
            DOTween.Sequence()
                .Append(gameObject.transform.DOScale(DEFINE.POPUP_SCALE_MAX, DEFINE.POPUP_ANI_TIME))
                .Append(gameObject.transform.DOPunchScale(new Vector3(DEFINE.POPUP_PUNCH_SCALE, DEFINE.POPUP_PUNCH_SCALE, DEFINE.POPUP_PUNCH_SCALE), 
                DEFINE.POPUP_ANI_TIME2, 10))
                .SetUpdate(true)
                .OnComplete(EndShowPopup);
        }

        public virtual void EndShowPopup()
        {
            // Snaps to the final scale after the punch, then reopens input.
            gameObject.transform.localScale = new Vector3(DEFINE.POPUP_SCALE_MAX, DEFINE.POPUP_SCALE_MAX, DEFINE.POPUP_SCALE_MAX);
            GLOBAL.bTouch = true;
        }

        public virtual void OnHidePopup(bool callback)
        {
            GLOBAL.bTouch = false;
            // bTouch is cleared before the object is destroyed, and EndHidePopup sets it true
            // again.
            EndHidePopup();
        }
        
        /// <summary>
        /// Takes the same path as EndHidePopup, without the separate step that clears bTouch first.
        /// </summary>
        public virtual void OnHidePopupNow(bool callback)
        {
            GLOBAL.bPopupShow = false;
            Destroy(gameObject);
            GLOBAL.bTouch = true;
        }

        private void EndHidePopup()
        {
            GLOBAL.bPopupShow = false;
            Destroy(gameObject);
            GLOBAL.bTouch = true;
        }
        
        public virtual void OnUpdatePopup()
        { }
    }
}
