// Stand-in for the Unity engine (UnityEngine): Debug, the engine's log. See README.md.
using System;

namespace UnityEngine
{
    /// <summary>Writes log lines to the console: messages to standard output, warnings and errors to standard error.</summary>
    public static class Debug
    {
        /// <summary>True: this stand-in behaves as a development build.</summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }
}
