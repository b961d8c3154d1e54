/*
 * Joins the hotbar and the inventory window into one toolbox. The hotbar's inventory button
 * toggles the window. A tool picked on the hotbar or in the window surfaces as ToolButtonClicked,
 * and a pick in the window also updates the hotbar. Opening and closing go through OnWindowShowed,
 * which keeps _windowIsShowing and WindowStateChanged together. The hotbar's first Ready stores
 * HotBarSize and is passed on as Ready.
 */
using System;
using Planet.Controller.Game.Toolbox.Hotbar;
using Planet.Game.Toolbox.InventoryWindow;
using Planet.View.Game.Toolbox;
using Planet.View.Shared.ToolButton;
using UnityEngine;

namespace Planet.Controller.Game.Toolbox
{
    public class ToolboxController : IToolboxController
    {
        private readonly IToolboxView _toolboxView;
        private readonly IHotbarController _hotbarController;
        private readonly IInventoryWindowController _inventoryWindowController;
        /// <summary>
        /// Tracks whether the window is open; set through OnWindowShowed so the flag and
        /// WindowStateChanged stay in step, and cleared by Close, which the HUD calls as it closes.
        /// </summary>
        private bool _windowIsShowing;

        public ToolboxController(IToolboxView toolboxView, 
                                 IHotbarController hotbarController,
                                 IInventoryWindowController inventoryWindowController)
        {
            _toolboxView = toolboxView;
            _hotbarController = hotbarController;
            _inventoryWindowController = inventoryWindowController;

            // Subscriptions are made once here; only the hotbar's Ready is removed again, in
            // HotbarControllerOnReady.
            _hotbarController.ShowInventoryButtonClicked += HotbarControllerOnShowInventoryButtonClicked;
            _hotbarController.ToolButtonClicked += HotbarControllerOnToolButtonClicked;
            _hotbarController.Ready += HotbarControllerOnReady;

            _inventoryWindowController.ToolButtonClicked += InventoryWindowControllerOnToolButtonClicked;
            // Closed fires when the window closes itself, for example on escape through its Close;
            // the handler then clears the open flag and raises WindowStateChanged(false).
            _inventoryWindowController.Closed += InventoryWindowControllerOnClosed;
        }

        public event Action Ready;
        public event Action<IToolButton> ToolButtonClicked;
        public event Action<bool> WindowStateChanged;

        public Rect DeadArea
        {
            get 
            { 
                return _hotbarController.DeadArea; 
            }
        }

        /// <summary>
        /// Stays 0 until the hotbar first reports ready, and is set only from that first report.
        /// </summary>
        public int HotBarSize { get; private set; }

        public void Close()
        {
            // Hide closes the window's view without raising Closed, so _windowIsShowing is
            // cleared here, without WindowStateChanged, which would show the main views again.
            _inventoryWindowController.Hide();
            _windowIsShowing = false;
            _hotbarController.Close();
        }

        public void Reset()
        {
            _hotbarController.Reset();
        }

        public void Show()
        {
            _hotbarController.ShowView();
        }

        public void SetLeftHandMode(bool isLeftHandedMode)
        {
            _hotbarController.SetLeftHandMode(isLeftHandedMode);
        }

        public void CalculateHotbarSize()
        {
            _hotbarController.CalculateSize();
        }

        public void SetScale(float scale)
        {
            // Divides rather than multiplies: a scale of 2 halves the current local scale, and
            // repeated calls compound, because each one divides whatever the previous call left.
            _toolboxView.Obj.Transform.LocalScale /= scale;
        }

        private void HotbarControllerOnReady(int hotbarSize)
        {
            HotBarSize = hotbarSize;
            // Unsubscribing limits HotBarSize and Ready to the first report.
            _hotbarController.Ready -= HotbarControllerOnReady;
            OnReady();
        }

        private void HotbarControllerOnShowInventoryButtonClicked()
        {
            // When the window is open, Close makes it raise Closed, whose handler clears the flag
            // and raises WindowStateChanged(false); no flag is changed on this branch.
            if (_windowIsShowing)
            {
                _inventoryWindowController.Close();
            }
            else
            {
                // Passing true takes the back path, so the window is shown without being pushed on
                // the view stack and without closing the controller currently on top.
                _inventoryWindowController.ShowView(true);

                // The window is marked open only after ShowView returns, so
                // WindowStateChanged(true) follows the actual show.
                OnWindowShowed(true);
            }
        }

        private void HotbarControllerOnToolButtonClicked(IToolButton toolButton)
        {
            OnToolButtonClicked(toolButton);
        }

        private void InventoryWindowControllerOnClosed()
        {
            OnWindowShowed(false);
        }

        private void InventoryWindowControllerOnToolButtonClicked(IToolButton toolButton)
        {
            OnToolButtonClicked(toolButton);
            // The hotbar is refreshed after the listeners have handled the pick, with the chosen
            // button passed on to its view.
            _hotbarController.Update(toolButton);
        }

        protected virtual void OnReady()
        {
            var handler = Ready;
            if (handler != null)
            {
                handler();
            }
        }

        protected virtual void OnToolButtonClicked(IToolButton toolButton)
        {
            var handler = ToolButtonClicked;
            if (handler != null)
            {
                handler(toolButton);
            }
        }

        protected virtual void OnWindowShowed(bool state)
        {
            // The flag is set before the event is raised, so a listener that reads the state sees
            // the new value.
            _windowIsShowing = state;
            var handler = WindowStateChanged;
            if (handler != null)
            {
                handler(state);
            }
        }
    }
}
