/*
 * Game menu controller whose Closed event reports which menu button closed it.
 */
using System;
using Planet.Enums.View;

namespace Planet.Controller.Game.GameMenu
{
	public interface IGameMenuController : IBaseViewController
	{
		event Action<GameMenuButtonType> Closed;
	}
}
