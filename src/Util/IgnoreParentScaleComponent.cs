/*
 * At Start, sets the local scale to the reciprocal of the immediate parent's scale on each axis,
 * cancelling that scale once. A zero axis stays at 1, so a parent scale of (2, 0.5, 0) gives (0.5,
 * 2, 1).
 */
using UnityEngine;

namespace Util {
    public class IgnoreParentScaleComponent : MonoBehaviour {
        void Start() {
            if (transform.parent != null)
                transform.localScale = inverseVector(transform.parent.localScale);
        }

        Vector3 inverseVector(Vector3 _input) {
            Vector3 ret = Vector3.one;
            if (_input.x != 0)
                ret.x = 1 / _input.x;
            if (_input.y != 0)
                ret.y = 1 / _input.y;
            if (_input.z != 0)
                ret.z = 1 / _input.z;
            return ret;
        }
    }
}
