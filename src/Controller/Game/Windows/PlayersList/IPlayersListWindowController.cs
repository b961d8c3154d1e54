/*
 * Players list window; its Closed event reports the pressed button and a pair of player info and
 * chunk position.
 */
using System;
using Planet.Enums.View;
using Planet.Model.Network.Multiplayer;
using Planet.Tools;
using Planet.Tools.Map;

namespace Planet.Controller.Game.Windows.PlayersList
{
	public interface IPlayersListWindowController : IBaseViewController, IInteractableBaseViewController
	{
		event Action<WindowButtonType, Couple<EnemyInfo, Vector2i>> Closed;
	}
}
