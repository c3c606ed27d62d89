/*
 * At Start, sets the world rotation to Euler angles drawn uniformly within ±rotationSpread around
 * rotationCenter on each axis. With the defaults, only z varies, anywhere from -180 to 180
 * degrees.
 */
using UnityEngine;

namespace Util {
    public class RotationRandomizer : MonoBehaviour {
        public Vector3 rotationCenter = Vector3.zero;
        public Vector3 rotationSpread = new Vector3(0f, 0f, 180f);

        void Start() {
            Vector3 randomEuler = new Vector3(
                rotationCenter.x + Random.Range(-rotationSpread.x, rotationSpread.x),
                rotationCenter.y + Random.Range(-rotationSpread.y, rotationSpread.y),
                rotationCenter.z + Random.Range(-rotationSpread.z, rotationSpread.z));
            transform.rotation = Quaternion.Euler(randomEuler);
        }
    }
}
