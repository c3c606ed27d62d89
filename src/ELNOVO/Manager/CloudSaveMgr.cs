/*
 * Exposes a static instance set in Awake, and an Init that only flips its guard flag on the first
 * call; later calls return early.
 */
using UnityEngine;

namespace ELNOVO.Manager
{
    public class CloudSaveMgr : MonoBehaviour
    {
        public static CloudSaveMgr Inst;

        bool bInit;

        private void Awake()
        {
            Inst = this;
            bInit = false;
        }
        public void Init()
        {
            if (bInit)
                return;
            bInit = true;
        }

        public void SaveData()
        {
        }
        public void LoadData()
        {
        }

    }
}
