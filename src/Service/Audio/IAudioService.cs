/*
 * Plays, pauses, resumes and stops sounds, with per-clip stop and IsPlaying checks keyed by
 * AudioClip.
 */
namespace Planet.Service.Audio
{
    using UnityEngine;
    public interface IAudioService
    {
        /// <summary>
        /// Volume is required; loop, delay and pitch default to false, 0 and 1, and a float is
        /// returned.
        /// </summary>
        float PlaySoundAudioClip(AudioClip clip, float volume, bool isLoop = false, float delay = 0f, float pitch = 1f);
        void PlaySounds();
        void PauseSounds();
        void ResumeSounds();
        void StopAudioClip(AudioClip clip);
        void StopSounds();
        bool IsPlaying(AudioClip clip);
    }
}
