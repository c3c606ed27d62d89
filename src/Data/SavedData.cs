/*
 * Keeps play statistics and a client ID in the ES2 file "savedData.sav". The file is loaded in the
 * constructor, and each counter update is saved right away.
 */
namespace Data {

	using UnityEngine;

	using System;	

	public class SavedData {
		private static SavedData _instance;

		private const string KEY_SAVE = "savedData.sav";
		
		public long bestScore;

		public long clientID = -1;

		// user activity
		public bool seenTutorial;

		public int executionCount;

		public int playStartCount;

		public int playFinishCount;


		public SavedData() {
			load();
		}

		public static SavedData Instance {
			get {
				if( _instance == null ) {
					_instance = new SavedData();
				}
				return _instance;
			}
			private set {}
		}

		private void load() {
			ES2.Init();
			if( ES2.Exists( KEY_SAVE ) ) {
				// Loads into this same instance, overwriting the fields it has just initialized.
				ES2.Load<SavedData>( KEY_SAVE, this );
				Debug.Log( "Loaded self from disk" );

				Debug.Log( "Best score: " + bestScore );
				Debug.Log( "Execution count: " + executionCount );
				Debug.Log( "Play starts: " + playStartCount );
				Debug.Log( "Play finishes: " + playFinishCount );

			} else {
				// ToFileTimeUtc counts 100 ns ticks, so dividing and multiplying by 10000 zeroes
				// the last four digits, and the random 0–9999 fills them. Example:
				// 133000000012345678 becomes 133000000012340000 + r.
				long fileTime = DateTime.Now.ToFileTimeUtc() / 10000 * 10000;
				clientID = fileTime + UnityEngine.Random.Range( 0, 10000 );
				Debug.Log( "Created new data" );
				save();
			}
			Debug.Log ( "Client ID: " + clientID );
		}

		public void save() {
			ES2.Save( this, KEY_SAVE );
			Debug.Log( "Saved self to disk" );
		}

		public void onAppLaunch() {
			++executionCount;
			save();
		}

		public void onGameStart() {
			++playStartCount;
			save();
		}

		/// <summary>
		/// bestScore only rises, but playFinishCount goes up on every call.
		/// </summary>
		public void onGameOver( GameResult _result ) {
			if( _result.score > bestScore ) {
				bestScore = _result.score;
			}
			++playFinishCount;
			save();
		}
	}
}
