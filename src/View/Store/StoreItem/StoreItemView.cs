/*
 * Renders one tile of the store grid for either a real-money purchase item or an exchange item
 * bought with in-game currency, including skin packs. Initialize first resets every toggle,
 * because tiles are pooled and reused. It then picks a layout: a price icon and a centered price
 * label for unpurchased exchange items, a "skin pack" caption with a bought/total counter for skin
 * packs, a purchased icon for bought items, and a bonus badge for purchase items. A click on the
 * background raises Clicked with the tile's model.
 */
using System;
using Planet.Enums;
using Planet.Model.Store;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Store.StoreItem
{
    internal class StoreItemView : RuntimeInstantiatedItem, IStoreItemView
    {
        /// <summary>
        /// Fallback sprite names, chosen by item kind when the atlas lacks the model's sprite.
        /// </summary>
        private const string ExchangeDefaultSpriteName = "ExchangeItems/Default";
        private const string PurchaseDefaultSpriteName = "PurchaseItems/$0.99";
        [Specify]
        private UISprite _background;
        [Specify("BonusAmount/Label")]
        private UILabel _bonusAmountLabel;
        [Specify("BonusAmount")]
        private UISprite _bonusAmountSprite;
        [Specify("ItemIcon")]
        private UISprite _itemIcon;
        /// <summary>
        /// A fixed anchor against the tile background, used to lay out the price label when no
        /// price icon is shown.
        /// </summary>
        private readonly AnchorAbsolute _defaultLabelAnchor;
        /// <summary>
        /// The prefab's price font size, restored on each Initialize because skin packs change it
        /// to 20.
        /// </summary>
        private readonly int _initialLabelSize;
        [Specify("NameLabel")]
        private UILabel _nameLabel;
        [Specify("PriceIcon")]
        private UISprite _priceIcon;
        [Specify("PriceLabel")]
        private UILabel _priceLabel;
        [Specify("PurchasedIcon")]
        private UISprite _purchasedIcon;
        [Specify("PurchasedAmount")]
        private UILabel _purchasedAmount;

        public StoreItemView([Resource("Prefabs/View/Store/StoreItem")] TestableGameObject obj) : base(obj)
        {
            UIEventListener.Get(_background.gameObject).onClick += delegate { BackgroundOnClick(); };
            _defaultLabelAnchor = new AnchorAbsolute(_background, 20, -20, 18, 46, NGUIExtensions.UnifiedAnchorRelative.LeftRightBottom);
            _initialLabelSize = _priceLabel.fontSize;
        }

        #region Implementation of IStoreItemView

        public event Action<IStoreItem> Clicked;

        #endregion

        #region Implementation Of Planet.Tools.Pool.IPoolable

        public void OnGetFromPool()
        {
            Enabled = true;
        }

        public void OnPutToPool()
        {
            // Dropping subscribers keeps a pooled tile from calling old handlers after it is
            // reused.
            Clicked = null;
            Enabled = false;
        }

        #endregion

        public IStoreItem StoreItem { get; private set; }

        public void Initialize(ITransform parent, IStoreItem model, int purchasedAmount = -1, int count = -1)
        {
            base.Initialize(parent, model.Id.ToString());
            _nameLabel.text = model.Name;
            _priceLabel.text = model.PriceString;
            StoreItem = model;
            _itemIcon.spriteName = model.Sprite;
            _bonusAmountSprite.gameObject.SetActive(false);
            _purchasedIcon.enabled = false;
            _purchasedAmount.enabled = false;
            _priceLabel.enabled = true;
            _priceLabel.fontSize = _initialLabelSize;
            // Any model that is not an IPurchaseStoreItem is cast to IExchangeStoreItem. A model
            // of neither kind throws InvalidCastException.
            var purchaseStoreItem = model as IPurchaseStoreItem;
            if (purchaseStoreItem == null)
            {
                var exchangeStoreItem = (IExchangeStoreItem)model;
                bool isSkinPack = exchangeStoreItem.Type == protocol.ExchangeType.Skin;
                if (exchangeStoreItem.Purchased)
                {
                    _priceIcon.enabled = false;
                    _purchasedIcon.enabled = true;
                    _priceLabel.SetUnifiedAnchor(_defaultLabelAnchor);
                    // A purchased skin pack keeps its label, which is replaced with the skin-pack
                    // caption below. Other purchased items hide the price text entirely.
                    if (isSkinPack == false)
                    {
                        _priceLabel.enabled = false;
                    }
                }
                else if (isSkinPack == false)
                {
                    _priceIcon.enabled = true;
                    // Detaches the label from its anchors and centres it horizontally at local x =
                    // 0, keeping its y position.
                    _priceLabel.SetAnchor((UnityEngine.GameObject)null);
                    _priceLabel.cachedTransform.localPosition = new UnityEngine.Vector2(0, _priceLabel.cachedTransform.localPosition.y);
                    // Long prices are fixed at width 70 and shrunk to fit. For example, "12,500"
                    // has 6 characters and shrinks, while "500" resizes freely.
                    if (_priceLabel.text.Length > 5)
                    {
                        _priceLabel.width = 70;
                        _priceLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
                    }
                    else
                    {
                        _priceLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                    }
                }

                // Runs after the purchased branch, so the skin-pack caption and layout apply
                // whether or not the pack is bought.
                if (isSkinPack)
                {
                    _priceIcon.enabled = false;
                    _priceLabel.SetUnifiedAnchor(_defaultLabelAnchor);
                    _priceLabel.text = LangResources.Store.SkinPack;
                    _priceLabel.fontSize = 20;
                    if (purchasedAmount > 0 && count > 0)
                    {
                        // For example, 4 of 4 shows the purchased icon and 2 of 4 shows "2/4".
                        // With the default -1 arguments no counter is shown.
                        if (purchasedAmount == count)
                        {
                            _purchasedIcon.enabled = true;
                        }
                        else
                        {
                            _purchasedAmount.text = String.Format("{0}/{1}", purchasedAmount, count);
                            _purchasedAmount.enabled = true;
                        }
                    }
                }
            }
            else
            {
                // Real-money items have no coin icon. Their price text is anchored like the other
                // layouts without a price icon.
                _priceIcon.enabled = false;
                _priceLabel.SetUnifiedAnchor(_defaultLabelAnchor);
                if (purchaseStoreItem.BonusAmount > 0)
                {
                    _bonusAmountSprite.gameObject.SetActive(true);
                    // The badge appears only for a positive bonus, and its text comes from the
                    // localized format with the bonus amount.
                    _bonusAmountLabel.text = String.Format(LangResources.Store.BonusAmount, purchaseStoreItem.BonusAmount);
                }
            }

            if (_itemIcon.atlas.GetSprite(model.Sprite) == null)
            {
                // Purchase items fall back to a different default sprite than exchange items.
                _itemIcon.spriteName = purchaseStoreItem == null ? ExchangeDefaultSpriteName : PurchaseDefaultSpriteName;
            }
        }

        protected virtual void OnClicked()
        {
            Action<IStoreItem> handler = Clicked;
            if (handler != null)
            {
                handler(StoreItem);
            }
        }

        private void BackgroundOnClick()
        {
            OnClicked();
        }
    }
}
