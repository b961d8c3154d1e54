/*
 * Shows a dialog for buying a skin pack, with its name, its price and a player icon built from the
 * pack's texture. While the left mouse button is held, horizontal mouse movement rotates the icon
 * each frame.
 */
using Planet.Enums;
using Planet.Model.Store;
using Planet.View.Shared.PlayerIcon;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Store.BuyStoreItemWindow
{
    internal sealed class BuySkinItemWindowView : DialogWindowView, IBuySkinItemWindowView
    {
        /// <summary>
        /// Negative, so the icon turns opposite to the horizontal mouse movement.
        /// </summary>
        private const float RotationSpeed = -1000f;
        [Specify("InnerBackground/PriceLabel")]
        private UILabel _priceLabel;
        [Specify("InnerBackground/PlayerIcon", CreateIfMissing = true)]
        private PlayerIcon _playerIcon;

        public BuySkinItemWindowView([Resource("Prefabs/View/Store/SkinList/BuySkinItemWindow", ScenePath = "UI Root/ModalWindowsPanel")]
            TestableGameObject obj, IUIRootInheritor inheritor) : base(obj, inheritor) { }

        public void Show(IExchangeStoreItem purchaseStoreItem, Texture2D skinPackTexture, Vector2 textureOffset)
        {
            _priceLabel.text = purchaseStoreItem.PriceString;
            // Passes the pack name as the title and null as the second argument, and uses
            // localized Buy and Close texts for the buttons.
            SetParameters(purchaseStoreItem.Name, null, LangResources.Store.Buy, LangResources.Windows.Close);
            _playerIcon.Initialize(purchaseStoreItem.Key, skinPackTexture, textureOffset);
        }

        public override void Update()
        {
            if (Input.GetMouseButton(0))
            {
                // The rotation is scaled by frame time. For example, an axis value of 0.5 at a
                // deltaTime of 0.02 gives 0.5 × -1000 × 0.02 = -10.
                _playerIcon.Rotate(Input.GetAxis("Mouse X") * RotationSpeed * Time.deltaTime);
            }
            base.Update();
        }
    }
}
