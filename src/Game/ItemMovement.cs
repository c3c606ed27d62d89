/*
 * Gives a falling object a random downward speed when it starts and destroys it once it leaves the
 * play area, that is when its x is beyond ±7 or its y drops below -10.
 */
using UnityEngine;

namespace Game
{
    public class ItemMovement : MonoBehaviour
    {

        public const float SPAWN_POSITION = 6;
        public const float OUT_OF_BOUND_POSITION = 7f;
        public const float OUT_OF_BOUND_Y_POSITION = -10f;

        public float minSpeed = 3;
        public float maxSpeed = 8;

        void Start()
        {
            Rigidbody2D _rigidbody = gameObject.GetComponent<Rigidbody2D>();
            if (_rigidbody != null)
            {
                // Speeds are read in Start, so changes made right after Instantiate, such as the
                // tutorial obstacles dividing them by 3, still apply.
                float velYParam = Random.Range(minSpeed, maxSpeed);
                _rigidbody.velocity = new Vector2(0, -velYParam);
            }
        }

        void Update()
        {
            if (Mathf.Abs(transform.position.x) > OUT_OF_BOUND_POSITION)
            {
                Destroy(gameObject);
            }
            else if (transform.position.y < OUT_OF_BOUND_Y_POSITION)
            {
                Destroy(gameObject);
            }
        }
    }
}
