namespace Planet.Tools
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    /// <summary>
    /// The game's log: every line goes to the engine's Debug log, tagged with its component, and
    /// the lines given to LogToReport are also kept (the latest ReportLinesCount) for a problem
    /// report. Safe to call from any thread.
    /// </summary>
    public static class Logger
    {
        public enum LogComponents
        {
            Ads,
            Blocks,
            Environment,
            Errors,
            GUI,
            IO,
            Map,
            Messages,
            Network,
            Player,
            Store,
            Warnings
        }

        private const int ReportLinesCount = 200;

        private static readonly Queue<string> _reportLines = new Queue<string>();

        /// <summary>
        /// The device's identifier, sent with problem reports.
        /// </summary>
        public static string DevicePin { get; set; }

        public static void Log(LogComponents component, params string[] messages)
        {
            Debug.Log(Format(component, messages));
        }

        public static void LogWarning(params string[] messages)
        {
            LogWarning(LogComponents.Warnings, messages);
        }

        public static void LogWarning(LogComponents component, params string[] messages)
        {
            Debug.LogWarning(Format(component, messages));
        }

        public static void LogError(params string[] messages)
        {
            LogError(LogComponents.Errors, messages);
        }

        public static void LogError(LogComponents component, params string[] messages)
        {
            Debug.LogError(Format(component, messages));
        }

        public static void LogException(Exception exception)
        {
            LogException(LogComponents.Errors, exception);
        }

        public static void LogException(LogComponents component, Exception exception)
        {
            Debug.LogError(Format(component, exception.ToString()));
        }

        /// <summary>
        /// Logs the line and keeps it, with the time, for the next problem report.
        /// </summary>
        public static void LogToReport(LogComponents component, params string[] messages)
        {
            var line = Format(component, messages);
            Debug.Log(line);
            lock (_reportLines)
            {
                if (_reportLines.Count == ReportLinesCount)
                {
                    _reportLines.Dequeue();
                }
                _reportLines.Enqueue(DateTime.UtcNow.ToString("HH:mm:ss ") + line);
            }
        }

        /// <summary>
        /// The kept report lines, oldest first, one a line.
        /// </summary>
        public static string GetReportLog()
        {
            lock (_reportLines)
            {
                return string.Join("\n", _reportLines.ToArray());
            }
        }

        private static string Format(LogComponents component, params string[] messages)
        {
            return "[" + component + "] " + string.Concat(messages);
        }
    }
}
