/*
 * Loads Unity scenes by DEFINE.SCENE value and records the current and previous scene in GLOBAL.
 * ChangeScene clears popup and pause state, then starts a coroutine that runs an async load;
 * CurrentProgress and GetProgress report that load's progress.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using ELNOVO.Global;

namespace ELNOVO.Manager
{
	public class SceneMgr : MonoBehaviour {

		static public SceneMgr Inst = null;

		AsyncOperation async = null; 	// 씬 로딩용

		void Awake(){
			Inst = this;
			// Turns off Unity's logger globally, so Debug.Log calls elsewhere print nothing.
			Debug.logger.logEnabled = false;
			Init ();
		}

		public void Init(){
			GLOBAL.CurrentSceneIdx = DEFINE.SCENE.FIRST;
		}

		public void PlayLoading ( bool bShow ){
		}


		public void ChangeScene( DEFINE.SCENE state){
			OpenScene (state);
		}

		
		void CloseScene(){
			if(GLOBAL.CurrentSceneIdx == DEFINE.SCENE.NONE)
			{
			}
			else if(GLOBAL.CurrentSceneIdx == DEFINE.SCENE.FIRST)
			{
			}
			else if(GLOBAL.CurrentSceneIdx == DEFINE.SCENE.GAME1)
			{
			}
			else if(GLOBAL.CurrentSceneIdx == DEFINE.SCENE.GAME2)
			{
			}
			else if(GLOBAL.CurrentSceneIdx == DEFINE.SCENE.GAME3)
			{
			}
		}

		void OpenScene( DEFINE.SCENE state ){

			Debug.Log ("state : " + state);
			Debug.Log ("GLOBAL.CurrentSceneIdx : " + GLOBAL.CurrentSceneIdx);

			GLOBAL.bPopupShow = false;
			// Without this, a timeScale of 0 left by the previous scene would carry over into the
			// new one.
			Time.timeScale = 1;

			StartCoroutine (LoadNewScene (state));
		}


	    IEnumerator LoadNewScene( DEFINE.SCENE state ) {
	        
			async = SceneManager.LoadSceneAsync(DEFINE.SCENE_NAME[(int)state]);
			async.allowSceneActivation = true;

			GLOBAL.bTouch = true;

			// Both indices are updated as soon as the load starts, not when it finishes.
			GLOBAL.PreviousSceneIdx = GLOBAL.CurrentSceneIdx;
			GLOBAL.CurrentSceneIdx = state;
			while(!async.isDone) {
				yield return null;
			}
		}

		// 씬 로딩 진행도 반환
		public float CurrentProgress() {
			if(async==null) return 0f;
			return async.progress;
		}

		public string GetProgress() {
			
			// Adds 0.1 to the raw progress, so 0.45 shows as "Loading...55%" and 0.9 as
			// "Loading...100%". Needs a load already started, because async is read directly.
			return "Loading..." + ((async.progress + 0.1f)*100f).ToString("F0")+"%";
		}
	}
}
