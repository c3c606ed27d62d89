/*
 * Resets the world rotation to identity every frame, so the object never turns with its parent.
 */
using UnityEngine;

namespace Util {
    public class IgnoreRotationComponent : MonoBehaviour {
        void Update() {
            transform.rotation = Quaternion.identity;
        }
    }
}
