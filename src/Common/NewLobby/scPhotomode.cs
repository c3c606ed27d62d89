/*
 * Handles the photo-mode bar's buttons. One returns to the main lobby through scLobby.Inst. The
 * other asks SocialMgr for a photo and opens the photo popup 0.05 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ELNOVO.Global;
using ELNOVO.Platform;
using ELNOVO.Manager;
using Common.Popup;
using DG.Tweening;


namespace Common.NewLobby
{
    public class scPhotomode : MonoBehaviour
    {
        private bool bWhole = false;

        public void TouchReturnLobby()
        {
            Debug.Log("TouchReturnLobby");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }

            scLobby.Inst.ReturnMainLobby();
        }

        public void TouchGetPicture()
        {
            Debug.Log("TouchGetPicture");
            if (GLOBAL.bPopupShow) //팝업 떠있는데 ==> return
            {
                return;
            }


            SocialMgr.Inst.GetPhoto();
            // Started by name, so Unity finds the GetPhoto coroutine by reflection. The popup
            // opens 0.05 s after the request rather than in the same frame.
            StartCoroutine("GetPhoto");
        }

        IEnumerator GetPhoto()
        {
            yield return new WaitForSeconds(0.05f);
            PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_PHOTO, false);
        }
       
    }
}
