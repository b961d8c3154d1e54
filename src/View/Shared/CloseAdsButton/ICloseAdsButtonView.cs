/*
 * Close-ads button that is shown at a screen position and raises Clicked.
 */
using System;
using Uniject;
using UnityEngine;

namespace Planet.View.Shared.CloseAdsButton
{
    public interface ICloseAdsButtonView : ITestableComponent, IView
    {
        event Action Clicked;

        void Show(Vector2 screenPosition);
    }
}
