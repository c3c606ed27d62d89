/*
 * Schedules destruction of its GameObject after the given delay. The public fuseTime is not read
 * in this class.
 */
using UnityEngine;

namespace Game.FX
{
    public class FusedObject : MonoBehaviour
    {
        public float fuseTime = 1f;

        public virtual void destroyIn(float _fuseTime)
        {
            Destroy(gameObject, _fuseTime);
        }
    }
}
