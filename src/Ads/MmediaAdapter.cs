/*
 * Connects the abstract ad provider to the Mmedia plugin by storing banner and interstitial APIDs,
 * copying them onto a scene object named MmediaAdAgent, and loading, showing, refreshing and
 * destroying ads through the MmediaAd singleton. StartSession creates the agent from Resources
 * when it is missing and subscribes to its static banner and interstitial events. Interstitial
 * events set IsFullscreenAdsReady and pass display and dismissal to the base class. Banner events
 * mostly just log, and OnAdShown is reported as a displayed banner. EndSession destroys the agent
 * object.
 */
using System;

namespace Planet.Ads
{
	public class MmediaAdapter : AbstractAdsProvider
	{
		public MmediaAdapter()
		{
			this.BannerId = "YOUR_MMEDIA_BANNER_APID";
			this.FullscreenId = "YOUR_MMEDIA_INTERSTITIAL_APID";
		}

		public override string BannerAdId
		{
			set
			{
				// The ID is kept so StartSession can copy it onto a new agent, and it is applied
				// at once if the agent already exists.
				this.BannerId = value;
				if ( UnityEngine.GameObject.Find("MmediaAdAgent") != null)
				{
					UnityEngine.GameObject.Find("MmediaAdAgent").GetComponent<MmediaAdAgent>().bannerApIdAndroid = this.BannerId;
				}
			}
		}

		public override string FullscreenAdId
		{
			set
			{
				this.FullscreenId = value;
				if ( UnityEngine.GameObject.Find("MmediaAdAgent") != null)
				{
					UnityEngine.GameObject.Find("MmediaAdAgent").GetComponent<MmediaAdAgent>().interstitialApIdAndroid = this.FullscreenId;
					
				}
			}
		}

		public override void StartSession(bool isTestMode)
		{

			IsBannerAdsReady = true;
			IsFullscreenAdsReady = false;
			
			// An agent already in the scene is reused as is, with whatever IDs it holds.
			if (UnityEngine.GameObject.Find ("MmediaAdAgent") == null) {
				var obj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate (UnityEngine.Resources.Load ("MmediaAdAgent"));
				obj.GetComponent<MmediaAdAgent> ().bannerApIdAndroid = this.BannerId;
				obj.GetComponent<MmediaAdAgent> ().interstitialApIdAndroid = this.FullscreenId;
			}
			
			MmediaAdAgent.OnReceiveAdInterstitial += MmediaAdAgentOnOnReceiveAdInterstitial;
			MmediaAdAgent.OnFailedToReceiveAdInterstitial += MmediaAdAgentOnOnFailedToReceiveAdInterstitial;
			MmediaAdAgent.OnPresentScreenInterstitial += MmediaAdAgentOnShowFullscreenAds;
			MmediaAdAgent.OnDismissScreenInterstitial += MmediaAdAgentOnHideFullscreenAds;
			MmediaAdAgent.OnAdShown += MmediaAdAgentOnAdShown;
			MmediaAdAgent.OnReceiveAd += MmediaAdAgentOnReceiveAd;
			MmediaAdAgent.OnFailedToReceiveAd += MmediaAdAgentOnFailedToReceiveAd;
			MmediaAdAgent.OnPresentScreen += MmediaAdAgentOnPresentScreen;
			MmediaAdAgent.OnDismissScreen += MmediaAdAgentOnDismissScreen;
		}

		void MmediaAdAgentOnDismissScreen ()
		{
			Tools.Logger.Log (Tools.Logger.LogComponents.Ads, "Mmedia - Banner ad Dismissed");
		}

		void MmediaAdAgentOnPresentScreen ()
		{
			Tools.Logger.Log (Tools.Logger.LogComponents.Ads, "Mmedia - Banner ad Displayed");
		}
		
		
		void MmediaAdAgentOnHideFullscreenAds ()
		{
			OnFullscreenAdDismissed();
		}

		void MmediaAdAgentOnShowFullscreenAds ()
		{
			OnFullscreenAdDisplayed();
		}
		
		void MmediaAdAgentOnOnFailedToReceiveAdInterstitial (string err)
		{	
			Tools.Logger.Log(Tools.Logger.LogComponents.Ads, "MmediaAdAgent - Failed To Receive Ad Interstitial: " + err);
			// A failure whose text contains the playback-queue message still counts as ready,
			// since an ad is already queued. Any other error clears readiness.
			IsFullscreenAdsReady = err.Contains("Previously fetched ad exists in the playback queue");
		}
		
		void MmediaAdAgentOnOnReceiveAdInterstitial ()
		{	
			Tools.Logger.Log (Tools.Logger.LogComponents.Ads, "MmediaAdAgent - Received Ad Interstitial");
			IsFullscreenAdsReady = true;
		}

		public override void DisplayBannerAds (int verticalOffset)
		{
			Tools.Logger.Log (Tools.Logger.LogComponents.Ads, "Showing Mmedia banner ads");
		
			try
			{
				// A zero offset uses the Phone layout, and any other offset uses the Custom
				// layout, passing 0 and the offset as its extra arguments.
				if (verticalOffset == 0) {
					MmediaAd.Instance ().LoadBannerAd (MmediaAd.BannerAdType.Text, MmediaAd.AdLayout.Phone, false);
				} else {
					MmediaAd.Instance ().LoadBannerAd (MmediaAd.BannerAdType.Text, MmediaAd.AdLayout.Custom, 0, verticalOffset, false);
				}
			}
			catch ( Exception ex )
			{
				// A failed banner load is logged to the Unity console instead of being thrown to
				// the caller.
				UnityEngine.Debug.LogError (ex);
			}
		}
		
		public override void HideBannerAds()
		{
			MmediaAd.Instance().DestroyBannerAd();
			base.HideBannerAds();
		}

		
		public override void RefreshBannerAds()
		{	
			MmediaAd.Instance().RefreshBannerAd();
		}

		
		public override void PreloadFullscreenAds()
		{	
			IsFullscreenAdsReady=false;
			MmediaAd.Instance().LoadInterstitialAd(true);
		}
		
		public override void DisplayFullscreenAds()
		{
			Tools.Logger.Log(Tools.Logger.LogComponents.Ads, "Showing Mmedia interstitial ads");
			MmediaAd.Instance().ShowInterstitialAd();
			// The next interstitial is requested right after showing, which sets readiness to
			// false until the received event fires.
			PreloadFullscreenAds();
		}
		
		public override void EndSession()
		{	
			// Once the agent is destroyed, a later StartSession builds a fresh one carrying the
			// currently stored IDs.
			if ( UnityEngine.GameObject.Find("MmediaAdAgent") != null)
			{
				UnityEngine.Object.Destroy (UnityEngine.GameObject.Find ("MmediaAdAgent"));
			}
		}

		void MmediaAdAgentOnFailedToReceiveAd (string err)
		{	
			Tools.Logger.Log(Tools.Logger.LogComponents.Ads, "Mmedia - failed to load banner. Error: " + err);
		}

		void MmediaAdAgentOnReceiveAd ()
		{	
			Tools.Logger.Log(Tools.Logger.LogComponents.Ads, "Mmedia - Received banner ad");
		}

		/// <summary>
		/// Of the banner events, only this one reaches the base class.
		/// </summary>
		void MmediaAdAgentOnAdShown ()
		{	
			Tools.Logger.Log(Tools.Logger.LogComponents.Ads, "Mmedia - MmediaAdAgentOnAdShown");
			OnBannerAdDisplayed ();
		}
	}
}
