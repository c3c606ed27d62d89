using UnityEngine;

namespace Game.Chaser
{
    /// <summary>
    /// One cell of the grid. inhabitant is the piece standing on it, obstacleInhabitant the
    /// obstacle placed on it; neighbors are the cells a piece can step to from here.
    /// </summary>
    public class ChaserCellData : MonoBehaviour
    {
        public ChaserEntity inhabitant;
        public ChaserEntity obstacleInhabitant;
        public ChaserCellData[] neighbors = new ChaserCellData[0];
    }
}
