/*
 * Dialog that asks whether to teleport to a player, showing the player's icon and name and keeping
 * the player's id in TargetPlayerId. One SetParameters overload takes the player's info and chunk
 * position and puts the name, x and z into the message. The other overload, which takes only an id
 * and name, blackens the icon and shows "?" for both coordinates. Show starts the icon animation
 * after the base dialog is shown.
 */
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.Shared.PlayerIcon;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using static Planet.Enums.LangResources;
using Planet.Enums;
using Planet.Model.Network.Multiplayer;

namespace Planet.View.Game.Windows.TeleportToPlayerWindow
{
    public class TeleportToPlayerWindowView : DialogWindowView, ITeleportToPlayerWindowView
    {
        [Specify("PlayerIcon/Icon", CreateIfMissing = true)]
        private PlayerIcon _playerIcon;
        [Specify("PlayerIcon/NameLabel")]
        private UILabel _playerNameLabel;

        public TeleportToPlayerWindowView(
            [Resource("Prefabs/View/Game/Windows/TeleportToPlayerWindow", ScenePath = "UI Root/Game/Windows")]TestableGameObject obj
            , IUIRootInheritor uiRoot) : base(obj, uiRoot)
        {
        }

        /// <summary>
        /// Id from the last SetParameters call.
        /// </summary>
        public int TargetPlayerId { get; private set; }

        public void SetParameters(Couple<EnemyInfo, Vector2i> enemyInfo, string skinName, Couple<Texture2D, Vector2> couple)
        {
            TargetPlayerId = enemyInfo.First.Id;
            _playerNameLabel.text = enemyInfo.First.Name;
            _playerIcon.Initialize(skinName, couple.First, couple.Second);
            _playerIcon.Blackened = false;
            string text = string.Format(LangResources.Messages.TeleportToPlayer, enemyInfo.First.Name,
                enemyInfo.Second.X, enemyInfo.Second.Z);
            base.SetParameters(LangResources.Common.Teleport, text);
        }

        public void SetParameters(int playerId, string playerName)
        {
            TargetPlayerId = playerId;
            _playerNameLabel.text = playerName;
            _playerIcon.Blackened = true;
            string text = string.Format(LangResources.Messages.TeleportToPlayer, playerName, "?", "?");
            base.SetParameters(LangResources.Common.Teleport, text);
        }

        public override void Show()
        {
            base.Show();

            _playerIcon.SetAnimationState(true);
        }
    }
}
