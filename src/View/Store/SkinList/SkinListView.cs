/*
 * Runs the skin selection screen, with a horizontal scroll list of skins, a skin-pack drop-down in
 * the header, a coin counter, and Buy, Back and More Coins buttons. Update lays the items out left
 * to right, selects the one matching the current skin id, and records its position. SetToCurrent
 * then scrolls the list so that item sits at the screen background's position. When the pack is
 * already purchased, the Buy button is disabled and the Back button moves to a centered anchor.
 * Clicks on the buttons, on the backgrounds or on an item close the drop-down. Back goes through
 * OnEscapePressed, while Buy and More Coins raise events for the caller.
 */
using System;
using System.Collections.Generic;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Store.SkinList.SkinListDropDown;
using Planet.View.Store.SkinList.SkinListDropDown.SkinListDropDownItem;
using Planet.View.Store.SkinList.SkinListItem;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Store.SkinList
{
    internal class SkinListView : InteractableViewBase, ISkinListView
    {
        private List<ISkinListItem> _skinListItems;
        [Specify("BackButton")]
        private UIButtonAdv _backButton;
        [Specify]
        private UISprite _background;
        [Specify("BuyButton")]
        private UIButtonAdv _buyButton;
        /// <summary>
        /// A fixed anchor tied to the Buy button's left anchor target. SetBuyButtonState applies it
        /// to the Back button when the Buy button is disabled.
        /// </summary>
        private readonly AnchorAbsolute _centeredPosition;
        [Specify("Header/Coins/Background/CountLabel")]
        private UILabel _coinsLabel;
        [Specify("Header/DropDown", CreateIfMissing = true)]
        private SkinListDropDown.SkinListDropDown _dropDown;
        [Specify("Header/Label")]
        private UILabel _label;
        [Specify("ListBackground")]
        private UISprite _listBackground;
        [Specify("Header/Coins")]
        private UIButtonAdv _moreCoinsButton;
        [Specify("BuyButton/Price/Label")]
        private UILabel _priceLabel;
        /// <summary>
        /// The Back button's anchors as loaded from the prefab, restored while buying is possible.
        /// </summary>
        private AnchorAbsolute _initialPosition;
        /// <summary>
        /// Vector3.zero means no selected item was found. SetToCurrent does nothing while it holds
        /// that value.
        /// </summary>
        private Vector3 _selectedItemPosition = Vector3.zero;
        [Specify("ListBackground/Items")]
        private UIScrollView _uiScrollView;
        public event Action BuySkinPackButtonClicked;
        public event Action MoreCoinsButtonClicked;

        public SkinListView([Resource("Prefabs/View/Store/SkinList/SkinList", ScenePath = "UI Root/Shared")] 
            TestableGameObject obj, IUIRootInheritor uiRootInheritor) : base(obj)
        {
            _background.SetAnchor(uiRootInheritor.Transform);

            _backButton.Clicked += BackButtonOnClicked;
            _buyButton.Clicked += BuyButtonOnClicked;
            // Without a store, the More Coins button never gets a click handler, and both it and
            // the drop-down are disabled.
            if (PlatformDependentConstants.StoreEnabled)
            {
                _moreCoinsButton.Clicked += MoreCoinsButtonOnClicked;
            }
            else
            {
                _moreCoinsButton.Enabled = false;
                _dropDown.Enabled = false;
            }
            _initialPosition = _backButton.Background.GetAnchorsAbsolute();
            _centeredPosition = new AnchorAbsolute(_buyButton.Background.leftAnchor.target, 0, 0, 10, 50, new[]
            {
                0.3445693f,
                0.6566792f,
                0,
                0
            });
            DropDownTransform = _dropDown.ItemsTransform;
            ItemsTransform = new UnityTransform(_uiScrollView.gameObject);

            // Clicking either background dismisses an open drop-down.
            UIEventListener.Get(_background.gameObject).onClick += a => _dropDown.Close();
            UIEventListener.Get(_listBackground.gameObject).onClick += a => _dropDown.Close();

            // Whenever the list background changes, the scroll is reset and then re-centred on the
            // selected item. Close removes this handler.
            _listBackground.onChange += () =>
            {
                Reset();
                SetToCurrent();
            };
        }

        #region Implementation of ISkinListView

        public ITransform DropDownTransform { get; private set; }
        public ITransform ItemsTransform { get; private set; }


        public void DisableMoreCoinsButton()
        {
            // Turns off only the button's background sprite. The Enabled flag is left unchanged.
            _moreCoinsButton.Background.enabled = false;
        }

        public void EnableRegistrationMode(bool state = true)
        {
            // Returns early when there is no store, so the disabled state set in the constructor
            // is never undone.
            if (!PlatformDependentConstants.StoreEnabled)
            {
                return;
            }
            _moreCoinsButton.Enabled = !state;
            _dropDown.Enabled = !state;
        }

        public void SetBackButtonLabelText(string text)
        {
            _backButton.Label.text = text;
        }

        public void SetDropDownListItems(List<ISkinListDropDownItem> list)
        {
            _dropDown.Initialize(list);
        }

        /// <summary>
        /// Clears the flag on every item from the last Update, then sets it on the given item,
        /// which is expected to be one of them.
        /// </summary>
        public void SetSelectedItem(ISkinListItem exchangeStoreItem)
        {
            foreach (ISkinListItem item in _skinListItems)
            {
                item.Selected = false;
            }
            exchangeStoreItem.Selected = true;
        }

        /// <summary>
        /// The items must already exist. This method positions them, selects one and subscribes to
        /// their Clicked events.
        /// </summary>
        public void Update(long coins, Model.Store.IExchangeStoreItem skinPack, List<ISkinListItem> skinListItems, int currentSkinId, bool reset = false)
        {
            _coinsLabel.text = coins.ToString();
            ISkinListItem prev = null;
            _skinListItems = skinListItems;
            _selectedItemPosition = Vector3.zero;
            foreach (ISkinListItem skinListItem in _skinListItems)
            {
                if (prev != null)
                {
                    // Each item is placed 1.1 widths to the right of the previous one. For
                    // example, a width of 100 gives a step of 110.
                    skinListItem.SetAfter(SetAfterDirection.Right, prev, prev.Width * 1.1f);
                }
                skinListItem.Selected = skinListItem.Model.Id == currentSkinId;
                if (skinListItem.Selected)
                {
                    // The world position is recorded after placement, so SetToCurrent can scroll
                    // to it.
                    _selectedItemPosition = skinListItem.Obj.Transform.Position;
                }
                skinListItem.Clicked += SkinListItemOnClicked;
                skinListItem.SetAnimationState(true);
                prev = skinListItem;
            }
            // Pulls the list back inside its bounds after the new layout.
            _uiScrollView.RestrictWithinBounds(false);

            _dropDown.Update(skinPack);
            _priceLabel.text = skinPack.PriceString;
            SetBuyButtonState(!skinPack.Purchased);
            SetToCurrent();
            // A scroll reset happens only when requested and no item matched currentSkinId.
            // Otherwise SetToCurrent has already positioned the list.
            if (_selectedItemPosition == Vector3.zero && reset)
            {
                Reset();
            }
        }

        public override void Close()
        {
            // Assigning null removes every handler on onChange, including the one added in the
            // constructor, so no re-centring runs once the view is closed.
            _listBackground.onChange = null;
            base.Close();
        }

        #endregion

        private void BackButtonOnClicked()
        {
            _dropDown.Close();
            OnEscapePressed();
        }

        private void BuyButtonOnClicked()
        {
            _dropDown.Close();
            OnBuySkinPackButtonClicked();
        }

        private void MoreCoinsButtonOnClicked()
        {
            _dropDown.Close();
            OnMoreCoinsButtonClicked();
        }

        private void SkinListItemOnClicked()
        {
            _dropDown.Close();
        }

        protected virtual void OnBuySkinPackButtonClicked()
        {
            Action handler = BuySkinPackButtonClicked;
            if (handler != null)
            {
                handler();
            }
        }

        protected override void UpdateLocalization()
        {
            _label.text = Enums.LangResources.Common.Skin;
            _backButton.Label.text = Enums.LangResources.Windows.Back;
            _buyButton.Label.text = Enums.LangResources.Store.BuySkinPack;
            base.UpdateLocalization();
        }

        private void OnMoreCoinsButtonClicked()
        {
            Action handler = MoreCoinsButtonClicked;
            if (handler != null)
            {
                handler();
            }
        }

        private void Reset()
        {
            _uiScrollView.ResetPosition();
        }

        private void SetBuyButtonState(bool state)
        {
            _buyButton.Enabled = state;
            // A purchased pack, with the Buy button disabled, moves the Back button to
            // _centeredPosition. Otherwise it keeps its original anchors.
            _backButton.Background.SetUnifiedAnchor(state ? _initialPosition : _centeredPosition);
        }

        private void SetToCurrent()
        {
            if (_selectedItemPosition == Vector3.zero)
            {
                return;
            }
            // The offset from the selected item to the screen background's position. Moving the
            // scroll view by it brings the item to that position, and the last step pulls the list
            // back inside its bounds.
            var move = _background.cachedTransform.position - _selectedItemPosition;
            _uiScrollView.StopScroll();
            _uiScrollView.MoveAbsolute(move);
            _uiScrollView.UpdatePosition();
            _uiScrollView.RestrictWithinBounds(true);
        }
    }
}
