namespace Planet.Tools
{
    using System.Text.RegularExpressions;

    using UnityEngine;

    /// <summary>
    /// What the game needs to know about the device, read from SystemInfo and Screen.
    /// </summary>
    public static class DeviceInfo
    {
        public enum PlatformType
        {
            Android,
            iOS,
            OSX,
            Other
        }

        /// <summary>
        /// Below this much memory (MB) the device counts as weak and clouds start off.
        /// </summary>
        private const int PowerfulDeviceMemory = 1024;

        /// <summary>
        /// A screen at least this wide diagonally (inches) is a tablet's.
        /// </summary>
        private const float TabletDiagonal = 6.5f;

        /// <summary>
        /// From the operating system's name, e.g. "Android OS 4.4.2 / API-19", "iPhone OS 8.1",
        /// "Mac OS X 10.9".
        /// </summary>
        public static PlatformType Platform
        {
            get
            {
                var os = SystemInfo.operatingSystem ?? "";
                if (os.StartsWith("Android"))
                {
                    return PlatformType.Android;
                }
                if (os.StartsWith("iPhone") || os.StartsWith("iOS"))
                {
                    return PlatformType.iOS;
                }
                return os.StartsWith("Mac OS") ? PlatformType.OSX : PlatformType.Other;
            }
        }

        /// <summary>
        /// An iPad, or a screen whose diagonal is at least TabletDiagonal inches.
        /// </summary>
        public static bool IsTablet
        {
            get
            {
                if ((SystemInfo.deviceModel ?? "").StartsWith("iPad"))
                {
                    return true;
                }
                var dpi = Screen.dpi;
                return dpi > 0f && MathU.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / dpi >= TabletDiagonal;
            }
        }

        /// <summary>
        /// Android builds are the Google Play builds.
        /// </summary>
        public static bool IsGooglePlay
        {
            get { return Platform == PlatformType.Android; }
        }

        public static bool IsPowerfulDevice
        {
            get { return SystemInfo.systemMemorySize >= PowerfulDeviceMemory; }
        }

        /// <summary>
        /// The Android API level from the "API-NN" part of the system name; 0 elsewhere.
        /// </summary>
        public static int ApiLevel
        {
            get
            {
                var match = Regex.Match(SystemInfo.operatingSystem ?? "", @"API-(\d+)");
                return match.Success ? int.Parse(match.Groups[1].Value) : 0;
            }
        }
    }
}
