/*
 * Picks a fixed spin step once at Start and applies it on every physics step, so the turning speed
 * follows the fixed timestep.
 */
using UnityEngine;

namespace Util {
    public class SpinRandomizer : MonoBehaviour {
        private Vector3 _actualSpinAngle;

        public Vector3 spinAngleCenter = Vector3.zero;
        public Vector3 spinAngleMinSpread = new Vector3(0f, 0f, 5f);
        public Vector3 spinAngleMaxSpread = new Vector3(0f, 0f, 10f);

        void Start() {
            // For each axis, the step size is drawn between the min and max spread, given a random
            // sign, and added to the center. The defaults give a z step of 5 to 10 degrees in
            // either direction.
            _actualSpinAngle = new Vector3(
                spinAngleCenter.x + (Random.Range(spinAngleMinSpread.x, spinAngleMaxSpread.x) * (Random.Range(0f, 1f) < 0.5f ? -1f : 1f)),
                spinAngleCenter.y + (Random.Range(spinAngleMinSpread.y, spinAngleMaxSpread.y) * (Random.Range(0f, 1f) < 0.5f ? -1f : 1f)),
                spinAngleCenter.z + (Random.Range(spinAngleMinSpread.z, spinAngleMaxSpread.z) * (Random.Range(0f, 1f) < 0.5f ? -1f : 1f)));
        }

        void FixedUpdate() {
            transform.Rotate(_actualSpinAngle);
        }
    }
}
