/*
 * Shows a close button at a given screen point and forwards its clicks through Clicked. Show
 * converts the screen point to world space with the UI camera, then shifts the button by half its
 * background size.
 */
using System;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Shared.CloseAdsButton {
    class CloseAdsButtonView : ViewBase, ICloseAdsButtonView
    {
        [Specify] private UIButtonAdv _button;
        private readonly IUIRootInheritor _uiRootInheritor;
        public CloseAdsButtonView([Resource("Prefabs/View/Shared/CloseAdsButton", ScenePath = "UI Root/Shared")] TestableGameObject obj, IUIRootInheritor uiRootInheritor)
            : base(obj)
        {
            _uiRootInheritor = uiRootInheritor;
            _button.Clicked += ButtonOnClicked;
        }

        public event Action Clicked;

        public void Show(Vector2 screenPosition)
        {
            var worldPoint = _uiRootInheritor.Camera.ScreenToWorldPoint(screenPosition);
            this.SetPosition(worldPoint);
            // For example, a 100×40 background moves the button 50 left and 20 down in local units
            // from the converted point.
            this.SetLocalPosition(this.GetLocalPosition() - new Vector3(_button.Background.width*0.5f, _button.Background.height*0.5f));
            Show();
        }

        void ButtonOnClicked()
        {
            OnClicked();
        }

        protected virtual void OnClicked() {
            var handler = Clicked;
            if (handler != null)  handler();
        }
    }
}
