/*
 * Hotbar contract: Ready carries an int, buttons are updated one at a time, and the size and
 * left-hand layout can be recalculated.
 */
using System;
using Planet.View.Shared.ToolButton;
using UnityEngine;

namespace Planet.Controller.Game.Toolbox.Hotbar
{
	public interface IHotbarController : IBaseViewController
	{
		event Action<int> Ready;
		event Action ShowInventoryButtonClicked;
		event Action<IToolButton> ToolButtonClicked;
		Rect DeadArea { get; }

		void Reset();
		void Update(IToolButton toolButton);
		void SetLeftHandMode(bool isLeftHandMode);
		void CalculateSize();
	}
}
