/*
 * Wraps the palette's scroll view, grid and scroll bar, and keeps the tool buttons added to it so
 * that a cell size change applies to all of them. Callers add buttons first, then set CellSize if
 * needed and call Initialize. Initialize lays the grid out with the given number per line and
 * scrolls back to the start.
 */
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.ToolButton;
using System.Collections.Generic;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Toolbox
{
    internal class Palette : TestableComponent
    {
        [Specify("ScrollView/ItemsGrid")]
        private UIGrid _itemsGrid;

        /// <summary>
        /// The panel and the scroll view come from the same ScrollView object.
        /// </summary>
        [Specify("ScrollView")]
        private UIPanel _panel;

        [Specify("ScrollBar")]
        private UIScrollBar _scrollBar;

        [Specify("ScrollView")]
        private UIScrollView _scrollView;
        
        private readonly List<IToolButton> _toolButtons = new List<IToolButton>();

        public Palette(TestableGameObject obj) : base(obj)
        {
        }

        public float CellSize
        {
            get
            {
                return ItemsGrid.cellHeight;
            }
            set
            {
                // Cells stay square, and each button is scaled one unit smaller than the cell, so
                // a cell of 100 gives 99 x 99 buttons. Only buttons already added are resized.
                ItemsGrid.cellHeight = ItemsGrid.cellWidth = value;

                for (int i = 0; i < _toolButtons.Count; i++)
                {
                    _toolButtons[i].Scale = new Vector2(value - 1, value - 1);
                }
            }
        }

        public int ItemsCount
        {
            get { return _toolButtons.Count; }
        }

        public UIGrid ItemsGrid
        {
            get { return _itemsGrid; }
        }

        public UIPanel Panel
        {
            get { return _panel; }
        }

        public UIScrollBar ScrollBar
        {
            get { return _scrollBar; }
        }

        public Vector3 ScrollBarScale
        {
            // Falls back to zero when the scroll bar is missing.
            get { return ScrollBar ? (Vector3)ScrollBar.foregroundWidget.GetVector2Scale(false) : Vector3.zero; }
        }

        public float ScrollBarsXScale
        {
            get { return ScrollBar.backgroundWidget.width; }
        }

        public UIScrollView ScrollView
        {
            get { return _scrollView; }
        }

        public void AddButton(IToolButton toolButton)
        {
            _toolButtons.Add(toolButton);
        }

        public void Initialize(int maxItemsPerLine)
        {
            ItemsGrid.maxPerLine = maxItemsPerLine;
            ItemsGrid.Reposition();
            // Puts the grid back at the scroll view's origin after repositioning, before the
            // scroll view resets.
            ItemsGrid.transform.localPosition = Vector3.zero;
            ResetPosition();
        }

        public void ResetPosition()
        {
            ScrollView.ResetPosition();
        }
    }
}
