using UnityEngine;

namespace Game.Chaser
{
    /// <summary>
    /// Sits on the root of a level prefab.
    /// </summary>
    public class ChaserLevelData : MonoBehaviour
    {
        public string levelCode;
        public int skips;
        public int startingMoves;
        public int movesStar2;
        public int movesStar3;
    }
}
