// Stand-in for the Unity engine (UnityEngine): ParticleSystem, Animation and Animator; they keep their state. See README.md.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A particle emitter: it counts the particles emitted since the last Clear.</summary>
    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;

        public float duration { get; set; } = 5f;

        public bool isPlaying { get; private set; }

        public int particleCount { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Emit(int count)
        {
            particleCount += count;
        }

        public void Clear()
        {
            particleCount = 0;
        }
    }

    /// <summary>The settings of one clip of an <see cref="Animation"/>.</summary>
    public class AnimationState
    {
        internal AnimationState(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public WrapMode wrapMode { get; set; }

        public int layer { get; set; }
    }

    /// <summary>Plays named clips (legacy animation): it keeps the clip playing and each clip's state.</summary>
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        /// <summary>The clip last played and not stopped, or null.</summary>
        public string playing { get; private set; }

        /// <summary>The state of a clip (made on first use: the clips are absent here).</summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!_states.TryGetValue(name, out AnimationState state))
                    _states[name] = state = new AnimationState(name);
                return state;
            }
        }

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public void CrossFade(string animation)
        {
            playing = animation;
        }

        public void Stop(string name)
        {
            if (playing == name)
                playing = null;
        }
    }

    /// <summary>A state-machine animator: it keeps the state last played and the speed.</summary>
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        public string playing { get; private set; }

        public void Play(string stateName)
        {
            playing = stateName;
        }
    }
}
