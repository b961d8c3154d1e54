/*
 * Creates torch, furnace and lava particles as IParticle, and takes particles back through
 * PutToCache.
 */
namespace Planet.Model.Particles
{
    using Planet.View.Particle;

    public interface IParticleFactory
    {
        IParticle CreateTorchParticle ();
        IParticle CreateFurnaceParticle ();
        IParticle CreateLavaParticle ();
        void PutToCache(IParticle particle);
    }
}
