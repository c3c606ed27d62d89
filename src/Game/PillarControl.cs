/*
 * Drives a pillar's rigidbody up and down between two limits, which drift together along a sine
 * wave. onFixedUpdate must be called by an owner each physics step. Touch input reverses the
 * pillar's resting direction, and it holds only while touches keep arriving. invertControl swaps
 * which way is resting and which way is touched.
 */
using UnityEngine;

namespace Game
{
    public class PillarControl : MonoBehaviour
    {
        [SerializeField] private PipeHandler pipeHandler;
        
        public Transform pillarObject;
        public Rigidbody2D pillarRigidbody;

        public Vector2 upperVelocity = new Vector2(0, 5);
        public Vector2 lowerVelocity = new Vector2(0, -5);
        public bool invertControl = false;
        public int touchFadeoutDuration = 2;

        public float upperPillarLimit = 4;
        public float lowerPillarLimit = -4;

        public float pillarMaxFluctuation = 0.2f;

        public float fluctuationPeriod = 2;

        public float fluctuationTimeOffset = 0;

        public float fluctuationValue = 0;

        /// <summary>
        /// Set by onTouchInput and cleared in onFixedUpdate once _touchSustain runs out.
        /// </summary>
        private bool _isTouching;

        /// <summary>
        /// Counts the onFixedUpdate calls left before a touch is considered released.
        /// </summary>
        private int _touchSustain;

        private float _currentPillarFluctuation;

        void Start()
        {
            // Starting at the offset puts pillars with different offsets out of phase.
            fluctuationValue = fluctuationTimeOffset;
        }

        public void onTouchInput()
        {
            _isTouching = true;
            // Each input refreshes the countdown, so a steady stream of touches keeps the pillar
            // in its touched direction.
            _touchSustain = touchFadeoutDuration;
        }

        public void setRevers()
        {
            invertControl = ELNOVO.Global.GLOBAL.bRevers;
        }

        /// <summary>
        /// Places the pillar at the end it moves toward with no touch: the top normally, the bottom
        /// when inverted. Its velocity is cleared.
        /// </summary>
        public void setFirstPosition()
        {
            float yPos = 0;
            if (!invertControl)
            {
                yPos = getMaxPillarLimit();
            }
            else
            {
                yPos = getMinPillarLimit();
            }

            var position = new Vector2(pillarRigidbody.position.x, yPos);
            pillarRigidbody.position = position;
            pillarRigidbody.velocity = Vector2.zero;
        }

        public void SetPipe()
        {
            // The pipe is red when both limits are equal, so the pillar cannot travel. It sits at
            // the lower limit.
            pipeHandler.Init(lowerPillarLimit, (upperPillarLimit == lowerPillarLimit));
        }

        private void setFluctuation()
        {
            fluctuationValue += Time.fixedDeltaTime;
            // The phase advances by fixedDeltaTime each step. With period 2, amplitude 0.2 and
            // offset 0, after 0.5 s this gives sin(pi/2) * 0.2 = +0.2. fluctuationPeriod must be
            // nonzero.
            _currentPillarFluctuation = Mathf.Sin(fluctuationValue * Mathf.PI * 2f / fluctuationPeriod) * pillarMaxFluctuation;
        }

        private float getMaxPillarLimit()
        {
            return upperPillarLimit + _currentPillarFluctuation;
        }

        private float getMinPillarLimit()
        {
            return lowerPillarLimit + _currentPillarFluctuation;
        }

        public void onFixedUpdate()
        {
            setFluctuation();
            if (_isTouching)
            {
                // Without inversion, touching moves the pillar down (lowerVelocity) and releasing
                // moves it up.
                pillarRigidbody.velocity = invertControl ? upperVelocity : lowerVelocity;
            }
            else
            {
                pillarRigidbody.velocity = invertControl ? lowerVelocity : upperVelocity;
            }

            // The pillar is snapped only when it is past a limit and still moving outward. For
            // example, an upper limit of 4 plus a 0.1 drift gives 4.1; a pillar at 4.3 moving up
            // is set to 4.1 and stopped.
            if ((pillarRigidbody.position.y <= getMinPillarLimit() && pillarRigidbody.velocity.y < 0)
                || (pillarRigidbody.position.y >= getMaxPillarLimit() && pillarRigidbody.velocity.y > 0))
            {
                float yPos = Mathf.Clamp(pillarRigidbody.position.y, getMinPillarLimit(), getMaxPillarLimit());
                var position = new Vector2(pillarRigidbody.position.x, yPos);
                pillarRigidbody.position = position;
                pillarRigidbody.velocity = Vector2.zero;
            }

            // With touchFadeoutDuration 2, one input gives two steps at the touched velocity.
            // _isTouching turns off at the end of the second step, so the third step uses the
            // release velocity.
            _touchSustain--;
            if (_touchSustain <= 0)
            {
                _isTouching = false;
            }
        }
    }
}
