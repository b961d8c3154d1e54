/*
 * Adapts the Chartboost SDK to AbstractAdsProvider for interstitials only. IsBannerAdsReady is set
 * false on session start and never set true here, so AdsManager never picks this adapter for
 * banners. StartSession creates the ChartboostAdAgent scene object using IDs taken from
 * FullscreenId and subscribes to the agent's interstitial events. Those events set
 * IsFullscreenAdsReady and raise the base class's displayed and dismissed events.
 */
using UnityEngine;

namespace Planet.Ads
{
    public class ChartboostAdapter : AbstractAdsProvider
    {
        /// <summary>
        /// Default fullscreen ID in signature*appId form. AdsManager overwrites it with the
        /// configured init value when it parses the configuration, before it calls StartSession.
        /// </summary>
        public ChartboostAdapter()
        {
            FullscreenId = "CHARTBOOST_APP_SIGNATURE*CHARTBOOST_APP_ID";
        }

        public override void StartSession(bool isTestMode)
        {
            IsBannerAdsReady = false;
            IsFullscreenAdsReady = false;

            string appSignature = "CHARTBOOST_APP_SIGNATURE";
            string appId = "CHARTBOOST_APP_ID";
            // Expects exactly one '*' separator; any other count keeps the default strings above.
            string[] ids = FullscreenId.Split(new []{'*'});
            if (ids.Length == 2)
            {
                appSignature = ids[0];
                appId = ids[1];
            }

            // The agent object is created only if none exists. EndSession destroys it, so the next
            // StartSession creates it again with the current IDs.
            if (GameObject.Find("ChartboostAdAgent") == null)
            {
                GameObject gameObj = (GameObject)Object.Instantiate(Resources.Load("ChartboostAdAgent"));
                gameObj.GetComponent<ChartboostAdAgent>().appIdAndroid = appId;
                gameObj.GetComponent<ChartboostAdAgent>().appSignatureAndroid = appSignature;
                gameObj.GetComponent<ChartboostAdAgent>().debugMode = isTestMode;
                gameObj.GetComponent<ChartboostAdAgent>().debugMode = isTestMode;
            }

            // The agent's events are static, so these handlers are attached to the class rather
            // than to the object created above.
            ChartboostAdAgent.OnReceiveAdInterstitial += ChartboostAdAgentOnReceiveAdInterstitial;
            ChartboostAdAgent.OnFailedToReceiveAdInterstitial += ChartboostAdAgentOnFailedToReceiveAdInterstitial;
            ChartboostAdAgent.OnDismissScreenInterstitial += ChartboostAdAgentOnDismissScreenInterstitial;
            ChartboostAdAgent.OnPresentScreenInterstitial += ChartboostAdAgentOnPresentScreenInterstitial;
        }

        private void ChartboostAdAgentOnPresentScreenInterstitial(string location)
        {
            OnFullscreenAdDisplayed();
        }

        private void ChartboostAdAgentOnDismissScreenInterstitial(string location)
        {
            OnFullscreenAdDismissed();
        }

        private void ChartboostAdAgentOnFailedToReceiveAdInterstitial(string location, string err)
        {
            Planet.Tools.Logger.Log(Planet.Tools.Logger.LogComponents.Ads, new[] { "ChartboostAdAgent - Failed To Receive Ad Interstitial: "+err });
            IsFullscreenAdsReady = false;
        }

        private void ChartboostAdAgentOnReceiveAdInterstitial(string location)
        {
            Planet.Tools.Logger.Log(Planet.Tools.Logger.LogComponents.Ads, new[] { "ChartboostAdAgent - Received Ad Interstitial" });
            IsFullscreenAdsReady = true;
        }

        public override void DisplayBannerAds(int verticalOffset)
        {
        }

        public override void HideBannerAds()
        {
            base.HideBannerAds();
        }

        public override void RefreshBannerAds()
        {
        }

        /// <summary>
        /// The adapter is marked not ready until the agent's receive event fires, so the manager
        /// passes over it while a load is in progress.
        /// </summary>
        public override void PreloadFullscreenAds()
        {
            Planet.Tools.Logger.Log(Planet.Tools.Logger.LogComponents.Ads, new[] { "ChartboostAdAgent - PreloadFullscreenAds" });
            IsFullscreenAdsReady = false;
            ChartboostAd.Instance().LoadInterstitialAd(true);
        }

        /// <summary>
        /// Shows the loaded interstitial and immediately starts loading the next one, which also
        /// clears the ready flag until that load completes.
        /// </summary>
        public override void DisplayFullscreenAds()
        {
            Planet.Tools.Logger.Log(Planet.Tools.Logger.LogComponents.Ads, new[] { "ChartboostAdAgent - DisplayFullscreenAds" });
            ChartboostAd.Instance().ShowInterstitialAd();
            PreloadFullscreenAds();
        }

        public override void EndSession()
        {
            if(GameObject.Find("ChartboostAdAgent") != null)
                Object.Destroy(GameObject.Find("ChartboostAdAgent"));
        }
    }
}
