/*
 * Connects the abstract ad provider to the Flurry ad plugin by storing banner and fullscreen ad
 * space IDs, copying them onto a scene object named FlurryAdAgent, and driving banners and
 * interstitials through the FlurryAd singleton. StartSession must run first, because it creates
 * the agent from Resources when none is in the scene and subscribes to its static interstitial
 * events. Those events set IsFullscreenAdsReady and forward display and dismissal to the base
 * class, while PreloadFullscreenAds clears readiness until a new interstitial arrives.
 */
using System;

namespace Planet.Ads
{
	public class FlurryAdapter : AbstractAdsProvider
	{

		public FlurryAdapter()
		{
			this.BannerId = "PLNT-banner";
			this.FullscreenId = "PLNT-video";
		}

		public override string BannerAdId
		{
			set
			{
				// The ID is always stored so StartSession can copy it onto a new agent, and it is
				// also pushed to an agent that already exists.
				this.BannerId = value;
				if (UnityEngine.GameObject.Find ("FlurryAdAgent") != null) {
					UnityEngine.GameObject.Find ("FlurryAdAgent").GetComponent<FlurryAdAgent> ().adSpaceTopBannerAndroid = this.BannerId;
				}
			}
		}

		public override string FullscreenAdId
		{
			set
			{
				this.FullscreenId = value;
				if ( UnityEngine.GameObject.Find("FlurryAdAgent" )!=null)
				{
					UnityEngine.GameObject.Find ("FlurryAdAgent").GetComponent<FlurryAdAgent> ().adSpaceFullScreenAndroid = this.FullscreenId;
				}
			}
		}

		public override void StartSession(bool isTestMode)
		{
			// Banners count as ready at once, but fullscreen readiness waits for the
			// received-interstitial event.
			IsBannerAdsReady = true;
			IsFullscreenAdsReady = false;

			// An agent is only created when none is found, so an existing one keeps the IDs and
			// test flag it already has.
			if (UnityEngine.GameObject.Find ("FlurryAdAgent") == null) {
				var obj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate (UnityEngine.Resources.Load ("FlurryAdAgent"));
				obj.GetComponent<FlurryAdAgent> ().adSpaceTopBannerAndroid = this.BannerId;
				obj.GetComponent<FlurryAdAgent> ().adSpaceFullScreenAndroid = this.FullscreenId;
				obj.GetComponent<FlurryAdAgent> ().apiKeyAndroid = "YOUR_FLURRY_API_KEY";
				obj.GetComponent<FlurryAdAgent> ().testMode = isTestMode;
			}

			FlurryAd.Instance().EnableAd();
			FlurryAdAgent.OnFailedToReceiveAdInterstitial += FlurryAdAgentOnFailedToReceiveAdInterstitial;
			FlurryAdAgent.OnReceiveAdInterstitial += FlurryAdAgentOnReceiveAdInterstitial;
			FlurryAdAgent.OnPresentScreenInterstitial += FlurryAdAgentOnPresentScreenInterstitial;
			FlurryAdAgent.OnDismissScreenInterstitial += FlurryAdAgentOnDismissScreenInterstitial;
		}

		void FlurryAdAgentOnDismissScreenInterstitial ()
		{
			OnFullscreenAdDismissed();
		}

		void FlurryAdAgentOnPresentScreenInterstitial ()
		{
			OnFullscreenAdDisplayed();
		}

		void FlurryAdAgentOnReceiveAdInterstitial ()
		{	
			Tools.Logger.Log (Tools.Logger.LogComponents.Ads, "FlurryAdAgent - Received Ad Interstitial");
			IsFullscreenAdsReady = true;
		}

		void FlurryAdAgentOnFailedToReceiveAdInterstitial (string err)
		{	
			Tools.Logger.Log(Tools.Logger.LogComponents.Ads, "FlurryAdAgent - Failed To Receive Ad Interstitial: " + err);
			IsFullscreenAdsReady = false;
		}

		public override void DisplayBannerAds (int verticalOffset)
		{
			// Only an offset of zero loads the top banner, and any other offset leaves the banner
			// untouched.
			if (verticalOffset == 0) {
				FlurryAd.Instance ().LoadBannerAd (FlurryAd.BannerAdType.Top, FlurryAd.AdLayout.Phone, false);
			}
		}

		public override void HideBannerAds()
		{
			FlurryAd.Instance().HideBannerAd();
			base.HideBannerAds();
		}

		public override void RefreshBannerAds()
		{
			return;
		}

		public override void PreloadFullscreenAds()
		{
			Tools.Logger.Log(Tools.Logger.LogComponents.Ads, "Flurry - PreloadFullscreenAds");
			IsFullscreenAdsReady=false;
			FlurryAd.Instance().LoadInterstitialAd(true);
		}

		public override void DisplayFullscreenAds()
		{	
			Tools.Logger.Log (Tools.Logger.LogComponents.Ads, "Showing Flurry fullscreen ads");
			FlurryAd.Instance().ShowInterstitialAd();
			// Preloading right after showing resets readiness to false until the next interstitial
			// is received.
			PreloadFullscreenAds();
		}

		public override void EndSession()
		{
			FlurryAd.Instance().DisableAd();
		}
	}
}
