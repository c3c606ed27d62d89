/*
 * A one-use pickup. When a Player-tagged collider enters it, the player grows or shrinks by
 * PlayerBehavior's factor of 1.5, and the pickup destroys itself.
 */
using UnityEngine;

namespace Game
{
    public class SizeShifter : MonoBehaviour
    {
        public enum SIZE_SHIFT_TYPE
        {
            GROW,
            SHRINK
        }

        [SerializeField] private SIZE_SHIFT_TYPE sizeShiftType;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Player")
            {
                // The PlayerBehavior has to sit on the same object as the entering collider.
                var playerBehavior = other.GetComponent<PlayerBehavior>();
                
                if (sizeShiftType == SIZE_SHIFT_TYPE.GROW)
                {
                    playerBehavior.Grow();
                }
                else
                {
                    playerBehavior.Shrink();
                }
                
                Destroy(this.gameObject);
            }
        }
    }
}
