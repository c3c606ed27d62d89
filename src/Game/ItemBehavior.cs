using Game.FX;
using UnityEngine;

namespace Game
{

    /**
     * This component is used to manage behaviors specific to
     * point accrual in a level, such as collision and removal
     * after it has been collected.
     */
    public class ItemBehavior : MonoBehaviour
    {
        /// <summary>
        /// order is passed to increaseScore. idx decides when the item becomes collectable.
        /// </summary>
        [SerializeField] private int order;
        public int idx = 0;

        /**
         * An optional particle system component. If the score particle field
         * references a valid component, particles will be emitted and unlinked
         * from the force-field around the level item when it has been collected.
         */
        public FusedParticle particlePart;

        /** An optional sprite node that will spawn at the same time as fluid particles when the item is collected. */
        public GameObject destroyFX;

        public Rigidbody2D rigid;
        public SpriteRenderer spr;

        public int Order => order;

        public string obtainSoundKey;

        public float scaleMin = 0.7f;
        public float scaleMax = 1.3f;

        void Start()
        {
            // Each item gets a uniform random scale between scaleMin and scaleMax, 0.7 to 1.3 by
            // default.
            transform.localScale = Vector3.one * Random.Range(scaleMin, scaleMax);

            SetActivation(0);
        }

        public void SetActivation(int _iCnt)
        {
            // An item with idx 0 is never dimmed or disabled.
            if (0 == idx) return;
            // Example: an item with idx 3 becomes hittable once 3 points are scored. Before that
            // it is half transparent and has no physics.
            if (idx <= _iCnt)
            {
                spr.color = new Color(1, 1, 1, 1);
                rigid.simulated = true;
            }
            else
            {
                spr.color = new Color(1, 1, 1, 0.5f);
                rigid.simulated = false;
            }
        }

        /**
         * Check for a collision on the same physics layer. If the player
         * has been hit by this, increase the player's score and remove the
         * item from the component parent.
         **/
        void OnTriggerEnter2D(Collider2D _other)
        {
            processCollision(_other);
        }

        void OnCollisionEnter2D(Collision2D _other)
        {
            processCollision(_other.collider);
        }

        /**
         * Called by child instance once a collision has been detected.
         */
        void processCollision(Collider2D _other)
        {
            // Hits after clear or game over are ignored.
            if (GameControl.isPlaying())
            {
                var p = _other.gameObject.GetComponent<PlayerBehavior>();
                if (p != null)
                {
                    p.increaseScore(1, Order);
                    ELNOVO.Manager.SoundMgr.SFX(obtainSoundKey);

                    if (destroyFX != null)
                    {
                        Instantiate(destroyFX, transform.position, Quaternion.identity);
                    }

                    destroySelf();
                }
            }
        }

        void destroySelf()
        {
            if (particlePart != null)
            {
                // The particles are moved to the parent before Destroy so they outlive the item
                // and end after fuseTime.
                particlePart.transform.SetParent(transform.parent);
                particlePart.destroyIn(particlePart.fuseTime);
            }

            Destroy(gameObject);
        }
    }
}
