using Planet.Enums;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Particle {
    /// <summary>
    /// Pooled torch particle, spawned under the Torch pool container.
    /// </summary>
    public class TorchParticle : Particle, ITorchParticle {
        public TorchParticle([Resource("Prefabs/Particles/TorchParticle", ScenePath = "ParticlePoolContainer/Torch")]
                             TestableGameObject obj)
            : base(obj) {
        }

        public override ParticleType ParticleType {
            get { return ParticleType.Torch; }
        }
    }
}
