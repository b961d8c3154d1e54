/*
 * Displays one skin in the horizontal skin list, reusing the player icon base to draw the skin
 * from a pack texture, and adds a name, a price with a coin icon, and a selection marker. The
 * purchased state is held by the price label's visibility rather than in a field.
 */
using Planet.Model.Store;
using Planet.View.Shared.PlayerIcon;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Store.SkinList.SkinListItem
{
    internal class SkinListItem : Shared.PlayerIcon.PlayerIcon, ISkinListItem
    {
        [Specify]
        private UISprite _background;
        [Specify("CoinIcon")]
        private UISprite _coinIcon;
        [Specify("NameLabel")]
        private UILabel _nameLabel;
        [Specify("PriceLabel")]
        private UILabel _priceLabel;
        [Specify("Selection")]
        private UISprite _selection;

        public SkinListItem([Resource("Prefabs/View/Store/SkinList/SkinListItem")] TestableGameObject obj) : base(obj) {}

        public IExchangeStoreItem Model { get; private set; }

        public bool Selected
        {
            get { return _selection.enabled; }
            set
            {
                _selection.enabled = value;
            }
        }

        public bool Purchased
        {
            // Purchased is true exactly when the price label is hidden.
            get { return !_priceLabel.enabled; }
            set
            {
                // A purchased skin hides both its price and its coin icon.
                _coinIcon.enabled = _priceLabel.enabled = !value;
            }
        }

        /// <summary>
        /// SkinListView uses this width to space neighbouring items.
        /// </summary>
        public int Width
        {
            get { return _background.width; }
        }

        public void Initialize(ITransform parent, Texture2D skinPackTexture, Vector2 offset, IExchangeStoreItem model)
        {
            // Names the object after the model Id. The call on the last line then builds the icon
            // from the model's key, the pack texture and the offset.
            Initialize(parent, model.Id.ToString());
            Purchased = model.Purchased;
            _nameLabel.text = model.Name;
            _priceLabel.text = model.PriceString;
            Model = model;
            Initialize(model.Key, skinPackTexture, offset);
        }
    }
}
