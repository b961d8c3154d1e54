/*
 * Controls the inventory window over the creative inventory's main inventory, which is loaded into
 * the view once, at construction. Tool button clicks are raised again as ToolButtonClicked. Escape
 * closes the window through Close, which raises Closed, rather than stepping back through the view
 * stack.
 */
using System;
using Planet.Controller;
using Planet.Game.Toolbox.InventoryWindowView;
using Planet.Model.Inventory;
using Planet.View;
using Planet.View.Shared.ToolButton;

namespace Planet.Game.Toolbox.InventoryWindow
{
    public class InventoryWindowController : InteractableBaseViewController, IInventoryWindowController
    {
        private readonly IInventoryWindowView _view;

        public InventoryWindowController(IViewStack viewStack, 
                                         IInventoryWindowView view,
                                         IInventoryCreative inventoryCreative) : base(view, viewStack)
        {
            _view = view;
            // Initialized once per controller; nothing in this class initializes the view again on
            // later shows.
            _view.Initialize(inventoryCreative.MainInventory);
            _view.ToolButtonClicked += ViewOnToolButtonClicked;
        }

        public event Action<IToolButton> ToolButtonClicked;

        protected override void OnEscapePressed()
        {
            Close();
        }

        public override IView View
        {
            get 
            { 
                return _view; 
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

        private void ViewOnToolButtonClicked(IToolButton toolButton)
        {
            OnToolButtonClicked(toolButton);
        }
    }
}
