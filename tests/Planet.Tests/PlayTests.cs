/*
 * Checks joining the map behind the progress bar and moving on it, through the shared harness,
 * scene paths and injected services. Tests enter the world through ToWorld, or through
 * ToWorldWithInput, which also waits until touch input has started; movement is driven by holding
 * joystick and HUD buttons or feeding touches, then checked by polling with RunUntil. Tests that
 * move the player end with PutBack, which returns them to the start and leaves frames for the move
 * to reach the server, so the next test finds the world as before. The server alias gives access
 * to the server's own protocol types for MovePlayer.
 */
extern alias server;
using System.Linq;
using Planet.Controller.Entity;
using Planet.Controller.ProgressBar;
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Options;
using Planet.Service.Network;
using Planet.Tools.Map;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Planet.Tests
{
    /// <summary>Joining the map behind the progress bar, and moving on it, against the server stand-in.</summary>
    [Collection(GameCollection.Name)]
    public class PlayTests
    {
        /// <summary>
        /// Scene paths of the joystick, the bottom-right buttons, the progress bar's parts, the
        /// spinner and the game menu's Quit button.
        /// </summary>
        private const string Buttons = "UI Root/Game/Controls/BottomRightButtons/";
        private const string Forward = "UI Root/Game/Controls/Joystick/Buttons/2.ForwardButton";
        private const string Jump = Buttons + "3.JumpButton";
        private const string Fly = Buttons + "2.FlyButton";
        private const string Sneak = Buttons + "1.SneakButton";
        private const string Cancel = "UI Root/Shared/ProgressBar/Progress Bar/CancelLoading";
        private const string Tip = "UI Root/Shared/ProgressBar/Progress Bar/TipsBlock/TipsLabel";
        private const string Spinner = "UI Root/Shared/Spinner";
        private const string Quit = "UI Root/Game/Windows/GameMenu/Content/6.QuitButton";

        private readonly GameHarness _game;

        public PlayTests(GameHarness game)
        {
            _game = game;
        }

        /// <summary>
        /// Resolved from the kernel on each access instead of being kept.
        /// </summary>
        private IPlayerController Player
        {
            get { return _game.Get<IPlayerController>(); }
        }

        [Fact]
        public void PlayLoadsTheLitAndMeshedChunksAroundThePlayerBehindTheProgressBar()
        {
            ToMainMenu();
            _game.Click(GameHarness.PlayButton);
            // One frame after Play the progress bar is already shown.
            Assert.True(GameHarness.Shown(GameHarness.ProgressBar));
            UILabel tip = GameObject.Find("/" + Tip).GetComponent<UILabel>();
            string first = tip.text;
            // The next-tip icon is expected to replace the tip's text.
            _game.Click("UI Root/Shared/ProgressBar/Progress Bar/TipsBlock/NextIcon");
            Assert.NotEmpty(first);
            Assert.NotEqual(first, tip.text);
            _game.ToWorld();
            Assert.False(GameHarness.Shown(GameHarness.ProgressBar));
            Assert.Equal(100, _game.Get<IProgressBarController>().ProgressBarValue);
            IMap map = _game.Get<IMap>();
            int radius = _game.Get<IOptions>().ChunkletLookRadius;
            // Every chunk in the square of side 2 × radius + 1 around the player's chunk must be
            // ready; a radius of 2 gives 25 chunks.
            for (int x = -radius; x <= radius; x++)
                for (int z = -radius; z <= radius; z++)
                    Assert.True(map.GetChunk(Player.ChunkPosition + new Vector2i(x, z)).IsReady);
            Vector3i eye = Vector3i.Unity2MapPosition(Player.EyePosition);
            // The test expects full sky light, 15, at the eye's block on arrival.
            Assert.Equal(15, map.GetSavedLight(LightType.Sky, eye.X, eye.Y, eye.Z));
        }

        [Fact]
        public void CancellingTheLoadLeavesTheMapAndReconnects()
        {
            ToMainMenu();
            _game.Click(GameHarness.PlayButton);
            // Waits until loading has started, so the cancel lands during the load.
            Assert.True(_game.RunUntil(() => _game.Get<IProgressBarController>().ProgressBarValue > 0, 600));
            _game.Click(Cancel);
            Assert.False(GameHarness.Shown(GameHarness.ProgressBar));
            // Cancelling disables the player and leaves the OnMap state at once, before the
            // reconnect.
            Assert.False(Player.Enabled);
            Assert.False(_game.Get<IProcessActionService>().CheckState(GameState.OnMap));
            // Within 3000 frames the spinner is gone and the main menu's Play shows again.
            Assert.True(_game.RunUntil(() => !GameHarness.Shown(Spinner) && GameHarness.Shown(GameHarness.PlayButton), 3000), "no reconnect and restore");
            // Ends in the world, the state the other tests start from.
            _game.ToWorld();
        }

        [Fact]
        public void TheJoystickAndButtonsWalkJumpFlyAndSneak()
        {
            ToWorldWithInput();
            Vector3 start = Player.Position;
            Walk(Forward, 1);
            // Forward is expected to increase z, and the HUD's Z label shows the chunk's Z.
            Assert.True(Player.Position.z > start.z, "forward is north");
            Assert.Equal(Player.ChunkPosition.Z.ToString(), GameObject.Find("/UI Root/Game/HUD/PositionInfo/Position/LabelZ").GetComponent<UILabel>().text);

            float ground = Player.Position.y;
            // Press holds the button down until it is called again with false.
            UIHost.Press(Jump, true);
            Assert.True(_game.RunUntil(() => Player.Position.y > ground + 0.5f, 1000), "the player did not jump");
            UIHost.Press(Jump, false);
            // Landing means grounded and back within 0.1 of the starting height.
            Assert.True(_game.RunUntil(() => _game.Get<IPlayer>().IsGrounded && Player.Position.y < ground + 0.1f, 1000));
            // The landing is heard on the player's next tick.
            Assert.True(_game.RunUntil(() => Object.FindObjectsOfType<AudioSource>().Any(a => a.isPlaying && a.clip.name == "grounded"), 300), "no landing sound");

            // The Fly button toggles the IsFlying option on each click.
            _game.Click(Fly);
            Assert.True(_game.Get<IOptions>().IsFlying);
            UIHost.Press(Jump, true);
            Assert.True(_game.RunUntil(() => Player.Position.y > ground + 3, 2000), "the player did not fly up");
            UIHost.Press(Jump, false);
            float flying = Player.Position.y;
            // 200 frames, about 6.7 seconds of game time, with nothing pressed; a flying player
            // must not lose height.
            _game.RunUntil(() => false, 200);
            Assert.True(Player.Position.y >= flying, "the flying player fell");
            UIHost.Press(Sneak, true);
            // While flying, Sneak lowers the player by more than one unit.
            Assert.True(_game.RunUntil(() => Player.Position.y < flying - 1, 2000), "sneak did not fly down");
            UIHost.Press(Sneak, false);
            _game.Click(Fly);
            Assert.False(_game.Get<IOptions>().IsFlying);
            Assert.True(_game.RunUntil(() => _game.Get<IPlayer>().IsGrounded, 2000), "the player did not land");

            // On the ground, a click on Sneak toggles sneaking on and off.
            _game.Click(Sneak);
            Assert.True(_game.Get<IPlayer>().IsSneaking);
            _game.Click(Sneak);
            Assert.False(_game.Get<IPlayer>().IsSneaking);

            string direction = DirectionLabel;
            // A swipe right changes the direction label and the same swipe back restores it.
            Swipe(new Vector2(900, 360), new Vector2(1100, 360));
            Assert.NotEqual(direction, DirectionLabel);
            Swipe(new Vector2(1100, 360), new Vector2(900, 360));
            Assert.Equal(direction, DirectionLabel);
            PutBack(start);
        }

        /// <summary>Moves are streamed, so the server knows where the player walked: a jump further than a move can go is put back there.</summary>
        [Fact]
        public void TheServerPutsBackAMoveItRefusesAndMovesThePlayerWhereItSays()
        {
            ToWorldWithInput();
            Vector3 start = Player.Position;
            Walk(Forward, 1);
            // 300 frames let the streamed moves of the walk reach the server before the jump.
            _game.RunUntil(() => false, 300);
            Vector3 walked = Player.Position;
            // A 40-unit jump set only on the client, which the server is expected to refuse and
            // undo to within 0.5.
            Player.SetPosition(walked + new Vector3(40, 0, 0));
            Assert.True(_game.RunUntil(() => Vector3.Distance(Player.Position, walked) < 0.5f, 1000), "the refused move was not put back");

            Vector2i chunk = Player.ChunkPosition;
            _game.Server.MovePlayer(_game.Get<IAccount>().PlayerId, new server::protocol.pMapPosition { chunk_position = new server::protocol.pChunkPosition { x = chunk.X, z = chunk.Z }, x = 4.5f, y = walked.y + 3, z = 4.5f });
            // The in-chunk position 4.5 is turned into world coordinates at 16 units a chunk;
            // chunk (2, -1) gives x 36.5 and z -11.5.
            Vector3 said = new Vector3(chunk.X * 16 + 4.5f, walked.y + 3, chunk.Z * 16 + 4.5f);
            Assert.True(_game.RunUntil(() => Vector3.Distance(Player.Position, said) < 0.5f, 500), "the server's position was not applied");
            PutBack(start);
        }

        /// <summary>Crossing a chunk border moves the window of subscribed chunks: the new row arrives, the far one is let go.</summary>
        [Fact]
        public void CrossingAChunkBorderResubscribesTheWindow()
        {
            ToWorldWithInput();
            IMap map = _game.Get<IMap>();
            Vector2i before = Player.ChunkPosition, min = map.MinChunk;
            int radius = _game.Get<IOptions>().ChunkletLookRadius;
            Vector3 at = Player.Position;
            // Places the player just past the next chunk border in z; with Z = 0 that is z 16.5.
            Player.SetPosition(new Vector3(at.x, at.y + 10, (before.Z + 1) * 16 + 0.5f));
            // The window's lowest chunk moves up by one and the new far row, at Z + 1 + radius,
            // becomes ready.
            Assert.True(_game.RunUntil(() => map.MinChunk.Z == min.Z + 1 && map.GetChunk(new Vector2i(before.X, before.Z + 1 + radius)).IsReady, 1500));
            // The row the window no longer covers is expected to be a stub again.
            Assert.True(map.GetChunk(new Vector2i(before.X, min.Z)).IsStub);
            PutBack(at);
            // Putting the player back moves the window back to where it was.
            Assert.True(_game.RunUntil(() => map.MinChunk.Z == min.Z && map.GetChunk(min).IsReady, 1500));
        }

        /// <summary>Out of the world (the game menu's Quit) onto the main menu.</summary>
        private void ToMainMenu()
        {
            // In the world, the menu's Quit is used first; the harness then handles the account
            // screen or main menu.
            if (GameHarness.Shown(GameHarness.MenuButton))
            {
                _game.Click(GameHarness.MenuButton);
                _game.Click(Quit);
            }
            _game.ToMainMenu();
        }

        /// <summary>In the world, with the touch input on (it starts 50 ms after the controls show).</summary>
        private void ToWorldWithInput()
        {
            _game.ToWorld();
            // 100 ms is longer than the 50 ms after which touch input starts.
            System.Threading.Thread.Sleep(100);
            _game.Frames(2);
        }

        /// <summary>The player back where the test found them, standing, and the server told (moves go out 100 ms apart).</summary>
        private void PutBack(Vector3 at)
        {
            Player.SetPosition(at);
            // The player must be grounded and within 0.5 of the point; 150 more frames then let
            // the move go out.
            Assert.True(_game.RunUntil(() => _game.Get<IPlayer>().IsGrounded && Vector3.Distance(Player.Position, at) < 0.5f, 1000));
            _game.RunUntil(() => false, 150);
        }

        private static string DirectionLabel
        {
            get { return GameObject.Find("/UI Root/Game/HUD/PositionInfo/Direction/Label").GetComponent<UILabel>().text; }
        }

        /// <summary>A finger dragged over the free screen, then the throttled move (with the turn) sent.</summary>
        private void Swipe(Vector2 from, Vector2 to)
        {
            for (int i = 0; i <= 10; i++)
            {
                // Eleven points from from to to, one frame each; the release is followed by 100
                // frames so the throttled move goes out.
                Input.SetTouch(0, from + (to - from) * (i / 10f));
                _game.Frames(1);
            }
            Input.ReleaseTouch(0);
            _game.RunUntil(() => false, 100);
        }

        /// <summary>Holds a joystick button until the player has gone the distance (the world runs on the clock).</summary>
        private void Walk(string button, float distance)
        {
            Vector3 start = Player.Position;
            UIHost.Press(button, true);
            // Only the horizontal distance counts, so rising or falling does not end the walk
            // early.
            Assert.True(_game.RunUntil(() => Vector2.Distance(new Vector2(Player.Position.x, Player.Position.z), new Vector2(start.x, start.z)) > distance, 1000), "the player did not walk");
            UIHost.Press(button, false);
            // One frame after release lets the stop take effect before the caller reads the
            // position.
            _game.Frames(1);
        }
    }
}
