/*
 * Shows a generic buy dialog for an exchange store item, with its price, icon and name, and Buy
 * and Close buttons. Show falls back to a default sprite when the item's sprite is not in the
 * icon's atlas.
 */
using Planet.Model.Store;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Store.BuyStoreItemWindow
{
    internal class BuyStoreItemWindowView : DialogWindowView, IBuyStoreItemWindowView
    {
        /// <summary>
        /// Used when the atlas has no sprite under the item's sprite name.
        /// </summary>
        private const string DefaultSpriteName = "ExchangeItems/Default";
        [Specify("InnerBackground/IconSprite")]
        private UISprite _iconSprite;

        public BuyStoreItemWindowView([Resource("Prefabs/View/Store/BuyStoreItemWindow", ScenePath = "UI Root/ModalWindowsPanel")] 
            TestableGameObject obj, IUIRootInheritor inheritor) : base(obj, inheritor) { }

        /// <summary>
        /// Protected so subclasses can overwrite the price text, as the quantity dialog does with
        /// its total.
        /// </summary>
        [Specify("InnerBackground/PriceLabel")]
        protected UILabel _priceLabel { get; set; }

        public void Show(IExchangeStoreItem exchangeStoreItem)
        {
            _priceLabel.text = exchangeStoreItem.PriceString;
            _iconSprite.spriteName = exchangeStoreItem.Sprite;
            // The sprite name is assigned first and replaced only when the atlas lookup returns
            // null.
            if (_iconSprite.atlas.GetSprite(exchangeStoreItem.Sprite) == null)
            {
                _iconSprite.spriteName = DefaultSpriteName;
            }
            SetParameters(exchangeStoreItem.Name, null, Enums.LangResources.Store.Buy, Enums.LangResources.Windows.Close);
        }
    }
}
