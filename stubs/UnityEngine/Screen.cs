// Stand-in for the Unity engine (UnityEngine): Screen, ScreenOrientation and SleepTimeout. See README.md.
namespace UnityEngine
{
    /// <summary>The display. Nothing is shown here: a host sets the size, dpi and orientation it wants the game to see.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 160f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        /// <summary>Seconds before the screen dims, or a <see cref="SleepTimeout"/> value.</summary>
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum ScreenOrientation
    {
        LandscapeLeft = 3,
        AutoRotation = 5
    }

    /// <summary>Special values of <see cref="Screen.sleepTimeout"/>.</summary>
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
