/*
 * Close-ads button controller that raises Clicked with no arguments.
 */
using System;

namespace Planet.Controller.Shared.CloseAdsButton {
    public interface ICloseAdsButtonController : IBaseViewController {
        event Action Clicked;
    }
}
