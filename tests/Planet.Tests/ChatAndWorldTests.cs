/*
 * Drives the running game client through scene paths and injected services to check chat,
 * teleports, the game menu, time of day, fog and sky, sounds and particles. Each test first calls
 * ToWorld on the shared harness, then clicks or types into objects found by path and polls with
 * RunUntil, which steps frames until a condition holds or a frame limit runs out. The private
 * Click helper pairs each click with a wait for the next object to show, so a step does not click
 * something that is not active yet. Tests that change shared state, such as time, environment,
 * event handlers or placed blocks, restore it in finally blocks, because later tests reuse the
 * same client and server.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Planet.Controller;
using Planet.Controller.Entity;
using Planet.Controller.Environment;
using Planet.Model.Map;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools.Map;
using ProtoBuf;
using protocol;
using UnityEngine;
using Xunit;

namespace Planet.Tests
{
    /// <summary>Chat, the map, the players list and the game menu; the sky, sounds and particles.</summary>
    [Collection(GameCollection.Name)]
    public class ChatAndWorldTests
    {
        /// <summary>
        /// Scene path prefixes end with a slash so a child name can be appended, and Label matches
        /// labels whose path starts with one of them.
        /// </summary>
        private const string Hud = "UI Root/Game/HUD/";
        private const string GameMenu = "UI Root/Game/Windows/GameMenu/Content/";
        private const string Map = "UI Root/Shared/MapWindow/Background/BackgroundInner/";
        private const string ChatInput = "UI Root/ModalWindowsPanel/ChatInputWindow/";
        private const string TeleportWindow = "UI Root/Game/Windows/TeleportToPlayerWindow/";
        private const string PlayersList = "UI Root/Game/Windows/PlayersListWindow/ScrollView/Container/";
        private const string Message = "UI Root/ModalWindowsPanel/MessageWindow/";
        /// <summary>
        /// Screen point in pixels used both for the raycast that looks for a block and as the touch
        /// that breaks it, so the touch lands on the block the raycast found.
        /// </summary>
        private static readonly Vector2 Aim = new Vector2(640, 200);

        /// <summary>
        /// The one harness shared by every test in the collection, so state left by one test is
        /// what the next one starts from.
        /// </summary>
        private readonly GameHarness _game;

        public ChatAndWorldTests(GameHarness game)
        {
            _game = game;
        }

        [Fact]
        public void ChatTeleportsAndTheGameMenu()
        {
            _game.ToWorld();
            // The second player joins at chunk 0, 0; disposing it closes its link, so Peer9 has
            // left before the clear-chat and menu steps after the using block.
            using (var peer = new Peer("Peer9"))
            {
                // Moves the peer to chunk (-2, 4), which is where the players-list teleport below
                // is expected to land.
                peer.Send(pMessage.Type.TELEPORT_ACTION, new pTeleportAction { target_chunk_position = new pChunkPosition { x = -2, z = 4 } });
                _game.Click(Hud + "TopButtons/ChatButton");
                // Dragging the green slider left changes the chat colour, and the own line
                // asserted below carries the resulting colour tag.
                UIHost.Drag(ChatInput + "ColorPicker/GreenSlider", new Vector2(-60, 0));
                UIHost.Type(ChatInput + "TextInput", "hello");
                _game.Click(ChatInput + "PositiveButton");
                // The client's own message shows as its player name, "> ", the colour tag, then
                // the text.
                Assert.True(_game.RunUntil(() => ChatLine(_game.Get<IAccount>().PlayerName + "> [FF66FF]hello") != null));
                peer.Send(pMessage.Type.chat_action, new pChatAction { message = "hi" });
                Assert.True(_game.RunUntil(() => ChatLine("Peer9> hi") != null));
                // Clicking another player's chat line opens the teleport-to-player window; its
                // negative button closes it again without teleporting.
                UIHost.Click(PathOf(ChatLine("Peer9> hi").transform));
                Assert.True(_game.RunUntil(() => GameHarness.Shown(TeleportWindow + "NegativeButton")));
                Click(TeleportWindow + "NegativeButton", Hud + "TopButtons/MenuButton");

                Click(Hud + "TopButtons/MenuButton", GameMenu + "2.Map");
                Click(GameMenu + "2.Map", Map + "Buttons/TeleportButton");
                // Twelve backspaces clear whatever the field held before "5:3" is typed, which the
                // test expects to mean chunk x 5, z 3.
                UIHost.Type(Map + "CoordinatesInput", new string('\b', 12) + "5:3");
                _game.Click(Map + "Buttons/TeleportButton");
                _game.Click(Map + "Buttons/TeleportButton");
                AssertArrivesAt(new Vector2i(5, 3));

                // A teleport within two seconds of the last one is refused with TooManyRequests,
                // as TeleportRefusals shows, so each further teleport waits first.
                Thread.Sleep(2000);
                Click(Hud + "TopButtons/MenuButton", GameMenu + "3.PlayersListButton");
                // The peer's row in the players list is named after its nickname.
                Click(GameMenu + "3.PlayersListButton", PlayersList + "Peer9");
                Click(PlayersList + "Peer9", TeleportWindow + "PositiveButton");
                _game.Click(TeleportWindow + "PositiveButton");
                AssertArrivesAt(new Vector2i(-2, 4));

                Thread.Sleep(2000);
                Click(Hud + "TopButtons/MenuButton", GameMenu + "2.Map");
                Click(GameMenu + "2.Map", Map + "Buttons/HomeButton");
                // The Home button is expected to bring the player back to chunk 0, 0.
                _game.Click(Map + "Buttons/HomeButton");
                AssertArrivesAt(new Vector2i(0, 0));
            }
            // Clearing chat removes the peer's line even though the peer has already left.
            Click(Hud + "TopButtons/MenuButton", GameMenu + "5.ClearChatButton");
            Click(GameMenu + "5.ClearChatButton", Hud + "TopButtons/MenuButton");
            Assert.Null(ChatLine("Peer9> hi"));
            Click(Hud + "TopButtons/MenuButton", GameMenu + "4.OptionsButton");
            Click(GameMenu + "4.OptionsButton", "UI Root/Shared/Options/BackButton");
            Click("UI Root/Shared/Options/BackButton", Hud + "TopButtons/MenuButton");
            Click(Hud + "TopButtons/MenuButton", GameMenu + "1.BackToGameButton");
            Click(GameMenu + "1.BackToGameButton", Hud + "TopButtons/MenuButton");
            Click(Hud + "TopButtons/MenuButton", GameMenu + "6.QuitButton");
            Click(GameMenu + "6.QuitButton", GameHarness.PlayButton);
            // After Quit the main menu's Play button shows and the spinner is expected to be
            // hidden.
            Assert.False(GameHarness.Shown("UI Root/Shared/Spinner"));
        }

        [Fact]
        public void TeleportRefusals()
        {
            _game.ToWorld();
            // The map window takes no coordinates outside the map: the field goes back to the last good ones.
            Click(Hud + "TopButtons/MenuButton", GameMenu + "2.Map");
            Click(GameMenu + "2.Map", Map + "Buttons/TeleportButton");
            // The field's component is read directly so its value can be compared before and after
            // the refused input.
            UIInput coordinates = UIHost.Find(Map + "CoordinatesInput").GetComponent<UIInput>();
            string before = coordinates.value;
            // 999 lies outside the map, so the field is expected to go back to the value saved
            // before.
            UIHost.Type(Map + "CoordinatesInput", new string('\b', 12) + "999:0");
            _game.Click(Map + "Buttons/TeleportButton");
            Assert.Equal(before, coordinates.value);
            Click(Map + "Buttons/BackButton", Hud + "TopButtons/MenuButton");

            var teleports = _game.Get<ITeleportService>();
            // Nullable so that "nothing reported yet" differs from a report of
            // ActionError.undefined.
            ActionError? failed = null;
            Action<ActionError> onFailed = e => failed = e;
            // The handler captures the local failed; it is detached in finally so later tests do
            // not keep writing to it.
            teleports.TeleportFailed += onFailed;
            try
            {
                // Outside the map's area: also refused here, before the server is asked.
                teleports.TeleportToChunk(new Vector2i(1000, 0));
                // The refusal is reported during the call itself, with ActionError.undefined and
                // no teleport started, so no frames need to run before the check.
                Assert.Equal(ActionError.undefined, failed);
                Assert.False(teleports.IsTeleportation);

                // A player who is not on the map: the server refuses, the HUD says why.
                Thread.Sleep(2000);
                failed = null;
                // An id the test expects no player to have; the server answers InvalidRequest, and
                // the HUD's system message window shows the text.
                teleports.TeleportToPlayer(999999);
                Assert.True(_game.RunUntil(() => failed != null));
                Assert.Equal(ActionError.InvalidRequest, failed);
                Assert.NotNull(Label(Hud + "SystemMessagesWindow/", "Invalid request."));

                // Twice within two seconds: the second is refused with a message; closing it brings back the HUD.
                failed = null;
                // The first request is accepted and the second, sent at once, is refused; the
                // first one still completes at chunk (1, 1).
                teleports.TeleportToChunk(new Vector2i(1, 1));
                teleports.TeleportToChunk(new Vector2i(2, 2));
                Assert.True(_game.RunUntil(() => failed != null));
                Assert.Equal(ActionError.TooManyRequests, failed);
                Assert.NotNull(Label(Message, "Too many requests. Please wait a moment."));
                Click(Message + "NegativeButton", Hud + "TopButtons/MenuButton");
                // 900 frames is 30 seconds of game time at 1/30 s a frame.
                Assert.True(_game.RunUntil(() => !teleports.IsTeleportation && _game.Get<IPlayerController>().ChunkPosition.Equals(new Vector2i(1, 1)), 900));
            }
            finally
            {
                teleports.TeleportFailed -= onFailed;
            }
        }

        [Fact]
        public void NightUnderwaterSoundsAndDebris()
        {
            _game.ToWorld();
            var time = _game.Get<ITimeController>();
            // The sky camera's background colour follows the time of day and is checked for both
            // night and day.
            Camera sky = GameObject.Find("/Sky/SkyCamera").GetComponent<Camera>();
            // A tick the test expects to be night: stars shown and the background's blue below
            // 0.5.
            _game.Server.SetTime(18000);
            Assert.True(_game.RunUntil(() => time.IsNight() && GameHarness.Shown("Sky/Stars") && sky.backgroundColor.b < 0.5f), "no night");
            _game.Server.SetTime(6000);
            // In day the blue channel, converted to bytes, is expected to be exactly 236, and the
            // stars are hidden.
            Assert.True(_game.RunUntil(() => time.IsDay() && !GameHarness.Shown("Sky/Stars") && ((Color32)sky.backgroundColor).b == 236), "no day");

            _game.Click(Hud + "TopButtons/MenuButton");
            // Opening the menu plays a sound whose clip name starts with "button".
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name.StartsWith("button"));
            Click(GameMenu + "1.BackToGameButton", Hud + "TopButtons/MenuButton");

            // Touches come back 50 ms after a window closes.
            Thread.Sleep(100);
            _game.Frames(5);
            var player = _game.Get<IPlayerController>();
            var rays = _game.Get<IRayBoxCollisionService>();
            // Up to five vertical swipes turn the view until the ray through Aim hits a block; the
            // assertion after the loop fails if none did.
            for (int i = 0; i < 5 && rays.Raycast(true, player.ScreenPointToRay(Aim)) == null; i++)
                Swipe(new Vector2(900, 400), new Vector2(900, 300));
            Assert.NotNull(rays.Raycast(true, player.ScreenPointToRay(Aim)));
            // First throws if no particle system named BlockCrash exists; Clear makes sure only
            // particles from this touch are counted.
            ParticleSystem debris = UnityEngine.Object.FindObjectsOfType<ParticleSystem>().First(p => p.name == "BlockCrash");
            debris.Clear();
            Input.SetTouch(0, Aim);
            // Holding the touch at Aim must give debris within 150 frames, five seconds of game
            // time.
            Assert.True(_game.RunUntil(() => debris.particleCount > 0, 150), "no debris");
            Input.ReleaseTouch(0);
            _game.Frames(5);

            // Waits out the two-second teleport limit before the next teleport.
            Thread.Sleep(2000);
            var options = _game.Get<IOptions>();
            _game.Get<ITeleportService>().TeleportToChunk(new Vector2i(3, 5));
            // The test expects chunk (3, 5) to put the player under water: fog ends before the
            // option's distance and the sun is hidden.
            Assert.True(_game.RunUntil(() => RenderSettings.fogEndDistance < options.FogDistance && !GameHarness.Shown("Sky/Sun/Sun"), 900), "not under water");
            Thread.Sleep(2000);
            _game.Get<ITeleportService>().TeleportToSpawn();
            AssertArrivesAt(new Vector2i(0, 0));
        }

        [Fact]
        public void DayTimeFollowsTheServersTick()
        {
            _game.ToWorld();
            var time = _game.Get<ITimeController>();
            var sun = _game.Get<ISunLightService>();
            try
            {
                // The window 12400 to 12450 allows up to 50 ticks, 2.5 seconds at 20 ticks a
                // second, to pass before the tick is seen.
                _game.Server.SetTime(12400);
                Assert.True(_game.RunUntil(() => time.Ticks >= 12400 && time.Ticks < 12450), "the server's tick did not arrive");
                long start = time.Ticks;
                var clock = System.Diagnostics.Stopwatch.StartNew();
                Thread.Sleep(1000);
                _game.Frames(1);
                // 20 ticks a second of wall time.
                Assert.InRange(time.Ticks - start, clock.ElapsedMilliseconds / 50 - 2, clock.ElapsedMilliseconds / 50 + 2);
                // Near tick 12420 the test expects sunset and a light offset of -3; night gives
                // -11 and sunrise -6 below.
                Assert.True(time.IsSunSet());
                Assert.Equal(-3, sun.CurrentLightLevelOffset);

                _game.Server.SetTime(20000);
                Assert.True(_game.RunUntil(() => time.IsNight() && sun.CurrentLightLevelOffset == -11));
                _game.Server.SetTime(23000);
                Assert.True(_game.RunUntil(() => time.IsSunRise() && sun.CurrentLightLevelOffset == -6));
            }
            finally
            {
                // Day is restored even after a failed assertion, so later tests start with light
                // offset 0.
                _game.Server.SetTime(6000);
            }
            Assert.True(_game.RunUntil(() => time.IsDay() && sun.CurrentLightLevelOffset == 0));
        }

        [Fact]
        public void FogAndSkyFollowTheBlockAtTheHead()
        {
            _game.ToWorld();
            var environment = _game.Get<IEnvironmentController>();
            // The expected fog distances are fractions of this option; with a distance of 100 the
            // ids 8 and 9 give fog from 0 to 30.
            float distance = _game.Get<IOptions>().FogDistance;
            try
            {
                // The expected fog and hidden sun and moon are the same for both of these block
                // ids at the head.
                foreach (byte id in new byte[] { 8, 9 })
                {
                    environment.ChangeEnvironmentByBlockId(id);
                    Assert.Equal((0f, distance * 0.3f), (RenderSettings.fogStartDistance, RenderSettings.fogEndDistance));
                    Assert.False(GameHarness.Shown("Sky/Sun/Sun") || GameHarness.Shown("Sky/Moon/Moon"));
                }
                // Ids 10 and 11 are expected to close the fog in at 2 units whatever the option
                // is.
                foreach (byte id in new byte[] { 10, 11 })
                {
                    environment.ChangeEnvironmentByBlockId(id);
                    Assert.Equal((0f, 2f), (RenderSettings.fogStartDistance, RenderSettings.fogEndDistance));
                }
            }
            finally
            {
                // Block id 0 restores the open-air look checked below: with a distance of 100, fog
                // from 90 to 100, fog on and the sun shown.
                environment.ChangeEnvironmentByBlockId(0);
            }
            Assert.Equal((distance * 0.9f, distance), (RenderSettings.fogStartDistance, RenderSettings.fogEndDistance));
            Assert.True(RenderSettings.fog && GameHarness.Shown("Sky/Sun/Sun"));
        }

        [Theory]
        [InlineData(50, 5, "Torch", 1)]
        [InlineData(62, 2, "Furnace", 2)]
        [InlineData(11, 0, "Lava", 3)]
        public void TorchesFurnacesAndLavaNearThePlayerGiveParticles(byte id, byte metadata, string pool, int height)
        {
            // Each case has its own layer: a particle's position stays taken for its life (6 s) after its block is gone.
            _game.ToWorld();
            var map = _game.Get<IMap>();
            var blocks = _game.Get<IBlocksProcessService>();
            Vector3i at = _game.Get<IPlayerController>().Position3I;
            // Range(-4, 9) gives offsets -4 to 4, a 9 by 9 square at the given height above the
            // player; only empty positions (id 0) are kept, so existing blocks are neither
            // overwritten nor cleared.
            var placed = Enumerable.Range(-4, 9).SelectMany(x => Enumerable.Range(-4, 9).Select(z => new Vector3i(at.X + x, at.Y + height, at.Z + z)))
                .Where(p => map.GetBlockData(p.X, p.Y, p.Z).Id == 0).ToList();
            placed.ForEach(p => blocks.PutBlock(id, metadata, p, false));
            try
            {
                // 3000 frames is 100 seconds of game time; the test passes once any playing,
                // active particle system sits under the pool named for the block.
                Assert.True(_game.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ParticleSystem>()
                    .Any(p => p.isPlaying && p.gameObject.activeInHierarchy && PathOf(p.transform).StartsWith("ParticlePoolContainer/" + pool)), 3000), "no " + pool + " particles");
            }
            finally
            {
                // Only the positions this test filled are emptied again.
                placed.ForEach(p => blocks.PutBlock(0, 0, p, false));
            }
        }

        /// <summary>
        /// Eleven touch points, at i / 10 from 0 to 1, one frame each, then the release and five
        /// frames so the turn is applied.
        /// </summary>
        private void Swipe(Vector2 from, Vector2 to)
        {
            for (int i = 0; i <= 10; i++)
            {
                Input.SetTouch(0, Vector3.Lerp(from, to, i / 10f));
                _game.Frames(1);
            }
            Input.ReleaseTouch(0);
            _game.Frames(5);
        }

        private void AssertArrivesAt(Vector2i chunk)
        {
            // Arrival needs all three conditions together: the right chunk, no teleport in
            // progress and the HUD back; 900 frames is 30 seconds of game time.
            Assert.True(_game.RunUntil(() => _game.Get<IPlayerController>().ChunkPosition.Equals(chunk)
                                             && !_game.Get<ITeleportService>().IsTeleportation && GameHarness.Shown(Hud + "TopButtons/MenuButton"), 900),
                "did not arrive at " + chunk);
        }

        /// <summary>Clicks the object at the path and waits for the one at the next path to show.</summary>
        private void Click(string path, string next)
        {
            // Each assertion names the path that did not show, so a failure points at the step
            // that stalled.
            Assert.True(_game.RunUntil(() => GameHarness.Shown(path)), path + " did not show");
            _game.Click(path);
            Assert.True(_game.RunUntil(() => GameHarness.Shown(next)), next + " did not show");
        }

        private static UILabel ChatLine(string text)
        {
            // Returns null when no such line is active, which callers test for.
            return Label(Hud + "ChatMessagesWindow/", text);
        }

        /// <summary>The active label with the text under the path.</summary>
        private static UILabel Label(string under, string text)
        {
            // Scans every label in the scene on each call, so it can be polled inside RunUntil; it
            // returns null when none matches.
            return UnityEngine.Object.FindObjectsOfType<UILabel>()
                .FirstOrDefault(l => l.text == text && l.gameObject.activeInHierarchy && PathOf(l.transform).StartsWith(under));
        }

        private static string PathOf(Transform t)
        {
            // Builds the path from the root without the leading slash that GameObject.Find takes,
            // so it matches the path constants; for example a label under HUD gives "UI
            // Root/Game/HUD/…".
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }
    }
}
