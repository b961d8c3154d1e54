/*
 * Hands out torch, furnace and lava particle objects from three separate pools and takes them
 * back, routing each returned particle to its pool by its ParticleType. ParticleProperty holds a
 * particle's position, rotation and type.
 */
using System;
using Ninject;
using Planet.Enums;
using Planet.Tools.Pool;
using Planet.View.Particle;
using UnityEngine;

namespace Planet.Model.Particles
{
    public class ParticleFactory : IParticleFactory
    {
        readonly GameObjectPool<ITorchParticle> _torchParticlePool;
        readonly GameObjectPool<IFurnaceParticle> _furnaceParticlePool;
        readonly GameObjectPool<ILavaParticle> _lavaParticlePool;

        public ParticleFactory(IKernel kernel)
        {
            _torchParticlePool = new GameObjectPool<ITorchParticle>(kernel, 0, 20);
            _furnaceParticlePool = new GameObjectPool<IFurnaceParticle>(kernel, 0, 20);
            _lavaParticlePool = new GameObjectPool<ILavaParticle>(kernel, 0, 20);
        }

        /// <summary>
        /// Each Create method takes an object from its own pool; it should come back through
        /// PutToCache for the pool to reuse it.
        /// </summary>
        public IParticle CreateTorchParticle()
        {
            return _torchParticlePool.Get();
        }
        public IParticle CreateFurnaceParticle()
        {
            return _furnaceParticlePool.Get();
        }
        public IParticle CreateLavaParticle()
        {
            return _lavaParticlePool.Get();
        }

        public void PutToCache(IParticle particle)
        {
            // ParticleType decides both the pool and the cast. An object whose type does not match
            // its interface throws InvalidCastException, and a type outside the three cases throws
            // ArgumentOutOfRangeException.
            switch (particle.ParticleType)
            {
                case ParticleType.Torch:
                    _torchParticlePool.Put((ITorchParticle)particle);
                    break;
                case ParticleType.Furnace:
                    _furnaceParticlePool.Put((IFurnaceParticle)particle);
                    break;
                case ParticleType.Lava:
                    _lavaParticlePool.Put((ILavaParticle)particle);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    public class ParticleProperty
    {
        public ParticleProperty()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, which used alone leaves all three values at
        /// their defaults.
        /// </summary>
        public ParticleProperty(Vector3 position, int rotation, ParticleType type)
            : this()
        {
            Position = position;
            Rotation = rotation;
            Type = type;
        }

        public Vector3 Position { get; private set; }

        public int Rotation { get; private set; }

        public ParticleType Type { get; private set; }
    }
}
