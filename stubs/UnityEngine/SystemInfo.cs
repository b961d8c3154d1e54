// Stand-in for the Unity engine (UnityEngine): SystemInfo. See README.md.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>Facts about this machine.</summary>
    public static class SystemInfo
    {
        /// <summary>Memory available to the process, in megabytes.</summary>
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        public static string deviceModel { get { return "Headless (" + RuntimeInformation.ProcessArchitecture + ")"; } }

        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }

        /// <summary>A stable id for this machine: a hash of its name, in hex.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }
}
