/*
 * Poolable view exposing an AudioSource and a Play method that returns a float.
 */
namespace Planet.View.Audio
{
    using Planet.Tools.Pool;
    using UnityEngine;
   
    public interface ISoundSourceView : IPoolable
    {
        AudioSource Source { get; }
        /// <summary>
        /// Argument order differs from IAudioService.PlaySoundAudioClip: here isLoop comes before
        /// volume.
        /// </summary>
        float Play(AudioClip clip, bool isLoop = false, float volume = 1.0f, float pitch = 1f);
    }
}
