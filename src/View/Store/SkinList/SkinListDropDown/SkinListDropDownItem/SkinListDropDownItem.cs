/*
 * Renders one row of the skin-pack drop-down, showing the pack's name and icon, a selection
 * marker, and either a purchased icon or a "bought/total" counter. A click on the row's background
 * raises Clicked with the row's model. Rows are pooled: being put into the pool drops all Clicked
 * subscribers and disables the row, and taking one out enables it again. The drop-down uses
 * Height, SetWidth and SetLightBackgroundColor to lay rows out.
 */
using System;
using Planet.Model.Store;
using Planet.View.Game.Shared;
using Planet.View.Shared.PlayerIcon;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Store.SkinList.SkinListDropDown.SkinListDropDownItem
{
    internal class SkinListDropDownItem : RuntimeInstantiatedItem, ISkinListDropDownItem
    {
        [Specify]
        private UISprite _background;
        [Specify("Icon")]
        private UISprite _icon;
        [Specify("NameLabel")]
        private UILabel _nameLabel;
        [Specify("Selection")]
        private UISprite _selection;
        [Specify("PurchasedIcon")]
        private UISprite _purchasedIcon;
        [Specify("PurchasedAmount")]
        private UILabel _purchasedAmount;
        /// <summary>
        /// The background colour from the prefab, read in the constructor and used for dark (even)
        /// rows.
        /// </summary>
        private readonly Color _darkColor;
        private readonly Color _lightColor = new Color(0.4f, 0.4f, 0.4f);

        public SkinListDropDownItem([Resource("Prefabs/View/Store/SkinList/SkinListDropDownItem")] TestableGameObject obj) : base(obj)
        {
            UIEventListener.Get(_background.gameObject).onClick += delegate { OnClick(); };
            _darkColor = _background.color;
        }

        public event Action<IExchangeStoreItem> Clicked;

        #region Implementation Of ISkinListDropDownItem

        public IExchangeStoreItem Model { get; private set; }

        #endregion

        #region Implementation Of Planet.Tools.Pool.IPoolable

        public void OnGetFromPool()
        {
            Enabled = true;
        }

        public void OnPutToPool()
        {
            // Clearing subscribers keeps a reused row from calling handlers left over from its
            // previous use.
            Clicked = null;
            Enabled = false;
        }

        #endregion

        public int Height
        {
            get
            {
                // The drop-down uses this height as the vertical step between rows.
                return _background.height;
            }
        }

        /// <summary>
        /// The two indicators are hidden first, so a reused row never keeps a stale state. With the
        /// default -1 arguments neither indicator is shown.
        /// </summary>
        public void Initialize(ITransform parent, IExchangeStoreItem model, int purchasedAmount = -1, int count = -1)
        {
            // The row is named after the model Id.
            base.Initialize(parent, model.Id.ToString());
            _purchasedIcon.enabled = false;
            _purchasedAmount.enabled = false;
            _nameLabel.text = model.Name;
            Model = model;
            _icon.spriteName = model.Sprite;
            if (purchasedAmount > 0 && count > 0)
            {
                // For example, 5 of 5 shows the purchased icon, while 3 of 5 shows "3/5". Zero or
                // negative values show neither.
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

        public void SetLightBackgroundColor(bool isLight)
        {
            _background.color = isLight ? _lightColor : _darkColor;
        }

        public void SetWidth(int width)
        {
            _background.width = width;
        }

        /// <summary>
        /// Write-only: toggles the selection sprite, and the drop-down sets it from an Id match.
        /// </summary>
        public bool Selected
        {
            set
            {
                _selection.enabled = value;
            }
        }

        protected virtual void OnClicked()
        {
            Action<IExchangeStoreItem> handler = Clicked;
            if (handler != null) { handler(Model); }
        }

        private void OnClick() { OnClicked(); }
    }
}
