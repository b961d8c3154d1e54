/*
 * Exposes the local player's id, name and skin, plus enemy views keyed by int;
 * IEnemyPoolService.EnemyPool has the same dictionary type.
 */
namespace Planet.Model.View.Game.Windows.PlayersListWindow
{
    using System;
    using System.Collections.Generic;

    using Planet.View.Entity;

    public interface IPlayersListWindowViewModel
    {
        int PlayerId { get; }

        Dictionary<int, IEnemyView> Enemies { get; }

        String PlayerName { get; }

        int PlayerSkin { get; }
    }
}
