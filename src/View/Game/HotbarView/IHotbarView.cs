/*
 * Defines the hotbar. Initialize sets the item stacks and Update refreshes them along with the
 * selected button. Events report readiness with an integer, tool button clicks and the inventory
 * button, and the hotbar exposes its dead area and root widget.
 */
using System;

using Planet.Model.Map.Item;
using Planet.View.Shared.ToolButton;

using Uniject;

using UnityEngine;

namespace Planet.View.Game.HotbarView
{
	public interface IHotbarView : ITestableComponent, IView
	{
		event Action<int> Ready;

	    event Action<IToolButton> ToolButtonClicked;
	    event Action ShowInventoryButtonClicked;
	    
		Rect DeadArea { get; }
		UIWidget Transform { get; }
		
		void Initialize(ItemStack[] items);
        void Update(ItemStack[] itemStacks, IToolButton selectedToolButton);
        void Reset();
	    void SetLeftHandMode(bool isLeftHandMode);
	    void CalculateSize();
	}
}
