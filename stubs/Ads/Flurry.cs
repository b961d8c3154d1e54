// Stand-in for the Flurry analytics and ads SDK: event log, ad calls and the ad agent. See README.md.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Flurry analytics: keeps every logged event (name and parameters) in <see cref="Events"/>; nothing is sent.</summary>
public static class Flurry
{
    /// <summary>Logged events in order; lock it to read while the game runs (events come from several threads).</summary>
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static void LogEvent(string eventName)
    {
        LogEventWithParameters(eventName, new Dictionary<string, string>());
    }

    public static void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
    {
        lock (Events)
        {
            Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, new Dictionary<string, string>(parameters)));
        }
    }
}

/// <summary>Flurry ads: each call is kept in <see cref="Requests"/>; nothing is drawn. An interstitial load is answered "received", and showing it reports it presented and at once dismissed.</summary>
public class FlurryAd
{
    private static readonly FlurryAd _instance = new FlurryAd();

    public enum AdLayout
    {
        Phone
    }

    public enum BannerAdType
    {
        Top
    }

    /// <summary>The calls made, e.g. "LoadBannerAd Top Phone False".</summary>
    public readonly List<string> Requests = new List<string>();

    public static FlurryAd Instance()
    {
        return _instance;
    }

    public void EnableAd()
    {
        Requests.Add("EnableAd");
    }

    public void DisableAd()
    {
        Requests.Add("DisableAd");
    }

    public void LoadBannerAd(BannerAdType type, AdLayout layout, bool refresh)
    {
        Requests.Add("LoadBannerAd " + type + " " + layout + " " + refresh);
    }

    public void HideBannerAd()
    {
        Requests.Add("HideBannerAd");
    }

    public void LoadInterstitialAd(bool cache)
    {
        Requests.Add("LoadInterstitialAd " + cache);
        FlurryAdAgent.Interstitial(false);
    }

    public void ShowInterstitialAd()
    {
        Requests.Add("ShowInterstitialAd");
        FlurryAdAgent.Interstitial(true);
    }
}

/// <summary>The scene object that carries the Flurry settings and raises its ad events; it names its object "FlurryAdAgent", where the game looks for it.</summary>
public class FlurryAdAgent : MonoBehaviour
{
    public string adSpaceTopBannerAndroid;
    public string adSpaceFullScreenAndroid;
    public string apiKeyAndroid;
    public bool testMode;

    public static event System.Action OnReceiveAdInterstitial;
    public static event System.Action<string> OnFailedToReceiveAdInterstitial;
    public static event System.Action OnPresentScreenInterstitial;
    public static event System.Action OnDismissScreenInterstitial;

    /// <summary>An interstitial received, or (<paramref name="shown"/>) presented and dismissed.</summary>
    internal static void Interstitial(bool shown)
    {
        foreach (System.Action handler in shown ? new[] { OnPresentScreenInterstitial, OnDismissScreenInterstitial } : new[] { OnReceiveAdInterstitial })
        {
            if (handler != null)
            {
                handler();
            }
        }
    }

    private void Awake()
    {
        gameObject.name = "FlurryAdAgent";
    }
}
