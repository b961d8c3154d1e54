/*
 * Base class for pooled particle effects. It exposes the effect's particle systems, its position,
 * and a rotation about the vertical axis. The pool hooks enable the effect on retrieval, and on
 * return clear and stop each system before disabling it. Both hooks do nothing once the object is
 * destroyed.
 */
using Planet.Enums;
using Planet.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Particle {
    public abstract class Particle : TestableComponent, IParticle {
        [Specify("")]
        private UnityEngine.ParticleSystem[] _particleSystems;

        public abstract ParticleType ParticleType { get; }
        protected Particle(TestableGameObject obj) : base(obj) {}

        public UnityEngine.ParticleSystem[] ParticleSystems {
            get { return _particleSystems; }
        }

        public Vector3 Position {
            get { return Obj.Transform.Position; }
            set { Obj.Transform.Position = value; }
        }

        public int Rotation {
            // Only the Y angle is set, in degrees; X and Z are reset to 0.
            set { Obj.Transform.Rotation = Quaternion.Euler(0, value, 0); }
        }

        public bool IsDestroyed {
            get { return Obj.destroyed; }
        }

        public void OnGetFromPool() {
            if (IsDestroyed)
                return;

            Enabled = true;
        }

        public void OnPutToPool() {
            if (IsDestroyed)
                return;

            // Each system is cleared and stopped, so a reused effect starts with no leftover
            // particles.
            for (var i = 0; i < _particleSystems.Length; i++)
            {
                _particleSystems[i].Clear();
                _particleSystems[i].Stop();
            }

            Enabled = false;
        }
    }
}
