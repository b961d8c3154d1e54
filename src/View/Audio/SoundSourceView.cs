/*
 * Wraps the AudioSource on a pooled prefab instance. Play applies the settings and starts the
 * clip, and going back to the pool stops playback, so a reused instance never carries on the
 * previous sound.
 */
namespace Planet.View.Audio
{
    using Planet.Tools.Pool;

    using UnityEngine;

    using Uniject;
    using Uniject.Impl;

    public class SoundSourceView : TestableComponent, IPoolable, ISoundSourceView
    {
        private AudioSource _source;

        public SoundSourceView([Resource("Prefabs/SoundSource", ScenePath = "AudioPoolContainer")] TestableGameObject obj) : base(obj)
        {
        }

        public AudioSource Source
        {
            // The AudioSource is found on the underlying Unity GameObject on first use and then
            // cached. The cast requires Obj to be a UnityGameObject.
            get { return _source ?? (_source = ((UnityGameObject)Obj).obj.GetComponent<AudioSource>()); }
        }

        public void OnGetFromPool()
        {
        }

        /// <summary>
        /// The returned value is the clip's own length in seconds, not scaled by pitch.
        /// </summary>
        public float Play(AudioClip clip, bool isLoop = false, float volume = 1f, float pitch = 1f)
        {
            Source.volume = volume;
            Source.loop = isLoop;
            Source.pitch = pitch;
            Source.clip = clip;
            Source.Play();
            return clip.length;
        }
        public void OnPutToPool()
        {
            Source.Stop();
        }
    }
}
