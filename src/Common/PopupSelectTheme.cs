/*
 * A theme-picking popup. On show, MakeRoom draws a random theme number that is not yet in the
 * global room list and stores it in the slot for the selected room. It then shows that theme's
 * name, number and thumbnail. ChangeRoom draws again after calling the empty InitRoom.
 * TouchConfirm pays for the room, updates achievements, counters and the lobby, saves, closes the
 * popup and opens the room for editing. TouchChange only requests a rewarded video ad and sends an
 * ad report. All state is shared through ELNOVO.Global.GLOBAL.
 */
using System.Linq;
using UnityEngine;

namespace Common
{
    namespace Popup
    {
        public class PopupSelectTheme : BasePopup
        {
            [SerializeField] protected UnityEngine.UI.Image img;
            [SerializeField] protected UnityEngine.UI.Text tName;
            [SerializeField] protected UnityEngine.UI.Text tNum;
            [SerializeField] protected GameObject gChange;

            public override void OnShowPopup(bool callback)
            {
                base.OnShowPopup(callback);

                // The change button is hidden once owning one more room would reach MAX_THEME. For
                // example, if MAX_THEME were 10, owning 9 rooms gives 9 + 1 >= 10. Nothing in this
                // class turns the button back on.
                if (ELNOVO.Global.GLOBAL.iHaveRoomCnt + 1 >= ELNOVO.Global.DEFINE.MAX_THEME)
                {
                    gChange.SetActive(false);
                }

                MakeRoom();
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

                m_Trans.localPosition = ELNOVO.Global.DEFINE.STARTPOS;
                gameObject.SetActive(false);
            }

            public override void OnSetPopupButton()
            {
                base.OnSetPopupButton();
            }

            // 팝업 출력 시 사용하는 콜백
            private void OnShowCallBack() { }

            // 팝업 퇴장 시 사용하는 콜백
            private void OnHideCallBack()
            {
                m_Trans.localPosition = ELNOVO.Global.DEFINE.STARTPOS;
                gameObject.SetActive(false);
            }

            public void ChangeRoom()
            {
                Debug.Log("ChangeRoom");

                InitRoom();
                MakeRoom();
            }

            private void InitRoom()
            {
            }

            private void MakeRoom()
            {
                Debug.Log("MakeRoom");

                // The int RandomRange includes its max, so rand falls in 0 to MAX_THEME - 1, which
                // is the range used to index THEME_NAME and THUMBNAIL_PATH.
                int rand = ELNOVO.util.Utils.RandomRange(0, (ELNOVO.Global.DEFINE.MAX_THEME - 1));

                // Draws again until the number is unused, so at least one theme number must be
                // free. A number already stored in the selected slot also counts as used, so
                // ChangeRoom never lands on the same theme twice in a row.
                while (ELNOVO.Global.GLOBAL.iRoomNums.Contains(rand))
                {
                    rand = ELNOVO.util.Utils.RandomRange(0, (ELNOVO.Global.DEFINE.MAX_THEME - 1));
                }

                // The draw is written into the room list right away, before the player confirms.
                ELNOVO.Global.GLOBAL.iRoomNums[ELNOVO.Global.GLOBAL.iSelectedRoomNum] = rand;

                tName.text = ELNOVO.Global.DEFINE.THEME_NAME[rand];
                tNum.text = ELNOVO.Global.GLOBAL.iSelectedRoomNum + " - " + rand;
                // Loads the thumbnail path for the stored theme with "A" appended, from a
                // Resources folder.
                string imgPath = ELNOVO.Global.DEFINE.THUMBNAIL_PATH[ELNOVO.Global.GLOBAL.iRoomNums[ELNOVO.Global.GLOBAL.iSelectedRoomNum]] + "A";
                img.sprite = Resources.Load<Sprite>(imgPath);

                ELNOVO.Manager.SoundMgr.Inst.PlaySFX(ELNOVO.Global.SOUND.Popup_GetTheme);
            }

            public void TouchConfirm()
            {
                Debug.Log("TouchConfirm");

                if (ELNOVO.Global.GLOBAL.bTouch == false) return;

                // The price is indexed by iOpenRoomCnt before it is incremented below. With 2
                // rooms opened, ROOM_PRICE[2] is charged and the count becomes 3. lCoin is reduced
                // here without any balance check.
                ELNOVO.Global.GLOBAL.lCoin -= ELNOVO.Global.DEFINE.ROOM_PRICE[ELNOVO.Global.GLOBAL.iOpenRoomCnt];

                ELNOVO.Manager.AchievementMgr.Inst.ReportAchievement(ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.COIN, 1, ELNOVO.Global.DEFINE.ROOM_PRICE[ELNOVO.Global.GLOBAL.iOpenRoomCnt]);
                ELNOVO.Manager.AchievementMgr.Inst.ReportAchievement(ELNOVO.Global.DEFINE.ACHIEVEMENT_TYPE.HOUSE, 0, 1);

                ELNOVO.Global.GLOBAL.iRoomType[ELNOVO.Global.GLOBAL.iSelectedRoomNum] = ELNOVO.Global.DEFINE.THEME_EDIT.THEME_BTN_EDIT;
                ELNOVO.Global.GLOBAL.iOpenRoomCnt++;
                ELNOVO.Global.GLOBAL.iHaveRoomCnt++;

                // The theme is built and the star count raised before CheckOpenGame and before the
                // lobby coin and star labels refresh, so those calls read the updated values.
                Common.NewLobby.scHousingMgr.Inst.MakeTheme(ELNOVO.Global.GLOBAL.iSelectedRoomNum);
                ELNOVO.Global.GLOBAL.iNewStar += 2;
                Common.NewLobby.scHousingMgr.Inst.CheckOpenGame();
                Common.NewLobby.scLobby.Inst.SetCoin();
                Common.NewLobby.scLobby.Inst.SetStar();
                Common.Eff.scEffMgr.Inst.GetStarEnd();

                // Saving comes after every counter and room change, so the stored room data and
                // balance match the new state.
                ELNOVO.Manager.DataMgr.Inst.SaveRoomData(ELNOVO.Global.GLOBAL.iSelectedRoomNum);
                ELNOVO.Manager.DataMgr.Inst.SaveBalance();

                ELNOVO.Manager.SoundMgr.Inst.PlaySFX(ELNOVO.Global.SOUND.SFX_BTN0);
                PopupMgr.Inst.HidePopup(false);

                // Edit mode for the new room is entered only after the popup hide has been
                // requested.
                Common.NewLobby.scHousingMgr.Inst.IntoEditOneRoom(ELNOVO.Global.GLOBAL.iSelectedRoomNum);
            }

            public void TouchChange()
            {
                Debug.Log("TouchChange");

                if (ELNOVO.Global.GLOBAL.bTouch == false) return;
                // No new theme is drawn here; this only requests the ad and sends the report.
                Platform.AdmobMgr.Inst.ShowRewardedVideoAd(1);
                Platform.FirebaseMgr.Inst.SendAdDataReport((int)ELNOVO.Global.DEFINE.ADMOB_REWARD_TYPE.REWARD_VIDEO, 2, 1);
            }
        }
    }
}
