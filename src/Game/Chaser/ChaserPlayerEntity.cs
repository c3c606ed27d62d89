/*
 * Adds the player's own visuals to the grid piece: gBody is hidden on WarpStart and GameOver and
 * shown again on WarpEnd, while tAddMove shows moves gained.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.Chaser
{
    public class ChaserPlayerEntity : ChaserEntity
    {
        public GameObject gBody;
        public Text tAddMove;

        /// <summary>
        /// Shows the moves gained by eating, for example "+2".
        /// </summary>
        public void AddMove(int _moves)
        {
            // The count is not checked, so 0 shows "+0" and -1 shows "+-1".
            tAddMove.text = "+" + _moves;
        }

        public void WarpStart()
        {
            gBody.SetActive(false);
        }

        public void WarpEnd()
        {
            gBody.SetActive(true);
        }

        public void GameOver()
        {
            gBody.SetActive(false);
        }
    }
}
