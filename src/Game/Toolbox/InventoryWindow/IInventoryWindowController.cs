/*
 * Inventory window controller that raises ToolButtonClicked with an IToolButton.
 */
using Planet.Controller;
using Planet.View.Shared.ToolButton;
using System;

namespace Planet.Game.Toolbox.InventoryWindow {
    public interface IInventoryWindowController : IBaseViewController, IInteractableBaseViewController {
        event Action<IToolButton> ToolButtonClicked;
    }
}
