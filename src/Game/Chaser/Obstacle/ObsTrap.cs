using Game.Chaser;

namespace Game.Obstacle
{
    /// <summary>
    /// Armed once a piece stands on it; its cell collapses when that piece leaves.
    /// </summary>
    public class ObsTrap : ChaserEntity
    {
        bool bArmed;
        bool bRemoved;

        public void SetTrap()
        {
            bArmed = true;
        }

        public bool RemoveCheck()
        {
            return bArmed && !bRemoved;
        }

        public void RemoveRoad()
        {
            bRemoved = true;
            gameObject.SetActive(false);
        }
    }
}
