/*
 * Drives the in-game menu. Every way out goes back in the view stack and then raises Closed with
 * the button that caused it, so listeners can tell how the menu was closed. Escape counts as the
 * Back button.
 */
using System;
using Planet.Enums.View;
using Planet.View;
using Planet.View.GameMenu;

namespace Planet.Controller.Game.GameMenu
{
    public class GameMenuController : InteractableBaseViewController, IGameMenuController
    {
        private readonly IGameMenuView _gameMenuView;

        public GameMenuController(IGameMenuView gameMenuView, IViewStack viewStack) : base(gameMenuView, viewStack)
        {
            _gameMenuView = gameMenuView;
            _gameMenuView.ButtonClicked += GameMenuViewOnButtonClicked;
        }

        #region IGameMenuController members

        public event Action<GameMenuButtonType> Closed;

        #endregion

        protected override void OnEscapePressed()
        {
            // Back runs before Closed is raised, so handlers see the menu already left.
            Back();
            OnClosed(GameMenuButtonType.Back);
        }

        public override IView View
        {
            get { return _gameMenuView; }
        }

        private void GameMenuViewOnButtonClicked(GameMenuButtonType buttonType)
        {
            Back();
            OnClosed(buttonType);
        }

        protected virtual void OnClosed(GameMenuButtonType buttonType)
        {
            var handler = Closed;
            if (handler != null) handler(buttonType);
        }
    }
}
