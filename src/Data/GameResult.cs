/*
 * Holds an immutable record of one finished play, plus a static slot, Last, for the most recent
 * one.
 */
namespace Data {
    public class GameResult {
		
		public static GameResult Last;


		public string levelCode { get; private set; }
		public int score { get; private set; }
		public float playDuration { get; private set; }
		public bool isCleared { get; private set; }
		
		public GameResult( string _levelCode, int _score, float _time, bool _succeed ) {
			score = _score;
			playDuration = _time;
			levelCode = _levelCode;
			isCleared = _succeed;
		}

		/// <summary>
		/// Its parameter order (success, then time) differs from the constructor's (time, then
		/// success); the call here swaps them back.
		/// </summary>
		public static void recordLastGame( string _levelCode, int _score, bool _succeed, float _playTime ) {
			Last = new GameResult( _levelCode, _score, _playTime, _succeed );
		}

        public override string ToString() {
			return string.Format( "[GameResult: levelCode={0}, score={1}, playDuration={2}, isCleared={3}]", levelCode, score, playDuration, isCleared );
		}

	} 
}
