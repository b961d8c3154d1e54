/*
 * Drives a drop-down list of skin packs in the header. A button toggles the list's background on
 * and off and flips its arrow. Initialize stacks the given items vertically, stripes them, sizes
 * them to the panel width, and sets the background height to fit them, up to the height the
 * background had at construction. Update shows the chosen pack on the button, closes the list and
 * marks only the matching item as selected.
 */
using System.Collections.Generic;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.View.Store.SkinList.SkinListDropDown.SkinListDropDownItem;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Store.SkinList.SkinListDropDown
{
    internal class SkinListDropDown : TestableComponent
    {
        [Specify("Background")]
        private UISprite _background;
        [Specify("Button")]
        private Tools.NGUIExtensions.UIIconButton _button;
        [Specify("Button/Arrow")]
        private UISprite _arrowSprite;
        [Specify("Background/Grey/LightGrey")]
        private UISprite _lightGreyBackground;
        /// <summary>
        /// _uiPanel and _uiScrollView share one path, so both are components of the same list
        /// object.
        /// </summary>
        [Specify("Background/Grey/LightGrey/List")]
        private UIPanel _uiPanel;
        [Specify("Background/Grey/LightGrey/List")]
        private UIScrollView _uiScrollView;
        /// <summary>
        /// The background's height at construction. It serves as the upper limit for the fitted
        /// list height.
        /// </summary>
        private readonly int _maxHeight;
        private List<ISkinListDropDownItem> _list;

        public SkinListDropDown(TestableGameObject obj) : base(obj)
        {
            _maxHeight = Mathf.Abs(_background.height);
            // Items that callers parent under ItemsTransform end up inside the scroll view.
            ItemsTransform = new UnityTransform(_uiScrollView.gameObject);

            _button.Clicked += ButtonOnClicked;
        }

        public ITransform ItemsTransform { get; private set; }

        private void ButtonOnClicked()
        {
            // Clears any change callback on the background before toggling, so nothing bound to it
            // runs when the list opens or closes.
            _background.onChange = null;
            SetDropDownState(!_background.gameObject.activeSelf);
        }

        public void Close()
        {
            SetDropDownState(false);
        }

        public void Initialize(List<ISkinListDropDownItem> list)
        {
            // The list is kept even when it is empty, so a later Update loops over zero items.
            _list = list;
            if (list.Count == 0)
            {
                Logger.LogWarning(Logger.LogComponents.GUI, "Amount of ISkinListDropDownItem is zero! This shouldn't happen ©");
                return;
            }
            ISkinListDropDownItem prev = null;
            // Each item after the first is placed below the previous one, offset by that item's
            // height.
            for (int i = 0; i < list.Count; i++)
            {
                ISkinListDropDownItem item = list[i];
                if (prev != null)
                {
                    item.SetAfter(SetAfterDirection.Bottom, prev, prev.Height);
                }
                // Odd indices get the light colour, giving alternating stripes.
                item.SetLightBackgroundColor(i % 2 > 0);
                item.SetWidth((int)_uiPanel.GetViewSize().x);
                prev = item;
            }
            // Uses the last item's height for every row, plus six times the inner background's
            // bottom anchor offset. For example, 5 rows of 40 with an offset of 4 give 200 + 24 =
            // 224, and that is then capped at _maxHeight.
            int height = list.Count * prev.Height + _lightGreyBackground.bottomAnchor.absolute * 6;
            if (height > _maxHeight)
            {
                height = _maxHeight;
            }

            // A negative bottom anchor offset extends the background downward by the computed
            // height.
            _background.bottomAnchor.absolute = -height;

            // The one-shot handler resets the scroll view on its first clip move, so the list
            // starts at its top after being laid out.
            _uiPanel.onClipMove += a =>
            {
                _uiPanel.onClipMove = null; // иначе этот метод будет дёргаться каждый раз, когда листается список
                _uiScrollView.ResetPosition();
            };
        }

        public void Update(Model.Store.IExchangeStoreItem model)
        {
            _button.Icon.spriteName = model.Sprite;
            _button.Label.text = model.Name;
            SetDropDownState(false);
            foreach (ISkinListDropDownItem item in _list)
            {
                // Items are matched by model Id, so at most the items sharing that Id appear
                // selected.
                item.Selected = item.Model.Id == model.Id;
            }
        }

        private void SetDropDownState(bool value)
        {
            _background.gameObject.SetActive(value);
            // The arrow is flipped vertically while the list is open.
            _arrowSprite.flip = value ? UIBasicSprite.Flip.Vertically : UIBasicSprite.Flip.Nothing;
        }
    }
}
