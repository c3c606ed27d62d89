/*
 * Plays the lobby music over the intro. After ten seconds it records in ES2 that the intro was
 * shown and switches to the new lobby. If GLOBAL.bLoadEnd is still false, it waits another ten
 * seconds and tries again.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using ELNOVO.Global;
using ELNOVO.Manager;
using System.Collections;
using DG.Tweening;

namespace ELNOVO.Logo
{
    public class scIntro : MonoBehaviour
    {
        [SerializeField]
        protected Image img;
        [SerializeField]
        protected GameObject gLoading;

        bool bEndAni;

        void Start()
        {
            bEndAni = false;
            StartCoroutine("GoMain");
            SoundMgr.Inst.PlayBGM(SOUND.BGM_LOBBY);
 
        }
        IEnumerator GoMain()
        {
            yield return new WaitForSeconds(10f);

            ES2.Save(true, "bShowIntro");
            if(GLOBAL.bLoadEnd)
            {
                SceneMgr.Inst.ChangeScene(DEFINE.SCENE.NEW_LOBBY);
            }
            else
            {
                StartCoroutine("GoMain");
            }

        }
    }
}
