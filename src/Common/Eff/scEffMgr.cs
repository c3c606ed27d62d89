/*
 * Plays short one-shot effects: each public method activates a prebuilt effect object, positions
 * it when needed, plays a sound through SoundMgr and starts EndEff, which hides the same object
 * after a fixed wait. The integer passed to EndEff ties each method to its object, so the two must
 * stay in step when effects are added. GetStarEnd is the one that plays no sound.
 */
using System.Collections;
using UnityEngine;
using ELNOVO.Manager;
using ELNOVO.Global;

namespace Common.Eff
{
    public class scEffMgr : MonoBehaviour
    {
        public static scEffMgr Inst;

        [SerializeField] protected GameObject gMove;
        [SerializeField] protected GameObject gUnlockLight;
        [SerializeField] protected GameObject gUnlockLight_SP;
        [SerializeField] protected GameObject gUnlockRoom;
        [SerializeField] protected GameObject gUnlockAnimal;
        [SerializeField] protected GameObject gStarEnd;
        
        void Awake()
        {
            Inst = this;
        }

        public void MoveRoomEff(Vector3 _v)
        {
            Debug.Log("MoveRoomEff : " + _v);
            gMove.SetActive(true);
            // Input x and y are doubled, so (10, 20, 0) places the effect at (20, 40, 0); z is
            // kept.
            gMove.transform.localPosition = new Vector3(_v.x * 2 , _v.y * 2 , _v.z );
            StartCoroutine(EndEff(0));

            SoundMgr.Inst.PlaySFX(SOUND.EFF_Move);
        }

        public void UnlockFurniture(Vector3 _v )
        {
            gUnlockLight.SetActive(true);
            // Placed 80 units below the given point.
            gUnlockLight.transform.localPosition = new Vector3(_v.x , _v.y - 80f  , _v.z );
            StartCoroutine(EndEff(1));

            SoundMgr.Inst.PlaySFX(SOUND.EFF_UnlockLight);
        }

        public void UnlockFurnitureSp( int _Idx )
        {
            gUnlockLight_SP.SetActive(true);
            // The position comes from a fixed table indexed by _Idx, not from the caller.
            gUnlockLight_SP.transform.localPosition = DEFINE.SP_FURNITURE_POSITION[_Idx];
            StartCoroutine(EndEff(2));

            SoundMgr.Inst.PlaySFX(SOUND.EFF_UnlockLight_SP);
        }

        public void UnlockRoom( )
        {
            gUnlockRoom.SetActive(true);
            StartCoroutine(EndEff(3));

            SoundMgr.Inst.PlaySFX(SOUND.EFF_UnlockRoom);

        }

        public void UnlockAnimal(int _Idx)
        {
            gUnlockAnimal.SetActive(true);
            gUnlockAnimal.transform.localPosition = DEFINE.ANIMAL_POSITION[_Idx];
            StartCoroutine(EndEff(4));

            SoundMgr.Inst.PlaySFX(SOUND.EFF_UnlockAnimal);

        }

        public void GetStarEnd()
        {
            gStarEnd.SetActive(true);
            StartCoroutine(EndEff(5));
        }

        /// <summary>
        /// Cases 0 and 5 wait 0.6 s and cases 1 to 4 wait 1.7 s before hiding their object; any
        /// other value ends at once. A second call before the wait ends starts another coroutine,
        /// but the first one still hides the shared object at its own time.
        /// </summary>
        IEnumerator EndEff(int _idx)
        {
            switch (_idx)
            {
                case 0 : 
                    yield return new WaitForSeconds(0.6f);
                    gMove.SetActive(false);
                    break;

                case 1 :
                    yield return new WaitForSeconds(1.7f);
                    gUnlockLight.SetActive(false);
                    break;
                    
                case 2 : 
                    yield return new WaitForSeconds(1.7f);
                    gUnlockLight_SP.SetActive(false);
                    break;
                
                case 3 :
                    yield return new WaitForSeconds(1.7f);
                    gUnlockRoom.SetActive(false);
                    break;
                
                case 4 :
                    yield return new WaitForSeconds(1.7f);
                    gUnlockAnimal.SetActive(false);
                    break;

                case 5 :
                    yield return new WaitForSeconds(0.6f);
                    gStarEnd.SetActive(false);
                    break;
                
            }
        }
    }
}
