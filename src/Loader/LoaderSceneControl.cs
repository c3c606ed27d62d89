/*
 * The boot scene: it caps the frame rate at 60 and turns off Unity logging. Then it waits for the
 * end of the frame, initialises game data and loads the lobby scene.
 */
using UnityEngine;
using System.Collections;
using ELNOVO.Manager;
using Global;
namespace Loader
{
    public class LoaderSceneControl : MonoBehaviour
    {
        
        // Use this for initialization
        void Start()
        {
			StartCoroutine(initLoader());
            Application.targetFrameRate = 60;
            Debug.unityLogger.logEnabled = false;
        }

		IEnumerator initLoader()
		{
			// The coroutine continues only after Start has returned, so logging is already
			// disabled and the Debug.Log calls below print nothing.
			yield return new WaitForEndOfFrame();
            Debug.Log("initLoader 0");
            Data.GameDataStatus.Instance.init();
            Debug.Log("initLoader 1");
            SceneControl.load (SceneControl.LOBBY_SCENE);
        }
    }
}
