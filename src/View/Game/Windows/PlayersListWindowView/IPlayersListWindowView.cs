/*
 * Players list window filled from a view model through Initialize and Refresh. A clicked item
 * carries player info paired with a map position, and the refresh button raises its own event.
 */
using System;

using Planet.Tools;
using Planet.Tools.Map;

namespace Planet.View.Game.Windows.PlayersListWindowView
{
    using Uniject;
    using Model.Network.Multiplayer;
    using Model.View.Game.Windows.PlayersListWindow;

    public interface IPlayersListWindowView : ITestableComponent, IInteractableView
    {
        event Action<Couple<EnemyInfo, Vector2i>> ItemClicked;
        event Action RefreshButtonClicked;

        void Initialize(IPlayersListWindowViewModel model);
        void ResetPosition();
        void Refresh(IPlayersListWindowViewModel model);
    }
}
