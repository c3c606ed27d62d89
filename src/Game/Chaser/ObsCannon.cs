using UnityEngine;

namespace Game.Chaser
{
    /// <summary>
    /// Fires along Direction at the end of each turn.
    /// </summary>
    public class ObsCannon : ChaserEntity
    {
        [SerializeField] ChaserGameControl.Direction direction = ChaserGameControl.Direction.RIGHT;
        public ChaserGameControl.Direction Direction { get { return direction; } }

        public void SetDirection(ChaserGameControl.Direction _direction)
        {
            direction = _direction;
        }
    }
}
