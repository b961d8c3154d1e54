// Stand-in for the Chartboost ads SDK: ad calls and the ad agent. See README.md.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Chartboost ads: shows no ad. Each call is kept in <see cref="Requests"/>; an interstitial load is answered "failed to receive".</summary>
public class ChartboostAd
{
    private static readonly ChartboostAd _instance = new ChartboostAd();

    /// <summary>The calls made, e.g. "LoadInterstitialAd True".</summary>
    public readonly List<string> Requests = new List<string>();

    public static ChartboostAd Instance()
    {
        return _instance;
    }

    public void LoadInterstitialAd(bool cache)
    {
        Requests.Add("LoadInterstitialAd " + cache);
        ChartboostAdAgent.NoAd();
    }

    public void ShowInterstitialAd()
    {
        Requests.Add("ShowInterstitialAd");
    }
}

/// <summary>The scene object that carries the Chartboost settings and raises its ad events (with the ad location); it names its object "ChartboostAdAgent".</summary>
public class ChartboostAdAgent : MonoBehaviour
{
    public string appIdAndroid;
    public string appSignatureAndroid;
    public bool debugMode;

    public static event Action<string> OnReceiveAdInterstitial;
    public static event Action<string, string> OnFailedToReceiveAdInterstitial;
    public static event Action<string> OnPresentScreenInterstitial;
    public static event Action<string> OnDismissScreenInterstitial;

    internal static void NoAd()
    {
        if (OnFailedToReceiveAdInterstitial != null)
        {
            OnFailedToReceiveAdInterstitial("Default", "no ad (stand-in)");
        }
    }

    private void Awake()
    {
        gameObject.name = "ChartboostAdAgent";
    }
}
