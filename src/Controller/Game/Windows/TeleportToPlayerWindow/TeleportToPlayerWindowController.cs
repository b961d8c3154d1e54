/*
 * Dialog controller for teleporting to a player. Show fills the view with either a player id and
 * name, or an enemy's info and coordinates plus skin details looked up by skin id, and then shows
 * the dialog. When the dialog closes, the base handling runs first and Closed then reports the
 * button and the view's target player id.
 */
using System;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums.View;
using Planet.Model.Network.Multiplayer;
using Planet.Service.Skin;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View;
using Planet.View.Game.Windows.TeleportToPlayerWindow;
using UnityEngine;

namespace Planet.Controller.Game.Windows.TeleportToPlayerWindow
{
    class TeleportToPlayerWindowController : DialogWindowController, ITeleportToPlayerWindowController
    {
        private readonly ITeleportToPlayerWindowView _view;
        private readonly ISkinService _skinService;
        /// <summary>
        /// Backing store for Closed; the add accessor clears it first, so each subscription
        /// replaces the one before it.
        /// </summary>
        private Action<WindowButtonType, int> _closed;

        public TeleportToPlayerWindowController(ITeleportToPlayerWindowView view, IViewStack viewStack, IModalViewStack modalViewStack, ISkinService skinService)
            : base(viewStack, view, modalViewStack)
        {
            _view = view;
            _skinService = skinService;
        }

        public event Action<WindowButtonType, int> Closed
        {
            add
            {
                _closed = null;
                _closed += value;
            }
            remove
            {
                _closed -= value;
            }
        }

        public void Show(int playerId, string playerName)
        {
            _view.SetParameters(playerId, playerName);
            ShowView();
        }

        public void Show(Couple<EnemyInfo,Vector2i> enemyInfo)
        {
            // Both lookups use the enemy's SkinId: one gives the skin's name, the other its pack
            // and offset, and both results go to the view together with the info pair.
            var skinName = _skinService.GetSkinById(enemyInfo.First.SkinId).Name;
            var atlasAndOffset = _skinService.GetSkinPackAndOffsetBySkinId(enemyInfo.First.SkinId);

            _view.SetParameters(enemyInfo, skinName, atlasAndOffset);
            ShowView();
        }

        protected virtual void OnClosed(WindowButtonType windowButtonType, int playerId)
        {
            var handler = _closed;
            if (handler != null) handler(windowButtonType, playerId);
        }

        protected override void ViewOnClosed(WindowButtonType windowButtonType)
        {
            base.ViewOnClosed(windowButtonType);
            // The player id is read from the view after the base handling, so it is the target set
            // by the most recent Show.
            OnClosed(windowButtonType, _view.TargetPlayerId);
        }
    }
}
