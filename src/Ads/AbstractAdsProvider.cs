/*
 * Defines what every ad network adapter must provide to AdsManager: session start and end, banner
 * show, hide and refresh, and fullscreen preload and display. Subclasses report readiness through
 * the two flags with protected setters. They report lifecycle changes by calling the protected On
 * methods, which raise the public events the manager subscribes to.
 */
using System;

namespace Planet.Ads
{
    public abstract class AbstractAdsProvider
    {
        protected string BannerId;
        protected string FullscreenId;

        public bool IsFullscreenAdsReady { get; protected set; }
        
        public bool IsBannerAdsReady { get; protected set; }
        
        /// <summary>
        /// Write-only: the value is stored in BannerId for the subclass to read when it talks to
        /// its network.
        /// </summary>
        public virtual string BannerAdId
        {
            set { BannerId = value; }
        }

        public virtual string FullscreenAdId
        {
            set { FullscreenId = value; }
        }

        public event Action FullscreenAdDisplayed;

        public event Action FullscreenAdDismissed;

        public event Action BannerAdDisplayed;

        public event Action BannerAdHide;

        public abstract void StartSession(bool isTestMode);

        public abstract void DisplayBannerAds(int verticalOffset);

        /// <summary>
        /// An override must call this base version, or the hide event never reaches listeners.
        /// </summary>
        public virtual void HideBannerAds()
        {
            if (BannerAdHide != null) BannerAdHide();
        }

        public abstract void RefreshBannerAds();

        public abstract void PreloadFullscreenAds();

        public abstract void DisplayFullscreenAds();

        public abstract void EndSession();

        protected virtual void OnBannerAdDisplayed()
        {
            Action handler = BannerAdDisplayed;
            if (handler != null) handler();
        }

        protected void OnFullscreenAdDisplayed()
        {
            Action handler = FullscreenAdDisplayed;
            if (handler != null) handler();
        }

        protected void OnFullscreenAdDismissed()
        {
            Action handler = FullscreenAdDismissed;
            if (handler != null) handler();
        }
    }
}
