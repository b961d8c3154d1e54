/*
 * Teleport-to-player dialog, shown either by player id and name or by a player info and chunk
 * pair. Closed reports the button and an int.
 */
using System;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums.View;
using Planet.Model.Network.Multiplayer;
using Planet.Tools;
using Planet.Tools.Map;
namespace Planet.Controller.Game.Windows.TeleportToPlayerWindow
{
	public interface ITeleportToPlayerWindowController : IDialogWindowController
	{
		event Action<WindowButtonType, int> Closed;

		void Show(int playerId, string playerName);
		void Show(Couple<EnemyInfo, Vector2i> enemyInfo);
	}
}
