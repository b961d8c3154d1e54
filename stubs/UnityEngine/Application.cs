// Stand-in for the Unity engine (UnityEngine): Application. See README.md.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>The running application: where it keeps its data, its language, its frame-rate target.</summary>
    public static class Application
    {
        private static string _persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "persistent");

        /// <summary>The folder for saved data (created on first use); "persistent" under the working folder unless a host sets another.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set { _persistentDataPath = value; }
        }

        /// <summary>The device language; a host may set it.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Set by <see cref="Quit"/>; a host ends its run when it sees it.</summary>
        public static bool quitRequested { get; private set; }

        /// <summary>Every address <see cref="OpenURL"/> was given, in order (no browser is opened).</summary>
        public static List<string> openedUrls { get; } = new List<string>();

        public static void Quit()
        {
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
        }
    }
}
