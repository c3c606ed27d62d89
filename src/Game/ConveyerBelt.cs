/*
 * Slides any Player-tagged object staying in this trigger along the belt's right axis at 0.5 units
 * per second.
 */
using UnityEngine;

namespace Game
{
    public class ConveyerBelt : MonoBehaviour
    {
        void OnTriggerStay2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                other.transform.Translate(transform.right * Time.deltaTime * 0.5f, Space.World);
            }
        }
    }
}
