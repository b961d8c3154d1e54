// Stand-in for the Unity engine (UnityEngine): AudioClip, AudioSource and AudioListener; nothing is heard. See README.md.
using System;

namespace UnityEngine
{
    /// <summary>A sound clip (silent here) with its length in seconds.</summary>
    public class AudioClip : Object
    {
        /// <summary>Length of the placeholder clip that Resources gives for an absent one.</summary>
        internal const float BlankLength = 1f;

        internal AudioClip(float length)
        {
            this.length = length;
        }

        public float length { get; }
    }

    /// <summary>Plays a clip: it keeps what it plays and for how long, on the host's frame clock.</summary>
    public class AudioSource : Behaviour
    {
        private bool _playing;
        private float _startedAt;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float pitch { get; set; } = 1f;

        public float volume { get; set; } = 1f;

        /// <summary>Whether the clip is still sounding: looping, or started less than its length (over the pitch) ago.</summary>
        public bool isPlaying
        {
            get
            {
                return _playing && clip != null && (loop || Time.realtimeSinceStartup - _startedAt < clip.length / Math.Max(Math.Abs(pitch), 1e-6f));
            }
        }

        public void Play()
        {
            _playing = true;
            _startedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            _playing = false;
        }
    }

    /// <summary>The ears of the scene; pausing or muting it is kept.</summary>
    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }

        public static float volume { get; set; } = 1f;
    }
}
