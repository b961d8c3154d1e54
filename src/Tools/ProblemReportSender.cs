namespace Tools
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;

    using Planet.Enums;

    using UnityEngine;

    using Logger = Planet.Tools.Logger;

    /// <summary>
    /// Posts problem reports, with the lines the log kept for them, to the report server. Debug
    /// builds may point it elsewhere with the saved preference Constants.Prefs.ProblemReportServerUrl.
    /// </summary>
    public static class ProblemReportSender
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        /// <summary>
        /// Sends the message as a form (message, device, os, build, pin, log) without waiting;
        /// a failure is only logged.
        /// </summary>
        public static void SendReportAProblem(string message)
        {
            var url = Debug.isDebugBuild
                ? PlayerPrefs.GetString(Constants.Prefs.ProblemReportServerUrl, Constants.ProblemReportServerUrl)
                : Constants.ProblemReportServerUrl;
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "message", message },
                { "device", SystemInfo.deviceModel },
                { "os", SystemInfo.operatingSystem },
                { "build", Constants.BuildNumber.ToString() },
                { "pin", Logger.DevicePin ?? "" },
                { "log", Logger.GetReportLog() }
            });
            _client.PostAsync(url, form).ContinueWith(task =>
            {
                if (!task.IsCompletedSuccessfully || !task.Result.IsSuccessStatusCode)
                {
                    Logger.LogWarning(Logger.LogComponents.Network, "Problem report not sent to ", url);
                }
            });
        }
    }
}
