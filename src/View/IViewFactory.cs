/*
 * Creates the background, main menu, account and controls views, each through a method that takes
 * no arguments.
 */
namespace Planet.View
{
    using AccountView;

    using Game.HUD.Controls;

    using MainMenu.MainMenuView;

    public interface IViewFactory
    {
        IBackgroundView CreateBackgroundView();

        IMainMenuView CreateMainMenuView();

        IAccountView CreateAccountView();

        IControlsView CreateControlsView();
    }
}
