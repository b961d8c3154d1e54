using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Logger = Planet.Tools.Logger;

namespace Planet.Ads
{
    /// <summary>
    /// Fetches the ads configuration from the address saved under <see cref="ConfigurationUrlPref"/>
    /// and reports a conversion to the address under <see cref="ConversionUrlPref"/>. With no address
    /// set nothing is fetched and there are no ads.
    /// </summary>
    public class Downloader : MonoBehaviour
    {
        /// <summary>
        /// The preference holding the ads configuration's address (http(s) or file).
        /// </summary>
        public const string ConfigurationUrlPref = "AdsConfigurationUrl";

        /// <summary>
        /// The preference holding the address requested once to track a conversion (a first start).
        /// </summary>
        public const string ConversionUrlPref = "AdsConversionUrl";

        private readonly List<Action> _callbacks = new List<Action>();

        /// <summary>
        /// Raised with the configuration's text when a download succeeds.
        /// </summary>
        public event Action<string> DownloadCompleted;

        /// <summary>
        /// Downloads the configuration, then calls back whether or not it worked. A call during a
        /// download only waits for the running one.
        /// </summary>
        public void StartDownload(Action callback)
        {
            _callbacks.Add(callback);
            if (_callbacks.Count == 1)
                StartCoroutine(Download());
        }

        public void StartConversionTracking()
        {
            string url = PlayerPrefs.GetString(ConversionUrlPref);
            if (url.Length > 0)
                StartCoroutine(Fetch(url, text => Log("Conversion tracked")));
        }

        private IEnumerator Download()
        {
            string url = PlayerPrefs.GetString(ConfigurationUrlPref);
            if (url.Length > 0)
                yield return Fetch(url, OnDownloadCompleted);
            else
                Log("No ads configuration address is set");

            Action[] callbacks = _callbacks.ToArray();
            _callbacks.Clear();
            foreach (Action callback in callbacks)
                callback();
        }

        private static IEnumerator Fetch(string url, Action<string> done)
        {
            var www = new WWW(url);
            yield return www;
            if (www.error == null)
                done(www.text);
            else
                Log("Download of " + url + " failed: " + www.error);
        }

        private void OnDownloadCompleted(string text)
        {
            if (DownloadCompleted != null)
                DownloadCompleted(text);
        }

        private static void Log(string message)
        {
            Logger.Log(Logger.LogComponents.Ads, message);
        }
    }
}
