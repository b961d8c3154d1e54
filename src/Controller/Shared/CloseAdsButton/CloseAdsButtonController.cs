using System;
using Planet.Ads;
using Planet.View;
using Planet.View.Shared.CloseAdsButton;

namespace Planet.Controller.Shared.CloseAdsButton
{
    /// <summary>
    /// The button that offers to remove ads: it appears at the corner the ads manager reports for
    /// a shown banner and goes with the banner.
    /// </summary>
    public class CloseAdsButtonController : BaseViewController, ICloseAdsButtonController
    {
        private readonly ICloseAdsButtonView _view;

        public CloseAdsButtonController(ICloseAdsButtonView view, IViewStack viewStack)
            : base(viewStack)
        {
            _view = view;
            _view.Clicked += ViewOnClicked;
            AdsManager.BannerAdDisplayed += _view.Show;
            AdsManager.BannerAdHide += Close;
        }

        public event Action Clicked;

        public override IView View
        {
            get { return _view; }
        }

        private void ViewOnClicked()
        {
            var handler = Clicked;
            if (handler != null) handler();
        }
    }
}
