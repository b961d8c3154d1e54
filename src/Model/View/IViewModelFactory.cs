/*
 * Builds the players-list window view model through one method that takes no arguments.
 */
namespace Planet.Model.View
{
    using Game.Windows.PlayersListWindow;

    public interface IViewModelFactory
    {
        IPlayersListWindowViewModel CreatePlayersListWindowViewModel();
    }
}
