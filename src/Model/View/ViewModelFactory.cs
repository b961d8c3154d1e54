namespace Planet.Model.View
{
    using Game.Windows.PlayersListWindow;

    using Options;

    using Service.EnemyPool;

    /// <summary>
    /// Builds the view models over the account and the other players in view.
    /// </summary>
    public class ViewModelFactory : IViewModelFactory
    {
        private readonly IAccount _account;
        private readonly IEnemyPoolService _enemyPoolService;

        public ViewModelFactory(IAccount account, IEnemyPoolService enemyPoolService)
        {
            _account = account;
            _enemyPoolService = enemyPoolService;
        }

        public IPlayersListWindowViewModel CreatePlayersListWindowViewModel()
        {
            return new PlayersListWindowViewModel(_account, _enemyPoolService);
        }
    }
}
