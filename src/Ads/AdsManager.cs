/*
 * Chooses and drives ad networks from a downloaded XML configuration, offering one static entry
 * point for banner and fullscreen ads. The static constructor hooks up a Downloader so that a
 * finished download feeds ParseAdsConfiguration. That method creates one adapter per known network
 * name and records configs for each ad type with their weights and enabled locations. StartSession
 * waits for the configuration, starts every registered adapter and preloads fullscreen ads. The
 * Show methods then filter configs by location, order them by descending weight and hand the
 * request to the first adapter that reports ready, while adapter events are re-raised as the
 * static events here.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Tools;
using System;
using Planet.Tools.Map;
using UnityEngine;
using Logger = Planet.Tools.Logger;

namespace Planet.Ads
{
    public static class AdsManager
    {
        public static event Action FullscreenAdDismissed;

        public static event Action FullscreenAdDisplayed;

        public static event Action<Vector2> BannerAdDisplayed;

        public static event Action BannerAdHide;
        
        /// <summary>
        /// Configs keyed by ad type; one network may appear in both lists, and entries are only
        /// ever added in this class.
        /// </summary>
        private static readonly Dictionary<AdsTypes, List<AdConfig>>  AdConfigs = new Dictionary<AdsTypes, List<AdConfig>>();
        
        /// <summary>
        /// Adapters keyed by the network name from the config code. Each name gets one adapter, so
        /// a later service with the same name reuses it and only sets its banner or fullscreen ID.
        /// </summary>
        private static readonly Dictionary<string, AbstractAdsProvider> AdsProviders = new Dictionary<string, AbstractAdsProvider>();
        
        private static readonly Downloader Downloader;

        /// <summary>
        /// Set when a fullscreen display is requested and cleared only by the dismissed callback,
        /// so repeated ShowFullscreenAd calls cannot stack displays while one is pending or on
        /// screen.
        /// </summary>
        static bool _isGoingToDisplayFullscreenAds = false;

        static bool _isSessionStarted = false;

        /// <summary>
        /// Cleared by DisableAds, and nothing in this class sets it back to true, so disabling
        /// lasts for as long as the static state lives.
        /// </summary>
        static bool _enabled = true;

        /// <summary>
        /// Setter only. It is passed to adapters when a banner is displayed and subtracted from
        /// Screen.height when the banner position is reported.
        /// </summary>
        public static int BannerVerticalOffset { private get; set; }

        /// <summary>
        /// Sorts configs by descending Weight: Compare(5, 2) returns -1, so the weight-5 entry
        /// comes first. Equal weights return 0, and since List.Sort is unstable their order is not
        /// defined.
        /// </summary>
        private class AdConfigComparer<T> : IComparer<T> where T : AdConfig
        {
            public int Compare(T x, T y)
            {
                if (x.Weight == y.Weight) return 0;
                else if (x.Weight < y.Weight) return 1;
                else return -1;
            }
        }

        private class AdConfig
        {
            public string AdNetworkName { get; set; }

            public string Init { get; set; }

            public int Weight { get; set; }

            /// <summary>
            /// Location names whose flag contained a 1; the Show methods treat an empty list as
            /// matching every location.
            /// </summary>
            public List<string> Locations;
        }

        /// <summary>
        /// Reuses a scene object named Downloader if one exists, otherwise instantiates the prefab
        /// from Resources. Either way, its component gets the parse handler before any static
        /// member can start a download.
        /// </summary>
        static AdsManager()
        {
            UnityEngine.Object downloaderPrefab = GameObject.Find("Downloader") ?? UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Downloader"));
            Downloader = ((GameObject)downloaderPrefab).GetComponent<Downloader>();
            Downloader.DownloadCompleted += ParseAdsConfiguration;
        }

        public static bool IsConfigAvailable { get; set; }
        
        public static bool IsDisplayingFullscreenAds { get; private set; }

        /// <summary>
        /// True when any registered adapter has a fullscreen ad loaded, whatever the location.
        /// </summary>
        public static bool IsFullscreenAdCached
        {
            get { return AdsProviders.Keys.Any(adsProvider => AdsProviders[adsProvider].IsFullscreenAdsReady); }
        }

        /// <summary>
        /// If a configuration is already parsed, the callback runs at once; otherwise the callback
        /// is handed to a new download. That is why the callbacks below recheck IsConfigAvailable
        /// before acting.
        /// </summary>
        public static void DownloadAdsConfiguration(Action callback)
        {
            Logger.Log(Logger.LogComponents.Ads, new[] { "DownloadAdsConfiguration" });

            if (IsConfigAvailable)
            {
                callback();
                return;
            }

            Downloader.StartDownload(callback);
        }

        /// <summary>
        /// Ends every adapter and clears the session flag, but keeps adapters and configs
        /// registered, so a later StartSession restarts the same adapters without parsing again.
        /// </summary>
        public static void EndSession()
        {
            foreach (string provider in AdsProviders.Keys)
            {
                if (AdsProviders[provider] != null)
                    AdsProviders[provider].EndSession();
            }
            _isSessionStarted = false;
        }

        /// <summary>
        /// Maps the network name from the config code to an adapter; any other name returns null,
        /// and the parser then skips that service.
        /// </summary>
        private static AbstractAdsProvider GetAdsProvider(string adName)
        {
            switch (adName)
            {
                case "millenial":
                    return new MmediaAdapter();
                case "flurry":
                    return new FlurryAdapter();
                case "chartboost":
                    return new ChartboostAdapter();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reports a position whose x is the screen width minus the banner width in pixels (120 for
        /// a 960-px banner on a 1080-px screen) and whose y is Screen.height minus
        /// BannerVerticalOffset.
        /// </summary>
        private static void OnBannerAdDisplayed()
        {
            Vector2i sizePx = GetBannerSizeInPx();
            Vector2 position = new UnityEngine.Vector2(Screen.width - sizePx.X, Screen.height  - BannerVerticalOffset);
            if (BannerAdDisplayed != null) BannerAdDisplayed(position);
        }

        private static void OnBannerAdHide()
        {
            if (BannerAdHide != null) BannerAdHide();
        }

        /// <summary>
        /// Does nothing unless a configuration exists and a session is running; then it asks every
        /// adapter to hide its banner.
        /// </summary>
        public static void HideAllBannerAds()
        {
            Action hide = () =>
                              {
                                  if (!IsConfigAvailable || !_isSessionStarted) return;
                                  foreach (string provider in AdsProviders.Keys)
                                  {
                                      if (AdsProviders[provider] != null)
                                          AdsProviders[provider].HideBannerAds();
                                  }
                              };

            if (IsConfigAvailable) hide();
        }

        /// <summary>
        /// Collects the network names of fullscreen configs that list this location, then returns
        /// true if any of those adapters is ready. Unlike ShowFullscreenAd, configs with an empty
        /// location list are not counted here.
        /// </summary>
        public static bool IsFullscreenAdCachedForLocation(string location)
        {
            if (!AdConfigs.ContainsKey(AdsTypes.Fullscreen)) return false;

            List<string> names = new List<string>();
            foreach (AdConfig config in AdConfigs[AdsTypes.Fullscreen])
            {
                if (config.Locations.Contains(location))
                    names.Add(config.AdNetworkName);
            }

            bool isFullscreenAdsExist = false;

            foreach (string provider in AdsProviders.Keys)
            {
                if (AdsProviders[provider].IsFullscreenAdsReady && names.Contains(provider))
                {
                    isFullscreenAdsExist = true;
                    break;
                }
            }

            return isFullscreenAdsExist;
        }

        /// <summary>
        /// Both display flags are cleared before the event is raised, so handlers can request
        /// another fullscreen ad right away.
        /// </summary>
        private static void OnFullscreenAdDismissed()
        {
            Debug.Log("AdsManager - IsDisplayingFullscreenAds = false;");
            IsDisplayingFullscreenAds = false;
            _isGoingToDisplayFullscreenAds = false;
            if (FullscreenAdDismissed != null) FullscreenAdDismissed();
        }

        private static void OnFullscreenAdDisplayed()
        {
            Debug.Log("AdsManager - IsDisplayingFullscreenAds = true;");
            IsDisplayingFullscreenAds = true;
            if (FullscreenAdDisplayed != null) FullscreenAdDisplayed();
        }

        /// <summary>
        /// Any exception, such as a missing child element or a weight that is not a number, is
        /// logged and leaves IsConfigAvailable false. Adapters and configs added before the failure
        /// stay registered.
        /// </summary>
        private static void ParseAdsConfiguration(string pageText)
        {
            Logger.Log(Logger.LogComponents.Ads, new[] { "ParseAdsConfiguration"});

            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // A null resolver keeps the parser from fetching external DTDs or entities that
                // the text refers to.
                doc.XmlResolver = null;

                doc.LoadXml(pageText);

                if (doc.DocumentElement == null)
                {
                    IsConfigAvailable = false;
                    return;
                }

                System.Xml.XmlNodeList nodes = doc.SelectNodes("/services/service");
                if (nodes == null)
                {
                    IsConfigAvailable = false;
                    return;
                }

                foreach (System.Xml.XmlElement node in nodes)
                {
                    string init = node.GetElementsByTagName("init")[0].InnerText;

                    int weight = Int32.Parse(node.GetElementsByTagName("weight")[0].InnerText);

                    string locations = node.GetElementsByTagName("location")[0].InnerText;

                    string code = node.GetElementsByTagName("code")[0].InnerText;
                    // The code has the form name-type; for example, "flurry-banner" gives adName
                    // flurry and type banner. Any type other than banner is treated as fullscreen.
                    string[] codes = code.Split(new char[]{'-'}, StringSplitOptions.RemoveEmptyEntries);
                    string adName = codes[0];
                    string type = codes[1];

                    // Locations come as comma-separated name:flag pairs. For "menu:1, game:0",
                    // only menu is kept (trimmed), because only its flag contains a 1.
                    string[] loc = locations.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);

                    List<string> locs = new List<string>();
                    foreach (string c in loc)
                    {
                        string[] cVals = c.Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);
                        if (cVals[1].Contains("1"))
                        {
                            locs.Add(cVals[0].Trim());
                        }
                    }

                    AdsTypes adsType = type == "banner" ? AdsTypes.Banner : AdsTypes.Fullscreen;

                    // On the first sighting of a network name, the adapter is created and its
                    // events are routed to the handlers here. An unknown name skips this service
                    // before its config is recorded.
                    if (!AdsProviders.ContainsKey(adName))
                    {
                        AbstractAdsProvider adsProvider = GetAdsProvider(adName);
                        if (adsProvider == null) continue;
                        AdsProviders[adName] = adsProvider;
                        AdsProviders[adName].FullscreenAdDismissed += OnFullscreenAdDismissed;
                        AdsProviders[adName].FullscreenAdDisplayed += OnFullscreenAdDisplayed;
                        AdsProviders[adName].BannerAdDisplayed += OnBannerAdDisplayed;
                        AdsProviders[adName].BannerAdHide += OnBannerAdHide;
                        Logger.Log(Logger.LogComponents.Ads, new[] { "Added " + adName });
                    }

                    // The init value becomes the adapter's ID for this ad type.
                    if (adsType == AdsTypes.Banner)
                        AdsProviders[adName].BannerAdId = init;
                    else
                        AdsProviders[adName].FullscreenAdId = init;

                    if (!AdConfigs.ContainsKey(adsType))
                        AdConfigs[adsType] = new List<AdConfig>();

                    AdConfigs[adsType].Add(new AdConfig { AdNetworkName = adName, Weight = weight, Init = init, Locations = locs });
                }

                // Reached only when every service was parsed without an exception.
                IsConfigAvailable = true;
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogComponents.Ads, new[] { ex.ToString() });
                IsConfigAvailable = false;
            }
        }

        /// <summary>
        /// Asks every adapter to load a fullscreen ad; ignored before a session starts or while no
        /// configuration exists.
        /// </summary>
        public static void PreloadFullscreenAd()
        {
            if (!_isSessionStarted || !IsConfigAvailable) return;

            foreach (string provider in AdsProviders.Keys)
            {
                if (AdsProviders[provider] != null)
                    AdsProviders[provider].PreloadFullscreenAds();
            }
        }

        public static void ShowBannerAd(string location = "")
        {
            if (!_enabled) return;

            // When there is no configuration, this runs as the download callback, so it rechecks
            // both the configuration and the session before showing anything.
            Action showAd = () =>
                                {
                                    if (!IsConfigAvailable || !_isSessionStarted) return;

                                    if (!AdConfigs.ContainsKey(AdsTypes.Banner)) return;

                                    // Keeps configs enabled for this location, plus those with no
                                    // locations, which apply everywhere.
                                    List<AdConfig> list = (from a in AdConfigs[AdsTypes.Banner]
                                                           where a.Locations.Contains(location) || a.Locations.Count == 0
                                                           select a).ToList();

                                    AdConfigComparer<AdConfig> comparer = new AdConfigComparer<AdConfig>();

                                    list.Sort(comparer);

                                    Logger.Log(Logger.LogComponents.Warnings, new[] { "AdsManager - Showing Banner Ad" });

                                    // Highest weight first: the first adapter that reports a
                                    // banner ready displays it and the rest are skipped. If none
                                    // is ready, nothing is shown.
                                    foreach (AdConfig adConfig in list)
                                    {
                                        if (!AdsProviders.ContainsKey(adConfig.AdNetworkName)) continue;

                                        if (AdsProviders[adConfig.AdNetworkName].IsBannerAdsReady)
                                        {
                                            AdsProviders[adConfig.AdNetworkName].DisplayBannerAds(BannerVerticalOffset);
                                            break;
                                        }
                                    }
                                };

            if (IsConfigAvailable) showAd();
            else DownloadAdsConfiguration(showAd);
        }

        public static void ShowFullscreenAd(string location = "")
        {
            if (!_enabled) return;

            // Unlike the banner path, a session must already be running here, even before any
            // download.
            if (!_isSessionStarted) return;

            Action showAd = () =>
                {
                    if (!IsConfigAvailable || !_isSessionStarted) return;

                    if (!AdConfigs.ContainsKey(AdsTypes.Fullscreen)) return;

                    // A fullscreen ad is pending or on screen, so the request is ignored.
                    if (_isGoingToDisplayFullscreenAds) return;

                    List<AdConfig> list = (from a in AdConfigs[AdsTypes.Fullscreen]
                                           where a.Locations.Contains(location) || a.Locations.Count == 0
                                           select a).ToList();

                    var comparer = new AdConfigComparer<AdConfig>();

                    list.Sort(comparer);

                    Logger.Log(Logger.LogComponents.Warnings, new[] { "AdsManager - Showing Fullscreen Ad" });

                    // Walks configs by descending weight. Each higher-weighted adapter that is not
                    // ready gets a preload request, and the first ready one is displayed. The
                    // pending flag is set before the display call, so the adapter's displayed and
                    // dismissed events find it set.
                    foreach (AdConfig adConfig in list)
                    {
                        if (!AdsProviders.ContainsKey(adConfig.AdNetworkName)) continue;

                        if (AdsProviders[adConfig.AdNetworkName].IsFullscreenAdsReady)
                        {
                            _isGoingToDisplayFullscreenAds = true;
                            AdsProviders[adConfig.AdNetworkName].DisplayFullscreenAds();
                            break;
                        }

                        AdsProviders[adConfig.AdNetworkName].PreloadFullscreenAds();
                    }
                };

            if (IsConfigAvailable) showAd();
            else DownloadAdsConfiguration(showAd);
        }

        /// <summary>
        /// Does nothing while a session is running. Adapters start only once a configuration is
        /// available; then the session flag is set and fullscreen ads are preloaded, so Show calls
        /// before that point return early.
        /// </summary>
        public static void StartSession (bool isTestMode)
        {
            if (!_enabled)
                return;

            if (_isSessionStarted) return;

            DownloadAdsConfiguration(() =>
            {
                if (!IsConfigAvailable) return;

                foreach (string provider in AdsProviders.Keys)
                {
                    if (AdsProviders[provider] != null)
                        AdsProviders[provider].StartSession(isTestMode);
                }

                Logger.Log(Logger.LogComponents.Ads, new[] { "Session Started" });
                _isSessionStarted = true;

                PreloadFullscreenAd();
            });
        }

        /// <summary>
        /// Conversion tracking is handed to the Downloader.
        /// </summary>
        public static void TrackConversion ()
        {
            Downloader.StartConversionTracking();
        }

        /// <summary>
        /// Hides banners but does not end the session; from now on, Show and StartSession calls
        /// return early.
        /// </summary>
        public static void DisableAds()
        {
            if (!_enabled) return;
            
            _enabled = false;

			HideAllBannerAds ();

            Logger.Log(Logger.LogComponents.Ads, new[] { "DisableAds" });
        }

		/// <summary>
		/// A fixed 320 by 50 density-independent size, converted to pixels and used to compute the
		/// reported banner position.
		/// </summary>
		public static Vector2i GetBannerSizeInPx(){
			Vector2i bannerSize = new Vector2i (320, 50);
			return DisplayMetricsUtil.DpToPixelRound (bannerSize);
		}
    }
}
