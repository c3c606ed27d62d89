/*
 * A portal trigger that passes Player-tagged enter and exit events to its OnEnter and OnExit
 * subscribers. It can also show an in or out particle effect. Each call first switches off both
 * effect objects, then switches on the chosen one, and before that it stops the MEC coroutines
 * tagged with this portal's name.
 */
using System;
using System.Collections.Generic;
using MEC;
using UnityEngine;

namespace Game
{
    public class Portal : MonoBehaviour
    {
        [SerializeField] private ParticleSystem inEffect = null;
        [SerializeField] private ParticleSystem outEffect = null;

        public Action<Portal, Transform> OnEnter;
        public Action<Portal> OnExit;

        private string coroutineName;

        private void OnEnable()
        {
            // The instance id makes the tag differ between portals, so KillCoroutines only stops
            // this portal's coroutines. It is built on enable, before the effect methods use it.
            coroutineName = $"PORTAL_WAIT_COROUTINE_{gameObject.GetInstanceID()}";
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                if (OnEnter != null)
                {
                    OnEnter(this, other.transform);
                }
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                if (OnExit != null)
                {
                    OnExit(this);
                }
            }
        }

        public void ShowInEffect()
        {
            Timing.KillCoroutines(coroutineName);
            
            // Both effects are switched off first, so the chosen one is switched on fresh even if
            // it was already active.
            if (inEffect.gameObject.activeSelf)
            {
                inEffect.gameObject.SetActive(false);
            }

            if (outEffect.gameObject.activeSelf)
            {
                outEffect.gameObject.SetActive(false);
            }
            
            inEffect.gameObject.SetActive(true);
        }

        public void ShowOutEffect()
        {
            Timing.KillCoroutines(coroutineName);
            
            if (inEffect.gameObject.activeSelf)
            {
                inEffect.gameObject.SetActive(false);
            }

            if (outEffect.gameObject.activeSelf)
            {
                outEffect.gameObject.SetActive(false);
            }
            
            outEffect.gameObject.SetActive(true);
        }

        /// <summary>
        /// If the effect is playing, this waits one frame only, not until the effect finishes. Then
        /// it deactivates the effect object.
        /// </summary>
        private IEnumerator<float> CoWaitForEffect(ParticleSystem effect)
        {
            if (effect.isPlaying)
            {
                yield return Timing.WaitForOneFrame;
            }

            effect.gameObject.SetActive(false);
        }
    }
}
