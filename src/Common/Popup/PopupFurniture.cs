/*
 * Shows which furniture of the selected theme the player has opened. On show it sets the theme
 * title, then for each image slot resets it to a hidden image with a "?" name, and fills in the
 * thumbnail and name only where GLOBAL.bOpenedFurniture has the flag set. Slots are read in groups
 * of ten: 0-9 as group A, 10-19 as B, and 20 onward as C. OnSetPopupData registers the show and
 * hide callbacks and parks the popup at DEFINE.STARTPOS, inactive. The hide callback restores that
 * same state.
 */
using UnityEngine;
using UnityEngine.UI;

using ELNOVO.util;

namespace Common.Popup
{
    public class PopupFurniture : BasePopup
    {
        /// <summary>
        /// One object per furniture slot, each needing an Image component; tName is indexed by the
        /// same loop, so it must have at least img.Length entries.
        /// </summary>
        [SerializeField]
        protected GameObject[] img;

        [SerializeField]
        protected Text[] tName;
        [SerializeField]
        protected Text tThemeName;

        public PopupFurniture()
        {

        }

        // Customize
        // Show Popup
        public override void OnShowPopup(bool callback)
        {
            // 부모 Show
            base.OnShowPopup(callback);

            // 구현
            tThemeName.text = global::ELNOVO.Global.DEFINE.THEME_NAME[(int)global::ELNOVO.Global.GLOBAL.iSelectedTheme];
            
            // This starting value is never used as it stands, because each opened slot rebuilds
            // tempStr from THUMBNAIL_PATH before appending to it.
            string tempStr = global::ELNOVO.Global.DEFINE.THUMBNAIL_PATH[(int)global::ELNOVO.Global.GLOBAL.iSelectedTheme];
            // The popup object is reused between shows, so every slot is reset here before its
            // flag is checked; otherwise an earlier state could carry over.
            for (int i = 0; i < img.Length; i++)
            {
                tName[i].text = "?";
                if (img[i].active)
                    img[i].SetActive(false);

                if (i < 10)
                {
                    // bOpenedFurniture is indexed [theme][group][slot] with groups 1 to 3, while
                    // FURNITURE_NAME uses 0 to 2 for the same groups, so the group index differs
                    // by one between the two tables.
                    if (global::ELNOVO.Global.GLOBAL.bOpenedFurniture[(int)global::ELNOVO.Global.GLOBAL.iSelectedTheme][1][i] == true)
                    {
                        Debug.Log("TRUE");
                        tempStr = global::ELNOVO.Global.DEFINE.THUMBNAIL_PATH[(int)global::ELNOVO.Global.GLOBAL.iSelectedTheme];
                        // The path is the theme's thumbnail folder plus "A_" plus the formatted
                        // slot index; for slot 3 that is THUMBNAIL_PATH[theme] + "A_" +
                        // formatNumber4(3).
                        tempStr += "A_" + ELNOVO.util.Utils.formatNumber4(i);
                        img[i].SetActive(true);
                        img[i].GetComponent<Image>().sprite = (Sprite)Resources.Load(tempStr, typeof(Sprite));
                        tName[i].text = global::ELNOVO.Global.DEFINE.FURNITURE_NAME[(int)global::ELNOVO.Global.GLOBAL.iSelectedTheme, 0, i];
                    }
                }
                else if (i < 20)
                {
                    // i%10 maps slots 10-19 onto entries 0-9; for example, slot 14 reads flag
                    // [theme][2][4], loads "B_" + formatNumber4(4) and takes name [theme,1,4].
                    if (global::ELNOVO.Global.GLOBAL.bOpenedFurniture[(int)global::ELNOVO.Global.GLOBAL.iSelectedTheme][2][i%10] == true)
                    {
                        Debug.Log("TRUE");
                        tempStr = global::ELNOVO.Global.DEFINE.THUMBNAIL_PATH[(int)global::ELNOVO.Global.GLOBAL.iSelectedTheme];
                        tempStr += "B_" + ELNOVO.util.Utils.formatNumber4(i%10);
                        img[i].SetActive(true);
                        img[i].GetComponent<Image>().sprite = (Sprite)Resources.Load(tempStr, typeof(Sprite));
                        tName[i].text = global::ELNOVO.Global.DEFINE.FURNITURE_NAME[(int)global::ELNOVO.Global.GLOBAL.iSelectedTheme, 1, i%10];
                    }
                }
                else
                {
                    // Every slot from 20 up lands here, and i%10 maps 20-29 onto entries 0-9 of
                    // group C.
                    if (global::ELNOVO.Global.GLOBAL.bOpenedFurniture[(int)global::ELNOVO.Global.GLOBAL.iSelectedTheme][3][i%10] == true)
                    {
                        Debug.Log("TRUE");
                        tempStr = global::ELNOVO.Global.DEFINE.THUMBNAIL_PATH[(int)global::ELNOVO.Global.GLOBAL.iSelectedTheme];
                        tempStr += "C_" + ELNOVO.util.Utils.formatNumber4(i%10);
                        img[i].SetActive(true);
                        img[i].GetComponent<Image>().sprite = (Sprite)Resources.Load(tempStr, typeof(Sprite));
                        tName[i].text = global::ELNOVO.Global.DEFINE.FURNITURE_NAME[(int)global::ELNOVO.Global.GLOBAL.iSelectedTheme, 2, i % 10];
                    }
                }
            }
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

            // Registration leaves the popup inactive at STARTPOS, so it stays hidden until it is
            // shown.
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
            // Resetting to the registration state means the next show starts from the same
            // position.
            m_Trans.localPosition = global::ELNOVO.Global.DEFINE.STARTPOS;
            gameObject.SetActive(false);
        }

        public void TouchConfirm()
        {
            Debug.Log("TouchConfirm");
            // GLOBAL.bTouch is a shared input gate; while it is false the tap is ignored.
            if (global::ELNOVO.Global.GLOBAL.bTouch == false)
                return;

            global::ELNOVO.Manager.SoundMgr.Inst.PlaySFX(global::ELNOVO.Global.SOUND.SFX_BTN0);

            PopupMgr.Inst.HidePopup(false);
        }
    }
}
