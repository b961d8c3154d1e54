/*
 * A particle effect loaded from the furnace particle prefab, reporting ParticleType.Furnace as its
 * kind.
 */
using Planet.Enums;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Particle {
    public class FurnaceParticle : Particle, IFurnaceParticle {
        public FurnaceParticle([Resource("Prefabs/Particles/FurnaceParticle", ScenePath = "ParticlePoolContainer/Furnace")]
                               TestableGameObject obj)
            : base(obj) {
        }

        public override ParticleType ParticleType {
            get { return ParticleType.Furnace; }
        }
    }
}
