/*
 * Each obstacle gets a random size when the level starts. Obstacles with a nonzero idx are shown
 * solid and colliding, or faded and non-colliding, depending on an activation count. If the player
 * touches one while the game is playing, the game ends and the obstacle destroys itself. Its
 * particle part and destroy effect are left behind.
 */
using UnityEngine;
using Game.FX;

namespace Game
{
    public class ObstacleBehavior : MonoBehaviour
    {
        public int idx;

        public float scaleMin = 0.7f;

        public float scaleMax = 1.3f;

        public FusedParticle particlePart;

        public GameObject destroyFX;

        public Rigidbody2D rigid;

        public SpriteRenderer spr;
        
        void Start()
        {
            // The scale is uniform on all axes, picked between scaleMin and scaleMax, e.g. 0.7 to
            // 1.3.
            transform.localScale = Vector3.one * Random.Range(scaleMin, scaleMax);

            // Every obstacle with idx above zero starts faded and not simulated until
            // SetActivation is called with a count that reaches its idx.
            SetActivation(0);
        }

        /// <summary>
        /// An idx of 0 leaves the obstacle as authored. Otherwise the obstacle becomes active once
        /// idx &lt;= _iCnt: idx 2 is active at a count of 3 and inactive at a count of 1.
        /// </summary>
        public void SetActivation(int _iCnt)
        {
            if(idx == 0)
            {
                return;
            }
            if(idx <= _iCnt)
            {
                spr.color = new Color(0, 0, 0, 1);
                rigid.simulated = true;
            }
            else
            {
                spr.color = new Color(0, 0, 0, 0.5f);
                rigid.simulated = false;
            }
        }

        void OnTriggerEnter2D(Collider2D _other)
        {
            if (GameControl.isPlaying())
            {
                PlayerBehavior playerBehavior = _other.gameObject.GetComponent<PlayerBehavior>();
                if (playerBehavior != null)
                {
                    GameControl.gameOver(playerBehavior, true);
                    destroySelf();
                }
            }
        }

        void destroySelf()
        {
            if (particlePart != null)
            {
                // The particle part is moved to the obstacle's parent so that destroying this
                // object does not take it along. It then removes itself after its own fuseTime.
                particlePart.transform.SetParent(this.transform.parent);
                particlePart.destroyIn(particlePart.fuseTime);
            }
            if (destroyFX != null)
            {
                GameObject.Instantiate(destroyFX, this.transform.position, Quaternion.identity);
            }
            Destroy(this.gameObject);
        }
    }
}
