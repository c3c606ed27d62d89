/*
 * isDeath decides on wake whether the wall is a trigger. As a trigger, a player entering it ends
 * the game. Otherwise it acts as a solid wall, and this trigger callback is not raised for it.
 */
using UnityEngine;

namespace Game
{
    public class WallObstacle : MonoBehaviour
    {
        [SerializeField] private Collider2D wallCollider;
        [SerializeField] private bool isDeath;
        
        void Awake()
        {
            wallCollider.isTrigger = isDeath;
        }
        
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                PlayerBehavior playerBehavior = other.gameObject.GetComponent<PlayerBehavior>();
                GameControl.gameOver(playerBehavior, true);
            }
        }
    }
}
