using System;
using Planet.View.Shared.ToolButton;
using UnityEngine;

namespace Planet.Controller.Game.Toolbox
{
	public interface IToolboxController
	{
		event Action Ready;
		event Action<IToolButton> ToolButtonClicked;
		event Action<bool> WindowStateChanged;
		Rect DeadArea { get; }
		int HotBarSize { get; }
		void Close();
		void Reset();
		void Show();

		/// <summary>
		/// Sets current hand mode.
		/// </summary>
		/// <param name="isLeftHandedMode">setting to true means left-handed mode should be active.</param>
		void SetLeftHandMode(bool isLeftHandedMode);

		/// <summary>
		/// Calculates hotbar size.
		/// </summary>
		void CalculateHotbarSize();

		/// <summary>
		/// Scale is a float.
		/// </summary>
		void SetScale(float scale);
	}
}
