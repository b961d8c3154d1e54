/*
 * System message window: Initialize sets message and line limits, display time in seconds and
 * pivot, and Add shows coloured text.
 */
using UnityEngine;

namespace Planet.Controller.Game.HUD.SystemMessagesWindow
{
	public interface ISystemMessagesWindowController : IBaseViewController
	{
		void Add(string message, Color color);
		void Initialize(int maxMessagesCount, int maxLinesCount, int showTimeInSecs, UIWidget.Pivot pivot);
	}
}
