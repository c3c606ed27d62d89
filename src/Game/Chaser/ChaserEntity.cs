using UnityEngine;

namespace Game.Chaser
{
    /// <summary>
    /// A piece on the grid: the enemy itself and the base of the player and the obstacles. An
    /// enemy walks movePower cells a turn.
    /// </summary>
    public class ChaserEntity : MonoBehaviour
    {
        public ChaserCellData livingCellData;
        public int movePower = 1;
        public int remainingMoves;

        public bool consumeRemainingMoves()
        {
            if (remainingMoves <= 0)
            {
                return false;
            }
            remainingMoves--;
            return true;
        }

        public void resetRemainingMoves()
        {
            remainingMoves = movePower;
        }

        public void stackMovePower(ChaserEntity _other)
        {
            movePower += _other.movePower;
        }

        public void updateRemainingMoves(int _moves)
        {
            remainingMoves = _moves;
        }

        public void Die()
        {
            Destroy(gameObject);
        }
    }
}
