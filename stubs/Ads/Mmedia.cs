// Stand-in for the Millennial Media ads SDK: ad calls and the ad agent. See README.md.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Millennial Media ads: each call is kept in <see cref="Requests"/>; a banner load is answered "received" and "shown" (nothing is drawn), an interstitial load "failed to receive".</summary>
public class MmediaAd
{
    private static readonly MmediaAd _instance = new MmediaAd();

    public enum AdLayout
    {
        Phone,
        Custom
    }

    public enum BannerAdType
    {
        Text
    }

    /// <summary>The calls made, e.g. "LoadBannerAd Text Custom 0 50 False".</summary>
    public readonly List<string> Requests = new List<string>();

    public static MmediaAd Instance()
    {
        return _instance;
    }

    public void LoadBannerAd(BannerAdType type, AdLayout layout, bool refresh)
    {
        Requests.Add("LoadBannerAd " + type + " " + layout + " " + refresh);
        MmediaAdAgent.BannerShown();
    }

    /// <summary>A banner at a custom place, <paramref name="x"/> and <paramref name="y"/> in pixels.</summary>
    public void LoadBannerAd(BannerAdType type, AdLayout layout, int x, int y, bool refresh)
    {
        Requests.Add("LoadBannerAd " + type + " " + layout + " " + x + " " + y + " " + refresh);
        MmediaAdAgent.BannerShown();
    }

    public void RefreshBannerAd()
    {
        Requests.Add("RefreshBannerAd");
    }

    public void DestroyBannerAd()
    {
        Requests.Add("DestroyBannerAd");
    }

    public void LoadInterstitialAd(bool cache)
    {
        Requests.Add("LoadInterstitialAd " + cache);
        MmediaAdAgent.NoAd(true);
    }

    public void ShowInterstitialAd()
    {
        Requests.Add("ShowInterstitialAd");
    }
}

/// <summary>The scene object that carries the Millennial Media ids and raises its banner and interstitial events; it names its object "MmediaAdAgent".</summary>
public class MmediaAdAgent : MonoBehaviour
{
    public string bannerApIdAndroid;
    public string interstitialApIdAndroid;

    public static event Action OnReceiveAd;
    public static event Action<string> OnFailedToReceiveAd;
    public static event Action OnAdShown;
    public static event Action OnPresentScreen;
    public static event Action OnDismissScreen;
    public static event Action OnReceiveAdInterstitial;
    public static event Action<string> OnFailedToReceiveAdInterstitial;
    public static event Action OnPresentScreenInterstitial;
    public static event Action OnDismissScreenInterstitial;

    internal static void NoAd(bool interstitial)
    {
        Action<string> handler = interstitial ? OnFailedToReceiveAdInterstitial : OnFailedToReceiveAd;
        if (handler != null)
        {
            handler("no ad (stand-in)");
        }
    }

    internal static void BannerShown()
    {
        if (OnReceiveAd != null)
        {
            OnReceiveAd();
        }
        if (OnAdShown != null)
        {
            OnAdShown();
        }
    }

    private void Awake()
    {
        gameObject.name = "MmediaAdAgent";
    }
}
