/*
 * A FusedObject that first sets the emission rate of every child ParticleSystem to zero before its
 * destruction is scheduled. Particles already emitted can then play out during the fuse instead of
 * vanishing at once. The systems are collected once in Awake.
 */
using UnityEngine;

namespace Game.FX
{
    public class FusedParticle : FusedObject
    {
        private ParticleSystem[] _particles;

        private void Awake()
        {
            _particles = gameObject.GetComponentsInChildren<ParticleSystem>();
        }

        public override void destroyIn(float _fuseTime)
        {
            foreach (ParticleSystem p in _particles)
                stopParticle(p);
            base.destroyIn(_fuseTime);
        }

        private void stopParticle(ParticleSystem _p)
        {
            // The emission module and its rate curve are value copies, so the changed rate must be
            // assigned back for the change to take effect.
            var emission = _p.emission;
            var rate = emission.rate;
            rate.constantMin = 0f;
            rate.constantMax = 0f;
            emission.rate = rate;
        }
    }
}
