/*
 * Controls the hotbar view over the creative inventory's hot bar. The view's Ready event triggers
 * a one-time Initialize with the hot bar contents and is then passed on with the hotbar size.
 * After that, Update redraws the bar around a chosen tool button. Clicks on the inventory button
 * or on a tool button are raised again for listeners.
 */
using System;
using Planet.Model.Inventory;
using Planet.View;
using Planet.View.Game.HotbarView;
using Planet.View.Shared.ToolButton;
using UnityEngine;

namespace Planet.Controller.Game.Toolbox.Hotbar
{
    public class HotbarController : BaseViewController, IHotbarController
    {
        private readonly IInventoryCreative _inventoryCreative;
        private readonly IHotbarView _view;

        public HotbarController(IHotbarView view, 
                                IViewStack viewStack, 
                                IInventoryCreative inventoryCreative)
            : base(viewStack)
        {
            _view = view;
            _inventoryCreative = inventoryCreative;
            // All three view events are hooked here; Ready is removed again after its first call,
            // in ViewOnReady.
            _view.Ready += ViewOnReady;
            _view.ShowInventoryButtonClicked += ViewOnShowInventoryButtonClicked;
            _view.ToolButtonClicked += ViewOnToolButtonClicked;
        }

        public event Action<int> Ready;
        public event Action ShowInventoryButtonClicked;
        public event Action<IToolButton> ToolButtonClicked;

        public Rect DeadArea
        {
            get
            {
                return _view.DeadArea;
            }
        }

        public override IView View
        {
            get 
            {
                return _view;
            }
        }

        public void Reset()
        {
            _view.Reset();
        }

        /// <summary>
        /// Each call sends the creative inventory's current hot bar together with the tool button,
        /// so the controller keeps no copy of the bar's contents.
        /// </summary>
        public void Update(IToolButton toolButton)
        {
            _view.Update(_inventoryCreative.HotBar, toolButton);
        }

        public void SetLeftHandMode(bool isLeftHandMode)
        {
            _view.SetLeftHandMode(isLeftHandMode);
        }

        public void CalculateSize()
        {
            _view.CalculateSize();
        }

        private void OnShowInventoryButtonClicked()
        {
            var handler = ShowInventoryButtonClicked;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnToolButtonClicked(IToolButton obj)
        {
            var handler = ToolButtonClicked;
            if (handler != null)
            {
                handler(obj);
            }
        }

        private void ViewOnReady(int hotbarSize)
        {
            // Unsubscribing first makes initialization run only once; a second Ready from the view
            // would neither reinitialize nor reach this controller's Ready.
            _view.Ready -= ViewOnReady;
            _view.Initialize(_inventoryCreative.HotBar);
            // Listeners receive the size only after Initialize has run with the hot bar.
            OnReady(hotbarSize);
        }

        private void ViewOnShowInventoryButtonClicked()
        {
            OnShowInventoryButtonClicked();
        }

        private void ViewOnToolButtonClicked(IToolButton toolButton)
        {
            OnToolButtonClicked(toolButton);
        }

        private void OnReady(int obj)
        {
            var handler = Ready;
            if (handler != null)
            {
                handler(obj);
            }
        }
    }
}
