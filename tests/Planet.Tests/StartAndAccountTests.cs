using Planet.Controller.Network;
using Planet.Model.Options;
using Xunit;

namespace Planet.Tests
{
    /// <summary>Jobs 1 and 2: the start, the connection and the guest login, from the scene entry.</summary>
    [Collection(GameCollection.Name)]
    public class StartAndAccountTests
    {
        private readonly GameHarness _game;

        public StartAndAccountTests(GameHarness game)
        {
            _game = game;
        }

        [Fact]
        public void StartConnectsAndShowsTheAccountScreen()
        {
            Assert.True(_game.RunUntil(() => GameHarness.Shown(GameHarness.GuestButton) || GameHarness.Shown(GameHarness.PlayButton)));
            Assert.True(_game.Get<IConnectionService>().IsConnected);
        }

        [Fact]
        public void GuestLoginReachesTheMainMenu()
        {
            _game.ToMainMenu();
            Assert.StartsWith("Guest", _game.Get<IAccount>().PlayerName);
        }
    }
}
