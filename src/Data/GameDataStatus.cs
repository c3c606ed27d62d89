/*
 * Loads saved sound settings into SoundMgr and records an app launch in SavedData. It also writes
 * SoundMgr's current settings back to "soundSettings.cfg" through ES2.
 */
namespace Data {
    using ELNOVO.Global;
    using ELNOVO.Manager;

    using LitJson;

	using UnityEngine;

	public class GameDataStatus {

		private static GameDataStatus _instance;
		/// <summary>
		/// Created lazily on first access; there is no MonoBehaviour behind it.
		/// </summary>
		public static GameDataStatus Instance {
			get {
				if( _instance == null ) {
					_instance = new GameDataStatus();
				}
				return _instance;
			}
			private set {}
		}

		public void init() {

			Debug.Log( "GameDataStatus init" );

			readFromSavedData();
		}

		public void readFromSavedData() {
			Debug.Log("readFromSavedData 0");
			if (ELNOVO.Manager.SoundMgr.Inst != null)
            {
				Debug.Log("readFromSavedData 1");
				// SoundMgr.Init receives null when the file does not exist.
				SoundSettings loadedSettings = null;
				if (ES2.Exists( "soundSettings.cfg" ))
				{
					Debug.Log("readFromSavedData 2");
					loadedSettings =  ES2.Load<SoundSettings> ( "soundSettings.cfg" );
					Debug.Log ( "Loaded sound settings" );
				} 
				else 
				{
					Debug.Log ( "Sound settings not found" );
				}
				ELNOVO.Manager.SoundMgr.Inst.Init( loadedSettings );
			}
			
			// Runs even without a SoundMgr. The first SavedData access loads or creates the save
			// file, and each call adds one to executionCount and saves.
			SavedData.Instance.onAppLaunch();
		}

		/// <summary>
		/// Does nothing, and logs nothing, when there is no SoundMgr.
		/// </summary>
		public void saveSoundSettings() {
			if( ELNOVO.Manager.SoundMgr.Inst != null ) {
				if( ELNOVO.Manager.SoundMgr.Inst.settings != null) {
					ES2.Save( ELNOVO.Manager.SoundMgr.Inst.settings, "soundSettings.cfg" );
					Debug.Log ( "Saved sound settings" );
				} else {
					Debug.Log ( "Sound settings was null, save failed" );
				}
			}
		}

	}
}
