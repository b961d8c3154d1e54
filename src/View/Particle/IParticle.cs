/*
 * Poolable particle effect that exposes its particle systems, type and destroyed state, with a
 * settable position and a write-only integer rotation.
 */
using Planet.Enums;
using Planet.Tools.Pool;

using Uniject;

using UnityEngine;

namespace Planet.View.Particle
{
    public interface IParticle : ITestableComponent, IPoolable
    {
        ParticleSystem[] ParticleSystems { get; }
        ParticleType ParticleType { get; }
		Vector3 Position { get; set; }
		int Rotation { set; }
		bool IsDestroyed { get; }
    }
}
