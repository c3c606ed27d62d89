/*
 * Shows the accessory a pet wears, read from GLOBAL.iSelectAnimalAcc at this pet's index. scRoom
 * calls SetPet whenever it turns the normal or special pet on.
 */
using UnityEngine;
using UnityEngine.UI;
using ELNOVO.Global;
using ELNOVO.Manager;
using Common.Popup;
using ELNOVO.util;

namespace Common.NewLobby
{
    public class scPet : MonoBehaviour
    {
        [SerializeField] protected GameObject[] gAcc; //액세서리
        [SerializeField] protected int iIdx; //펫 인덱스

        /// <summary>
        /// Position in gAcc of the accessory SetPet last turned on, or -1 before any.
        /// </summary>
        private int iSelectedIdx = -1;

        

        /// <summary>
        /// A stored -1 hides every accessory. Any other value must be a valid gAcc index.
        /// </summary>
        public void SetPet()
        {
            //현재 펫 의 옷 인덱스/ 초기값은 옷이 없으니까 -1 이여야됨
            if (GLOBAL.iSelectAnimalAcc[iIdx] != -1)
            {
                if(iSelectedIdx != -1)
                {
                    gAcc[iSelectedIdx].SetActive(false);
                }

                iSelectedIdx = GLOBAL.iSelectAnimalAcc[iIdx];
                gAcc[iSelectedIdx].SetActive(true);
            }
            else
            {                
                for(int i = 0; i < gAcc.Length; ++i)
                {
                    if (gAcc[i].active)
                    {
                        gAcc[i].SetActive(false);
                    }
                }           
            }
        }   
    }
}
