/*
 * Dialog for teleporting to a player that keeps the target player id. One SetParameters overload
 * takes enemy info with a position, a skin name and a texture with offset; the other takes only an
 * id and a name.
 */
using Planet.Model.Network.Multiplayer;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.MessageWindow;

using Uniject;

using UnityEngine;

namespace Planet.View.Game.Windows.TeleportToPlayerWindow
{
	public interface ITeleportToPlayerWindowView : ITestableComponent, IInteractableView, IDialogWindowView, IMessageWindowView
    {
		int TargetPlayerId { get; }

        void SetParameters(Couple<EnemyInfo, Vector2i> enemyInfo, string skinName, Couple<Texture2D, Vector2> couple);
        void SetParameters(int playerId, string playerName);
    }
}
