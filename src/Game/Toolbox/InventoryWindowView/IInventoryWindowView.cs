/*
 * Inventory window view that is testable through ITestableComponent. Initialize takes an IList of
 * ItemStack, and ToolButtonClicked reports an IToolButton.
 */
using Planet.Model.Map.Item;
using Planet.View;
using Planet.View.Shared.ToolButton;
using System;
using System.Collections.Generic;
using Uniject;

namespace Planet.Game.Toolbox.InventoryWindowView {
    public interface IInventoryWindowView : ITestableComponent, IInteractableView, IView {
        event Action<IToolButton> ToolButtonClicked;

        void Initialize(IList<ItemStack> items);

    }
}
