using Game.Chaser;

namespace Game.Obstacle
{
    /// <summary>
    /// One of a pair of warps; the controller sends the player to the other one.
    /// </summary>
    public class ObsWarp : ChaserEntity
    {
    }
}
