using UnityEngine;
using ELNOVO.Global;
using ELNOVO.Manager;

namespace ELNOVO.Platform
{
    /// <summary>
    /// Buys a product by its button index through the store. Index 0 is the ad-free offer; the others are
    /// the shop's cash packs. Goods are granted only on a paid answer.
    /// </summary>
    public class IapManager : MonoBehaviour
    {
        public static IapManager Inst;

        public string[] sProductId = { "adfree", "cash_1", "cash_2", "cash_3", "cash_4", "cash_5" };
        public long[] lPackCash = { 0, 100, 300, 500, 1000, 3000 };

        void Awake()
        {
            Inst = this;
        }

        public void BuyConsumable(int _iIdx)
        {
            if (StoreStandIn.Purchase(sProductId[_iIdx]) == false)
            {
                Analytics.Inst.OnPurchaseFailed(_iIdx);
                return;
            }

            if (_iIdx == 0)
                GLOBAL.bAdFree = true;
            else
                GLOBAL.lCash += lPackCash[_iIdx];
            DataMgr.Inst.SaveBalance();
            Analytics.Inst.onPurchaseCompleted(_iIdx);
        }
    }
}
