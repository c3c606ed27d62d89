/*
 * Unity component whose static Inst is set in Awake. FirebaseMgr.SendCustomEvt forwards every
 * event's object dictionary to its SendCustomEvt, which returns at once while bActice is false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Platform
{
    public class FbMgr : MonoBehaviour
    {
        public static FbMgr Inst;
        bool bActice = false;

        void Awake()
        {
            Debug.Log("FbMgr Awake");
            Inst = this;
        }

        void InitCallback()
        {
        }
        void OnHideUnity(bool isGameShown) 
        {
        }

        public void SendCustomEvt(string _name, Dictionary<string, object> _dic)
        {
            if (bActice == false) return;
        }
    }
}//end of namespace
