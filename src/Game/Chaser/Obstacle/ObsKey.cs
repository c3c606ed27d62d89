using Game.Chaser;

namespace Game.Obstacle
{
    /// <summary>
    /// Opens the lock with the same Index.
    /// </summary>
    public class ObsKey : ChaserEntity
    {
        public int Index;

        public void Remove()
        {
            livingCellData.obstacleInhabitant = null;
        }
    }
}
