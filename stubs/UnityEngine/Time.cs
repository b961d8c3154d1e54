// Stand-in for the Unity engine (UnityEngine): Time, advanced by the frame loop. See README.md.
namespace UnityEngine
{
    /// <summary>
    /// Frame timing. <see cref="Host.Engine.Step"/> advances it: the host's step is the real (unscaled)
    /// frame time; <see cref="deltaTime"/> and <see cref="time"/> are scaled by <see cref="timeScale"/>.
    /// </summary>
    public static class Time
    {
        private static float _timeScale = 1f;

        /// <summary>Game time in seconds since the start, scaled.</summary>
        public static float time { get; internal set; }

        /// <summary>The last frame's duration, scaled.</summary>
        public static float deltaTime { get; internal set; }

        /// <summary>A smoothed <see cref="deltaTime"/>.</summary>
        public static float smoothDeltaTime { get; internal set; }

        /// <summary>The number of frames stepped.</summary>
        public static int frameCount { get; internal set; }

        /// <summary>Unscaled seconds since the start, on the host's frame clock.</summary>
        public static float realtimeSinceStartup { get; internal set; }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float step)
        {
            frameCount++;
            realtimeSinceStartup += step;
            deltaTime = step * _timeScale;
            time += deltaTime;
            smoothDeltaTime = frameCount == 1 ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
        }

        internal static void Reset()
        {
            time = deltaTime = smoothDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            _timeScale = 1f;
        }
    }
}
