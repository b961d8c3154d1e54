/*
 * Creates a GameObjectPool typed to SoundSourceView, taking no arguments.
 */
namespace Planet.Service.Audio
{
    using View.Audio;
    using Tools.Pool;
    public interface IGameObjectPoolFactory
    {
        GameObjectPool<SoundSourceView> CreateSoundSourcePool();
    }
}
