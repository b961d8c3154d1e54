/*
 * Builds an inventory palette that spans the UI root's width and runs from its top edge down to
 * the hotbar, with one tool button for each non-null item stack. Initialize only stores the item
 * list. The buttons are created later, the first time the background's onChange fires and runs
 * CalculateSize. CalculateSize measures the free area inside the inner background, picks a square
 * cell size and a per-line count, and passes both to the Palette. Button clicks are re-raised
 * through ToolButtonClicked, and the close button uses the base class's escape handling.
 */
using Planet.Model.Map.Item;
using Planet.View;
using Planet.View.Factory;
using Planet.View.Game.HotbarView;
using Planet.View.Game.Toolbox;
using Planet.View.Shared.ToolButton;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using System;
using System.Collections.Generic;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.Game.Toolbox.InventoryWindowView
{
    internal class InventoryWindowView : InteractableViewBase, IInventoryWindowView
    {
        [Specify("")]
        private UISprite _background;

        [Specify("BackgroundInner/TopStrip")]
        private UISprite _topStrip;

        [Specify("BackgroundInner")]
        private UISprite _backgroundInner;

        [Specify("BackgroundInner/TopStrip/CloseButton")]
        private UIButtonAdv _closeButton;

        [Specify("BackgroundInner/Palette", CreateIfMissing = true)]
        private Palette _palette;

        [Specify("BackgroundInner/TopStrip/Label")]
        private UILabel _inventoryLabel;

        private readonly IToolButtonFactory _toolButtonFactory;

        /// <summary>
        /// Set by Initialize. It must be non-null before the background first changes, because
        /// CalculateSize reads its Count.
        /// </summary>
        private IList<ItemStack> _items;

        public InventoryWindowView(
            [Resource("Prefabs/View/Game/Toolbox/InventoryWindow", ScenePath = "UI Root/Game/Toolbox")] TestableGameObject obj,
            IUIRootInheritor uiRoot,
            IHotbarView hotbarView,
            IToolButtonFactory toolButtonFactory)
            : base(obj)
        {
            _toolButtonFactory = toolButtonFactory;

            // Stretches the background across the full UI root width, and from the root's top edge
            // down to the hotbar's top edge (bottom anchor relative 1 on the hotbar widget), with
            // no pixel offsets.
            _background.topAnchor.target = uiRoot.Transform;
            _background.topAnchor.relative = 1;
            _background.topAnchor.absolute = 0;
            _background.bottomAnchor.target = hotbarView.Transform.cachedTransform;
            _background.bottomAnchor.relative = 1;
            _background.bottomAnchor.absolute = 0;
            _background.leftAnchor.target = uiRoot.Transform;
            _background.leftAnchor.relative = 0;
            _background.leftAnchor.absolute = 0;
            _background.rightAnchor.target = uiRoot.Transform;
            _background.rightAnchor.relative = 1;
            _background.rightAnchor.absolute = 0;
            // CalculateSize runs on the background's onChange rather than here, so it reads the
            // widget sizes as they are at that point.
            _background.onChange += CalculateSize;

            _closeButton.Clicked += CloseButtonOnClicked;
        }

        public event Action<IToolButton> ToolButtonClicked;

        protected override void UpdateLocalization()
        {
            _inventoryLabel.text = Enums.LangResources.Game.Inventory;
        }

        public void Initialize(IList<ItemStack> items)
        {
            _items = items;
        }

        private void CloseButtonOnClicked()
        {
            OnEscapePressed();
        }

        private void ToolButtonOnClicked(IToolButton obj)
        {
            OnToolButtonClicked(obj);
        }

        protected virtual void OnToolButtonClicked(IToolButton obj)
        {
            Action<IToolButton> handler = ToolButtonClicked;
            if (handler != null) handler(obj);
        }

        private void CalculateSize()
        {
            // Unsubscribing first makes the layout run once, so later size changes do not create a
            // second set of buttons.
            _background.onChange -= CalculateSize;
            
            // Strip height plus its top inset. For example, a height of 60 with a top absolute of
            // -10 gives 70.
            int topStripHeight = _topStrip.height + MathU.Abs(_topStrip.topAnchor.absolute);

            // Subtracts the strip and the panel's vertical insets (-top + bottom). Continuing the
            // example, an inner height of 700 with panel anchors top -20 and bottom 10 gives 700 -
            // 70 - 30 = 600.
            int backgroundClearHeight = _backgroundInner.height - topStripHeight -
                (-_palette.Panel.topAnchor.absolute + _palette.Panel.bottomAnchor.absolute);
            // Inner width minus both horizontal panel insets taken as absolute values, e.g. 950 -
            // (25 + 25) = 900.
            int backgroundClearWidth = _backgroundInner.width -
                (MathU.Abs(_palette.Panel.leftAnchor.absolute) + MathU.Abs(_palette.Panel.rightAnchor.absolute));

            Vector2 clearBackgroundRect = new Vector2(backgroundClearWidth, backgroundClearHeight);
            for (int i = 0; i < _items.Count; i++)
            {
                var item = _items[i];

                // Empty slots get no button, but the index i still feeds the name, so names keep
                // their slot numbers (an item in slot 7 is named 0007).
                if (item == null)
                {
                    continue;
                }

                // Zero-padded four-digit names keep string order equal to numeric order for up to
                // 10000 slots.
                var button = _toolButtonFactory.CreateToolButton(
                    new UnityTransform(_palette.ItemsGrid.gameObject),
                    i.ToString("0000"),
                    item,
                    _palette.ScrollView);

                button.Clicked += ToolButtonOnClicked;
                _palette.AddButton(button);
            }

            int maxItemsPerLine;
            // Side of a square cell that would fit every item into the free area. A larger size is
            // used only if it is bigger than the prefab's cell. For example, a 900x600 area with
            // 54 items gives a side of 100. With no items the prefab's cell is kept.
            float cellSide = _palette.ItemsCount > 0
                ? MathU.Sqrt(clearBackgroundRect.x * clearBackgroundRect.y / _palette.ItemsCount)
                : 0f;
            // The else branch keeps the prefab's cell. For example, a cell of 40 in a 900-wide
            // area gives floor(900 / 40) = 22 per line.
            if (cellSide > _palette.CellSize)
            {
                // With a side of 100, 900 / 100 gives 9 per line, so 54 items fill 6 rows that are
                // 600 high.
                maxItemsPerLine = MathU.FloorToInt(clearBackgroundRect.x / cellSide);
                // Set after all the buttons have been added, so the setter resizes every one of
                // them.
                _palette.CellSize = cellSide;
            }
            else
            {
                maxItemsPerLine = MathU.FloorToInt(clearBackgroundRect.x / _palette.CellSize);
            }

            _palette.Initialize(maxItemsPerLine);
        }
    }
}
