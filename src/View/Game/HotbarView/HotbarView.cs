/*
 * Shows the hotbar: a strip of tool buttons near the bottom of the screen between the joystick and
 * another control widget, plus a button that asks for the inventory. Setup follows a fixed order.
 * CalculateSize re-applies the anchors, and the background's next onChange works out how many
 * buttons fit, fixes the width, records DeadArea and the starting x, then raises Ready with that
 * count. Initialize must come next to create that many buttons, and Update then refreshes them in
 * place. A click selects the clicked button alone, raises ToolButtonClicked and flashes the item
 * name.
 */
using Planet.Model.Map.Item;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.Factory;
using Planet.View.Game.HUD.Controls;
using Planet.View.Shared.ToolButton;
using Planet.View.UIRootInheritor;
using System;
using System.Collections.Generic;
using System.Linq;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.HotbarView
{
    public class HotbarView : ViewBase, IHotbarView
    {
        private readonly IToolButtonFactory _toolButtonFactory;

        /// <summary>
        /// Filled by Initialize in slot order. Update indexes it with the same slot numbers, so
        /// Initialize must run first.
        /// </summary>
        private readonly List<IToolButton> _instantiatedButtons = new List<IToolButton>();

        /// <summary>
        /// Zero until BackgroundOnChange sets it; Initialize and Update both loop over this many
        /// slots.
        /// </summary>
        private int _buttonsCount;

        private readonly ITransform _itemsTableTransform;

        [Specify("")]
        private UISprite _background;

        [Specify("BlockNameLabel")]
        private UILabel _blockNameLabel;

        [Specify("BlockNameLabel")]
        private TweenColor _blockNameLabelTweenColor;

        /// <summary>
        /// Local x captured in BackgroundOnChange. SetLeftHandMode uses it to mirror the hotbar
        /// around the parent's x = 0.
        /// </summary>
        private float _initialPositionX;

        [Specify("InnerBackground")]
        private UISprite _innerBackground;

        [Specify("InnerBackground/ItemsTable")]
        private UITablePositioned _itemsTable;

        [Specify("InnerBackground/ItemsTable/ShowInventoryButton")]
        private UIButtonAdv _showInventoryButton;

        public HotbarView(
            [Resource("Prefabs/View/Game/Toolbox/Hotbar", ScenePath = "UI Root/Game/Toolbox")] TestableGameObject obj,
            IUIRootInheritor uiRoot,
            IControlsView controlsView,
            IToolButtonFactory toolButtonFactory)
            : base(obj)
        {
            _toolButtonFactory = toolButtonFactory;

            _itemsTableTransform = new UnityTransform(_itemsTable.gameObject);
            _showInventoryButton.Clicked += ShowInventoryButtonOnClick;

            // Vertically, the bottom sits 10 pixels above the UI root's bottom edge and the top is
            // the bottom plus the current height, so the height is kept.
            _background.topAnchor.target = _background.bottomAnchor.target = uiRoot.Transform;
            _background.topAnchor.relative = _background.bottomAnchor.relative = 0;
            _background.bottomAnchor.absolute = 10;
            _background.topAnchor.absolute = _background.bottomAnchor.absolute + _background.height;

            // Horizontally, the bar spans from the joystick's right edge (relative 1) to the
            // control widget's left edge (relative 0) less 6 pixels. Both targets are cleared
            // again in BackgroundOnChange.
            _background.leftAnchor.target = controlsView.Joystick.Transform;
            _background.leftAnchor.relative = 1;
            _background.leftAnchor.absolute = 0;

            _background.rightAnchor.target = controlsView.Widget.cachedTransform;
            _background.rightAnchor.relative = 0;
            _background.rightAnchor.absolute = -6;
        }

        public event Action<int> Ready;

        public event Action ShowInventoryButtonClicked;

        public event Action<IToolButton> ToolButtonClicked;

        public Rect DeadArea
        {
            get;
            private set;
        }

        public UIWidget Transform
        {
            get { return _background; }
        }

        public void CalculateSize()
        {
            // Anchors are reset first, then BackgroundOnChange waits for the next change of the
            // background; that handler unsubscribes itself.
            _background.ResetAnchors();
            _background.onChange += BackgroundOnChange;
        }

        public void Initialize(ItemStack[] items)
        {
            if (items.Length < _buttonsCount - 1)
            {
                Logger.LogError(Logger.LogComponents.GUI, "Array count is less than needed");
            }

            for (int i = 0; i < _buttonsCount; i++)
            {
                // Reads items[0] through items[_buttonsCount - 1], and each slot gets a button
                // whatever its stack holds.
                var itemStack = items[i];

                var button = _toolButtonFactory.CreateToolButton(
                    _itemsTableTransform, i.ToString("0000"), itemStack);

                _instantiatedButtons.Add(button);
                button.Clicked += ToolButtonOnClicked;
            }

            // Positions the buttons first so their bounds can be measured.
            _itemsTable.Reposition();
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(_itemsTable.transform);
            // Table width plus twice the inner background's horizontal inset (left absolute minus
            // right absolute), e.g. 560 + 2 * (5 - (-5)) = 580.
            int width = MathU.FloorToInt(bounds.size.x + 2 * (_innerBackground.leftAnchor.absolute - _innerBackground.rightAnchor.absolute));
            _background.width = width;
        }

        public void Reset()
        {
            DeselectAll();
        }

        public void SetLeftHandMode(bool isLeftHandMode)
        {
            // Negates the captured x for left-hand mode, e.g. 120 becomes -120. The y value is
            // kept and z becomes 0.
            Transform.cachedTransform.localPosition = new Vector3(
                isLeftHandMode ? -_initialPositionX : _initialPositionX, Transform.cachedTransform.localPosition.y);
        }

        public void Update(ItemStack[] itemStacks, IToolButton selectedToolButton)
        {
            if (itemStacks.Length < _buttonsCount - 1)
            {
                Logger.LogError(Logger.LogComponents.GUI, "Array count is less than needed");
            }

            for (int i = 0; i < _buttonsCount; i++)
            {
                IToolButton button = _instantiatedButtons[i];
                var itemStack = itemStacks[i];

                _toolButtonFactory.UpdateToolButton(button, i.ToString("0000"), itemStack);

                // Stacks are compared with ==. The matching slot becomes the selected button and
                // blinks.
                if (itemStack == selectedToolButton.ItemStack)
                {
                    SetActiveToolButton(button);
                    button.Blink();
                }
            }

            _itemsTable.Reposition();
        }

        private void OnShowInventoryButtonClicked()
        {
            if (ShowInventoryButtonClicked != null)
            {
                ShowInventoryButtonClicked();
            }
        }

        private void OnToolButtonClicked(IToolButton obj)
        {
            Action<IToolButton> handler = ToolButtonClicked;
            if (handler != null) handler(obj);
        }

        private void ShowInventoryButtonOnClick()
        {
            OnShowInventoryButtonClicked();
        }

        private void ToolButtonOnClicked(IToolButton toolButton)
        {
            // Selection is set before the event is raised, so handlers already see this button as
            // selected.
            SetActiveToolButton(toolButton);
            OnToolButtonClicked(toolButton);
            // Empty slots still raise the event but leave the name label unchanged.
            if (toolButton.ItemStack != null)
            {
                SetBlockNameText(toolButton.ItemStack.DisplayItemName);
            }
        }

        private void BackgroundOnChange()
        {
            // Each slot is counted as 62 plus the table's horizontal padding, with one slot
            // subtracted. For example, an inner width of 700 and padding of 8 give floor(700 / 70)
            // - 1 = 9. A width of 900 gives 12 - 1 = 11, which the check below turns into 9.
            _buttonsCount = MathU.FloorToInt(_innerBackground.width / (62 + _itemsTable.padding.x)) - 1;
            if (_buttonsCount > 10)
            {
                _buttonsCount = 9;
            }
            _background.onChange -= BackgroundOnChange;
            
            // Dropping the left and right targets fixes the width from here on, so Initialize can
            // set it from the buttons.
            _background.rightAnchor.target = null;
            _background.leftAnchor.target = null;
            
            // DeadArea is the background's rectangle in screen pixels. Its centre comes from the
            // anchor camera and its size from the widget scale times the parent's x scale, and it
            // is shifted by half that size.
            Vector3 pos = _background.anchorCamera.WorldToScreenPoint(_background.transform.position);
            Vector2 s = _background.GetVector2Scale(true) * (Obj.Transform.Parent.LocalScale.x);

            DeadArea = new Rect(pos.x - s.x * .5f, pos.y - s.y * .5f, s.x, s.y);

            // Taken after the anchors are released, as the base position for SetLeftHandMode.
            _initialPositionX = Transform.cachedTransform.localPosition.x;
            OnReady(_buttonsCount);
        }

        private void DeselectAll()
        {
            for (int i = 0; i < _instantiatedButtons.Count; i++)
            {
                if (_instantiatedButtons[i].Selected)
                {
                    _instantiatedButtons[i].Selected = false;
                }
            }
        }

        private IToolButton GetToolButton(int pos)
        {
            if (pos > _instantiatedButtons.Count - 1)
            {
                return _instantiatedButtons.Last();
            }

            return _instantiatedButtons[pos];
        }

        protected virtual void OnReady(int obj)
        {
            Action<int> handler = Ready;
            if (handler != null) handler(obj);
        }

        private void SetActiveToolButton(IToolButton toolButton)
        {
            DeselectAll();
            toolButton.Selected = true;
        }

        private void SetActiveToolButton(int index)
        {
            IToolButton selectedButton;

            if (index > -1)
            {
                var button = GetToolButton(index);
                selectedButton = button;
            }
            else
            {
                selectedButton = _instantiatedButtons.FirstOrDefault(i => i.ItemStack == null);
            }

            if (selectedButton != null)
            {
                SetActiveToolButton(selectedButton);
            }
            else
            {
                Logger.LogWarning(Logger.LogComponents.GUI, "Invalid hotkey index");
            }
        }

        private void SetBlockNameText(string value)
        {
            _blockNameLabel.text = value;
            // Restarting the tween from its beginning replays the colour fade on every click, even
            // for the same name.
            _blockNameLabelTweenColor.ResetToBeginning();
            _blockNameLabelTweenColor.Play(true);
        }
    }
}
