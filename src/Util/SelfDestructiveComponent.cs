/*
 * Destroys its object lifeTime seconds after Start. A value of zero or less keeps the object
 * alive.
 */
using UnityEngine;

namespace Util {
    public class SelfDestructiveComponent : MonoBehaviour {
        public float lifeTime;

        void Start() {
            if (lifeTime > 0)
                Destroy(gameObject, lifeTime);
        }
    }
}
