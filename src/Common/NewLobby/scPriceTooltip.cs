/*
 * Price tooltip for a furniture slot. SetTooltip places it and stores the price and slot index. A
 * buy touch either buys through scHousingMgr or, if coins are short, opens the not-enough-coins
 * popup and hides the tooltip.
 */
using UnityEngine;
using ELNOVO.Global;
using ELNOVO.util;
using Common.Popup;
using DG.Tweening;
using UnityEngine.UI;
using ELNOVO.Manager;
using Common.Tuto;

namespace Common.NewLobby
{
    public class scPriceTooltip : MonoBehaviour
    {
        [SerializeField] protected Text tCoin;

        private int iPrice;
        private int iIdx;

        public void SetTooltip(Vector3 vPosition, int _iPrice, int _iIdx)
        {
            gameObject.transform.localPosition = vPosition;

            iPrice = _iPrice;

            tCoin.text = ELNOVO.util.Utils.formatNumber2(iPrice);

            iIdx = _iIdx;

        }

        public void TouchBuyBtn()
        {
            Debug.Log("TouchBuyBtn");

            // At tutorial steps 4, 7, 12 and 15 the touch also advances the tutorial. The coin
            // check below runs either way.
            if (GLOBAL.bNewTuto)
            {
                if(GLOBAL.iNewTutoIdx == 4 || GLOBAL.iNewTutoIdx == 7 || GLOBAL.iNewTutoIdx == 12 || GLOBAL.iNewTutoIdx == 15)
                {
                    scTutoMgr.Inst.NextTuto();
                }
            }

            // A balance equal to the price is enough to buy.
            if (GLOBAL.lCoin >= iPrice)
            {
                scHousingMgr.Inst.BuyFurnuture();

                scHousingMgr.Inst.CheckAnimal();
            }
            else
            {
                PopupMgr.Inst.ShowPopup(DEFINE.POPUP.POPUP_NEEDCOIN2, false);
                scHousingMgr.Inst.SetHideToolTip();
            }
        }
    }
}
