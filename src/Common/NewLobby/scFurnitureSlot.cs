/*
 * Shows one furniture variant in the lobby: its thumbnail, a selection marker and, unless it is a
 * preview, the one action button for its type plus a price for type 1. The room and furniture
 * number both come from GLOBAL, so only the variant index and the flags come from the caller.
 */
using UnityEngine;
using UnityEngine.UI;

using ELNOVO.Global;
using ELNOVO.util;

using DG.Tweening;

namespace Common.NewLobby
{
    public class scFurnitureSlot : MonoBehaviour
    {
        [SerializeField] protected GameObject gSelected;
        [SerializeField] protected Image img;
        [SerializeField] protected GameObject[] gBtns;

        [SerializeField] protected Text tPrice;

        private int iType;
        private int iIdx;
        private bool bSelected;

        public int iPrice;


        public void SetSlot(int _iType, int _iIdx, bool _bSelected, bool bPrview = false) // 0 : onlyimg 1: store 2: room
        {
            iType = _iType;
            iIdx = _iIdx;
            bSelected = _bSelected;

            // The folder follows the selected room; _iIdx 0, 1 and 2 append A, B or C plus the
            // furniture number from GLOBAL.iSelectFurnitureIdx, and any other value leaves the
            // path unsuffixed.
            string thumbnailPath = DEFINE.THUMBNAIL_PATH[ GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum] ];
            switch(_iIdx)
            {
                case 0 : thumbnailPath += "A_" + Utils.formatNumber4(GLOBAL.iSelectFurnitureIdx); break;
                case 1 : thumbnailPath += "B_" + Utils.formatNumber4(GLOBAL.iSelectFurnitureIdx); break;
                case 2 : thumbnailPath += "C_" + Utils.formatNumber4(GLOBAL.iSelectFurnitureIdx); break;
            }

            img.sprite = Resources.Load<Sprite>(thumbnailPath);

            if(bSelected)
            {
                gSelected.SetActive(true);
            }
            else
            {
                gSelected.SetActive(false);
            }

            // Previews keep the thumbnail and marker but leave the buttons and price untouched.
            if(bPrview)
                return;

            // Only gBtns[iType] is shown; a type outside 0 to 2 hides all three.
            for(int i = 0; i < 3; i++)
            {
                if(iType == i)
                {
                    gBtns[i].SetActive(true);
                }
                else
                {
                    gBtns[i].SetActive(false);
                }
            }

            if(iType == 1)
            {
                // The middle index is always 2, whatever _iIdx is; iPrice keeps its last value for
                // other types.
                iPrice = DEFINE.FURNITURES_PRICE[GLOBAL.iRoomNums[GLOBAL.iSelectedRoomNum], 2, GLOBAL.iSelectFurnitureIdx];
                tPrice.text = iPrice.ToString();
            }

        }

    }
}
