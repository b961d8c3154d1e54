/*
 * Serves the players list window: the local player's id, name and skin come from the account, and
 * the other players come from the enemy pool service.
 */
namespace Planet.Model.View.Game.Windows.PlayersListWindow
{
    using System.Collections.Generic;

    using Options;

    using Planet.View.Entity;

    using Service.EnemyPool;

    /// <summary>
    /// Reads through to the account and the enemy pool, so each read gives the current values.
    /// </summary>
    public class PlayersListWindowViewModel : IPlayersListWindowViewModel
    {
        private readonly IAccount _account;
        private readonly IEnemyPoolService _enemyPoolService;

        /// <summary>
        /// Keeps only the two sources and no state of its own.
        /// </summary>
        public PlayersListWindowViewModel(IAccount account, IEnemyPoolService enemyPoolService)
        {
            _account = account;
            _enemyPoolService = enemyPoolService;
        }

        public int PlayerId
        {
            get { return (int)_account.PlayerId; }
        }

        public Dictionary<int, IEnemyView> Enemies
        {
            // Hands out whatever dictionary the pool service returns, without copying it, so the
            // window sees the pool's own entries.
            get { return _enemyPoolService.EnemyPool; }
        }

        public string PlayerName
        {
            get { return _account.PlayerName; }
        }

        public int PlayerSkin
        {
            get { return _account.Skin; }
        }
    }
}
