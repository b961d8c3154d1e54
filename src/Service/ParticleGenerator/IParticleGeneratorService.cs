/*
 * Declares its own Dispose without extending IDisposable, so a using statement cannot dispose it;
 * call Dispose directly.
 */
namespace Planet.Service.ParticleGenerator
{
    public interface IParticleGeneratorService
    {
        void Activate();
        void Deactivate();
        void Dispose();
    }
}
