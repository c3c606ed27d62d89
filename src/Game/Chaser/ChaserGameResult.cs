/*
 * Stores one result for the last finished level: recordLastGame builds a new object from its
 * arguments, keeping _succeed as isCleared and _playTime as playDuration.
 */
namespace Data
{
    /// <summary>
    /// Holds the most recent KGO result, like GameResult.
    /// </summary>
    public class ChaserGameResult
    {
        /// <summary>
        /// Null until recordLastGame first runs, and each later call replaces it.
        /// </summary>
        public static ChaserGameResult Last;

        public string levelCode;
        public int usedMoves;
        public int stars;
        public bool isCleared;
        public float playDuration;

        public static void recordLastGame(string _levelCode, int _usedMoves, int _stars, bool _succeed, float _playTime)
        {
            Last = new ChaserGameResult { levelCode = _levelCode, usedMoves = _usedMoves, stars = _stars, isCleared = _succeed, playDuration = _playTime };
        }
    }
}
