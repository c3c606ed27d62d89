/*
 * Paddle that breaks apart after the player has left it a set number of times. SetCount restores
 * the whole paddle and stores the count; each exit that follows a recorded entry lowers it, and an
 * exit with count 1 or less swaps the whole paddle for its loose pieces. E.g. SetCount(3): the
 * first two exits bring the count to 1, and the third collapses it.
 */
using UnityEngine;

namespace Game
{
    public class BreakingGamePaddle : GamePaddle
    {
        [SerializeField] private GameObject uncollapsedPaddle;
        [SerializeField] private GameObject[] collapsedPaddles;

        private int count;
        /// <summary>
        /// Set on entry so an exit only counts after a matching entry.
        /// </summary>
        private bool isPlayerInTrigger;

        public void SetCount(int _count)
        {
            count = _count;
            // Each level starts with the paddle whole again.
            uncollapsedPaddle.SetActive(true);
            for (int i = 0; i < collapsedPaddles.Length; i++)
            {
                collapsedPaddles[i].SetActive(false);
                // Pieces are put back under the paddle, since Collapse detaches them.
                collapsedPaddles[i].transform.SetParent(transform);
            }
        }

        private void Collapse()
        {
            uncollapsedPaddle.SetActive(false);
            for (int i = 0; i < collapsedPaddles.Length; i++)
            {
                collapsedPaddles[i].SetActive(true);
                // Detaching leaves the pieces in world space so they no longer follow the paddle.
                collapsedPaddles[i].transform.SetParent(null);
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Player" && !isPlayerInTrigger)
            {
                isPlayerInTrigger = true;
            }
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (other.tag == "Player" && isPlayerInTrigger)
            {
                isPlayerInTrigger = false;
                if (count <= 1)
                {
                    Collapse();
                }
                else
                {
                    count--;
                }
            }
        }
    }
}
