/*
 * Drives the players list window through a view model that the factory creates once. Each time the
 * window is shown, including a return through Back, the view is rebuilt from that model and its
 * position is reset. Picking a player steps back and reports a Positive close with the player's
 * info and coordinates. Escape reports a Negative close with no player, and the refresh button
 * redraws the view from the same model.
 */
using System;
using Planet.Enums.View;
using Planet.Model.Network.Multiplayer;
using Planet.Model.View;
using Planet.Model.View.Game.Windows.PlayersListWindow;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View;
using Planet.View.Game.Windows.PlayersListWindowView;
using UnityEngine;

namespace Planet.Controller.Game.Windows.PlayersList
{
    public class PlayersListWindowController : InteractableBaseViewController, IPlayersListWindowController
    {
        private readonly IPlayersListWindowView _view;
        private readonly IPlayersListWindowViewModel _viewModel;

        public PlayersListWindowController(
            IViewStack viewStack,
            IViewModelFactory viewModelFactory,
            IPlayersListWindowView view) : base(view, viewStack)
        {
            // Created once per controller, so every show and every refresh work from this same
            // model instance.
            _viewModel = viewModelFactory.CreatePlayersListWindowViewModel();
            _view = view;
            _view.ItemClicked += ViewOnItemClicked;
            _view.EscapePressed += ViewOnEscapePressed;
            _view.RefreshButtonClicked += ViewOnRefreshButtonClicked;
        }

        public event Action<WindowButtonType, Couple<EnemyInfo, Vector2i>> Closed;

        public override IView View
        {
            get { return _view; }
        }

        #region Implementation of IInteractableBaseViewController

        public override void ShowView(bool back)
        {
            base.ShowView(back);
            // Runs after base.ShowView has handled the view stack, for both normal shows and back
            // shows.
            _view.Initialize(_viewModel);
            _view.ResetPosition();
        }

        #endregion

        private void ViewOnEscapePressed()
        {
            // Passes null for the player pair, so listeners must check the button type before they
            // read it.
            OnClosed(WindowButtonType.Negative, null);
        }

        private void ViewOnItemClicked(Couple<EnemyInfo, Vector2i> enemyInfo)
        {
            // Back runs before Closed, so listeners act only after this window has been taken off
            // the top of the stack.
            Back();
            OnClosed(WindowButtonType.Positive, enemyInfo);
        }
        
        private void ViewOnRefreshButtonClicked()
        {
            _view.Refresh(_viewModel);
        }
        
        protected virtual void OnClosed(WindowButtonType buttonType, Couple<EnemyInfo, Vector2i> enemyInfo)
        {
            var handler = Closed;
            if (handler != null)
            {
                handler(buttonType, enemyInfo);
            }
        }
    }
}
