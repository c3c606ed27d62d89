/*
 * Shows the logo scene. Each frame it fills an image from the scene manager's load progress. After
 * 0.1 seconds a coroutine switches to the new lobby, retrying every 0.1 seconds until
 * GLOBAL.bLoadEnd is true.
 */
using UnityEngine;
using System.Collections;
using ELNOVO.Manager;
using ELNOVO.Global;
using UnityEngine.UI;

namespace ELNOVO.Logo
{
    public class Logo : MonoBehaviour
    {
        [SerializeField] 
        protected Image img;
        public float fSceneChangeTime;

        private void Start()
        {
            Debug.unityLogger.logEnabled = false;
            // Set here so the first GoMain check passes at once.
            GLOBAL.bLoadEnd = true;
            StartCoroutine("GoMain");
        }

        private void Update()
        {
            // Dividing by 0.9 makes a progress of 0.9 fill the image; 0.45 fills half.
            img.fillAmount = SceneMgr.Inst.CurrentProgress() / 0.9f;
        }

        private IEnumerator GoMain()
        {
            yield return new WaitForSeconds(0.1f);

            if (GLOBAL.bLoadEnd)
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
