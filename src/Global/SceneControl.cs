/*
 * Moves between scenes while the lobby scene stays loaded underneath. Select, game and result
 * scenes are loaded additively and then unloaded again. Each static method returns false and does
 * nothing until Start has set Instance. Otherwise it shows sceneLoadBlocker, runs a coroutine on
 * the persistent Instance that waits sceneMovementLockTime, unloads and loads scenes, sets the
 * active scene, re-enables LobbyControl's buttons where needed, and hides the blocker.
 */
namespace Global {

	using UnityEngine;

	using UnityEngine.SceneManagement;

	using System.Collections;

	public class SceneControl : MonoBehaviour {

		public string lobbyScene;
        public string gameScene;
        public string resultScene;	
		public string selectScene;	

		/// <summary>
		/// Delay in seconds before each transition; it uses real time, so it is unaffected by
		/// Time.timeScale.
		/// </summary>
		public float sceneMovementLockTime = 0.2f;

		public GameObject sceneLoadBlocker;


		private static SceneControl Instance;

		public static string LOBBY_SCENE {
			get;
			private set;
		}

		public static string GAME_SCENE {
			get;
            private set;
        }
				
		public static string RESULT_SCENE {
			get;
			private set;
		}

		public static string SELECT_SCENE {
			get;
			private set;
		}

        /// <summary>
        /// Copies the inspector names into the static properties, and DontDestroyOnLoad keeps the
        /// coroutines alive across Single loads.
        /// </summary>
        void Start( ) {
			Instance = this;

			DontDestroyOnLoad( gameObject );

			LOBBY_SCENE = lobbyScene;
            GAME_SCENE = gameScene;
			RESULT_SCENE = resultScene;
			SELECT_SCENE = selectScene;
		}
		public static bool load( string _sceneName, LoadSceneMode _mode = LoadSceneMode.Single ) {

			if( Instance != null ) {

				bool bDelay = false;
				// Select and result screens disable LobbyControl's buttons first; only select also
				// takes the longer 0.4 s wait instead of sceneMovementLockTime.
				if (_sceneName == SELECT_SCENE || _sceneName == RESULT_SCENE)
                {
					if(_sceneName == SELECT_SCENE)
                    {
						bDelay = true;
					}
					
					GameObject main = GameObject.Find ( "LobbyControl" );
					if( main != null ) {
						Lobby.LobbyControl ctrl = main.GetComponent<Lobby.LobbyControl>( );
						if( ctrl != null ) {
							ctrl.ToggleBtnSet( false );
						}
					}
				}

				if( Instance.sceneLoadBlocker != null ) {
					Instance.sceneLoadBlocker.SetActive( true );
				}

				Instance.StartCoroutine( loadScene( _sceneName, _mode, bDelay ) );
				return true;
			}
			return false;
		}

		private static IEnumerator loadScene( string _sceneName, LoadSceneMode _mode = LoadSceneMode.Single, bool _bDelay = false) {
			if (_bDelay)
            {
				yield return new WaitForSecondsRealtime(0.4f);
			}
			else
            {
				yield return new WaitForSecondsRealtime( Instance.sceneMovementLockTime );
			}

			// The active scene can only be switched to the new scene after this load completes.
			yield return SceneManager.LoadSceneAsync( _sceneName, _mode );

			if( _mode == LoadSceneMode.Additive ) {
				SceneManager.SetActiveScene( SceneManager.GetSceneByName( _sceneName ) );
			}

			if( Instance.sceneLoadBlocker != null ) {
				Instance.sceneLoadBlocker.SetActive( false );
			}
		}

		public static bool lobbyToGame() {

			if( Instance != null ) {

				if( Instance.sceneLoadBlocker != null ) {
					Instance.sceneLoadBlocker.SetActive( true );
				}

				Instance.StartCoroutine ( lobbyToGameScene( ) );
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Unloads the select scene before the game scene is loaded, then makes the game scene
		/// active so new objects are created in it.
		/// </summary>
		private static IEnumerator lobbyToGameScene() {
			yield return new WaitForSecondsRealtime( Instance.sceneMovementLockTime );

			yield return SceneManager.UnloadSceneAsync( SELECT_SCENE );

			yield return SceneManager.LoadSceneAsync( GAME_SCENE, LoadSceneMode.Additive );

			SceneManager.SetActiveScene( SceneManager.GetSceneByName( GAME_SCENE ) );

			GameObject main = GameObject.Find ( "LobbyControl" );
			if( main != null ) {
				Lobby.LobbyControl ctrl = main.GetComponent<Lobby.LobbyControl>( );
				if( ctrl != null ) {
					ctrl.ToggleBtnSet( true );
				}
			}

			if( Instance.sceneLoadBlocker != null ) {
				Instance.sceneLoadBlocker.SetActive( false );
			}
		}

		public static bool reloadGame() {
			if( Instance != null ) {

				if( Instance.sceneLoadBlocker != null ) {
					Instance.sceneLoadBlocker.SetActive( true );
				}

				Instance.StartCoroutine ( reloadGameScene( ) );
				return true;
			}
			return false;
		}

		/// <summary>
		/// Unloads both result and game scenes, then loads a fresh game scene to restart it.
		/// </summary>
		private static IEnumerator reloadGameScene() {
			yield return new WaitForSecondsRealtime( Instance.sceneMovementLockTime );

			yield return SceneManager.UnloadSceneAsync( RESULT_SCENE );
            yield return SceneManager.UnloadSceneAsync(GAME_SCENE);

            yield return SceneManager.LoadSceneAsync( GAME_SCENE, LoadSceneMode.Additive );
			
			SceneManager.SetActiveScene( SceneManager.GetSceneByName( GAME_SCENE ) );
			
			GameObject main = GameObject.Find ( "LobbyControl" );
			if( main != null ) {
				Lobby.LobbyControl ctrl = main.GetComponent<Lobby.LobbyControl>( );
				if( ctrl != null ) {
					ctrl.ToggleBtnSet( true );
				}
			}
			
			if( Instance.sceneLoadBlocker != null ) {
				Instance.sceneLoadBlocker.SetActive( false );
			}
		}

		public static bool reloadLobby() {
			if( Instance != null ) {

				if( Instance.sceneLoadBlocker != null ) {
					Instance.sceneLoadBlocker.SetActive( true );
				}

				Instance.StartCoroutine ( reloadLobbyScene( ) );
				return true;
			}
			return false;
		}

		/// <summary>
		/// No load step is needed here: the lobby scene is already loaded and only becomes active
		/// again, with its show tween and SetMode rerun.
		/// </summary>
		private static IEnumerator reloadLobbyScene() {
			yield return new WaitForSecondsRealtime( Instance.sceneMovementLockTime );

			yield return SceneManager.UnloadSceneAsync( RESULT_SCENE );
            yield return SceneManager.UnloadSceneAsync(GAME_SCENE);
            
            SceneManager.SetActiveScene( SceneManager.GetSceneByName ( LOBBY_SCENE ) );
			
			GameObject main = GameObject.Find ( "LobbyControl" );
			if( main != null ) {
				Lobby.LobbyControl ctrl = main.GetComponent<Lobby.LobbyControl>( );
				if( ctrl != null ) {
					ctrl.ToggleBtnSet( true );
					ctrl.playShowTween();
                    ctrl.SetMode();
				}
			}
			
			if( Instance.sceneLoadBlocker != null ) {
				Instance.sceneLoadBlocker.SetActive( false );
			}
		}

		public static bool reloadSelect() {
			if( Instance != null ) {

				if( Instance.sceneLoadBlocker != null ) {
					Instance.sceneLoadBlocker.SetActive( true );
				}

				Instance.StartCoroutine ( reloadSelectScene( ) );
				return true;
			}
			return false;
		}

		/// <summary>
		/// LobbyControl's buttons are not touched here, so they keep the state they had before.
		/// </summary>
		private static IEnumerator reloadSelectScene() {
			yield return new WaitForSecondsRealtime( Instance.sceneMovementLockTime );

			yield return SceneManager.UnloadSceneAsync( RESULT_SCENE );
            yield return SceneManager.UnloadSceneAsync(GAME_SCENE);

            // lobbyToGame unloaded select on the way into the game, so it is loaded again here.
            yield return SceneManager.LoadSceneAsync( SELECT_SCENE, LoadSceneMode.Additive );
            SceneManager.SetActiveScene( SceneManager.GetSceneByName ( SELECT_SCENE ) );

			if( Instance.sceneLoadBlocker != null ) {
				Instance.sceneLoadBlocker.SetActive( false );
			}
		}

		public static bool reloadLobbyFromSelect() {
			if( Instance != null ) {

				if( Instance.sceneLoadBlocker != null ) {
					Instance.sceneLoadBlocker.SetActive( true );
				}

				Instance.StartCoroutine ( reloadLobbySceneFromSelect( ) );
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only the select scene is unloaded, because the lobby was never unloaded beneath it.
		/// </summary>
		private static IEnumerator reloadLobbySceneFromSelect() {
			yield return new WaitForSecondsRealtime( Instance.sceneMovementLockTime );

			yield return SceneManager.UnloadSceneAsync( SELECT_SCENE );
			
			SceneManager.SetActiveScene( SceneManager.GetSceneByName ( LOBBY_SCENE ) );

			GameObject main = GameObject.Find ( "LobbyControl" );
			if( main != null ) {
				Lobby.LobbyControl ctrl = main.GetComponent<Lobby.LobbyControl>( );
				if( ctrl != null ) {
					ctrl.ToggleBtnSet( true );
					ctrl.playShowTween();
                    ctrl.SetMode();
                }
			}

			if( Instance.sceneLoadBlocker != null ) {
				Instance.sceneLoadBlocker.SetActive( false );
			}
		}
	}
}
