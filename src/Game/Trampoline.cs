/*
 * While a Player-tagged collider stays in the trigger, each physics step pushes it along the
 * trampoline's local up direction, scaled by yforce. A tilted trampoline therefore also pushes
 * sideways.
 */
using UnityEngine;

namespace Game
{
    public class Trampoline : MonoBehaviour
    {
        [SerializeField] private float yforce = 3;

        private Vector2 upwardForce;

        void OnTriggerStay2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                upwardForce = transform.up * yforce;

                other.GetComponent<Rigidbody2D>().AddForce(upwardForce);
            }
        }
    }
}
