/*
 * Map window contract: Closed reports the pressed button and an optional chunk position, and Show
 * takes a position and the teleport button text.
 */
using System;
using Planet.Enums.View;
using Planet.Tools.Map;

namespace Planet.Controller.Game.Windows.MapWindow
{
	public interface IMapWindowController : IBaseViewController
	{
		event Action<WindowButtonType, Vector2i?> Closed;
		event Action HomeButtonClick;
		void Show(Vector2i position, string teleportButtonText);
	}
}
