/*
 * Drives the main menu, help, report, rating and quit prompts, language button and options window
 * by clicking scene paths on the shared game harness. It then checks the effects in saved options,
 * opened URLs, PlayerPrefs, the prefs file on disk and the scene. Because the harness is shared
 * across the collection, each test first reaches a known screen through the private helpers
 * (ToMainMenu, OpenOptions, LeaveWorld, PressEscape). Several tests put back the options and prefs
 * they change, so that later tests start from the same values.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Planet.Enums;
using Planet.Controller.Entity;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Model.Options;
using Planet.Service.Options;
using Planet.Tools.Map;
using Planet.View.Game.HUD.Controls;
using UnityEngine;
using Xunit;

namespace Planet.Tests
{
    /// <summary>The main menu, help, report, prompts and language; the options window.</summary>
    [Collection(GameCollection.Name)]
    public class MenuAndOptionsTests
    {
        /// <summary>
        /// Scene paths of the windows under test. Each ends in a slash so that a child name can be
        /// appended directly.
        /// </summary>
        private const string Menu = "UI Root/MainMenu/MainMenu/";
        private const string Help = "UI Root/MainMenu/OnlineHelp/";
        private const string Report = "UI Root/ModalWindowsPanel/ReportProblem/";
        private const string Dialog = "UI Root/ModalWindowsPanel/DialogWindow/";
        private const string Input = "UI Root/ModalWindowsPanel/InputWindow/";
        private const string Options = "UI Root/Shared/Options/";

        /// <summary>
        /// Game harness shared by every test in the collection, so the screen a test starts on
        /// depends on where the previous test left it.
        /// </summary>
        private readonly GameHarness _game;

        public MenuAndOptionsTests(GameHarness game)
        {
            _game = game;
        }

        /// <summary>
        /// Read from the options service on each access, so asserts see the values a click has just
        /// set.
        /// </summary>
        private IOptions Saved
        {
            get { return _game.Get<IOptionsService>().Options; }
        }

        /// <summary>
        /// Help opens the wiki link, sends a problem report to a local HTTP listener, and Back
        /// returns to the main menu.
        /// </summary>
        [Fact]
        public void HelpOpensItsLinksAndSendsAProblemReport()
        {
            ToMainMenu();
            _game.Click(Menu + "HelpButton");
            _game.Click(Help + "WikiButton");
            Assert.Equal("https://www.game.example/wiki", UnityEngine.Application.openedUrls.Last());

            // Binding port 0 lets the OS pick a free port. The port is read back and the listener
            // stopped, so that HttpListener can take that port for the report URL.
            var port = new TcpListener(IPAddress.Parse(GameHarness.Host), 0);
            port.Start();
            string url = "http://" + GameHarness.Host + ":" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            // The earlier report server URL, put back after the report has been checked.
            string before = PlayerPrefs.GetString(Constants.Prefs.ProblemReportServerUrl, "");
            using (var server = new HttpListener())
            {
                server.Prefixes.Add(url);
                server.Start();
                PlayerPrefs.SetString(Constants.Prefs.ProblemReportServerUrl, url);
                // The wait for the first request starts before the click, so a report sent at once
                // cannot be missed.
                var received = server.GetContextAsync();
                _game.Click(Help + "ReportProblemButton");
                UIHost.Type(Report + "MessageInput", "The door sticks");
                UIHost.Type(Report + "TextInput", "me@mail.example");
                _game.Click(Report + "PositiveButton");
                // The click only queues the send, so this waits up to 20 seconds for the request.
                Assert.True(received.Wait(TimeSpan.FromSeconds(20)), "no report reached the report server");
                // The form body is URL-decoded so that the message, the newline, the e-mail line
                // and the next field's ampersand can be matched as plain text.
                string form = WebUtility.UrlDecode(new StreamReader(received.Result.Request.InputStream).ReadToEnd());
                // Closing the response completes the game's request.
                received.Result.Response.Close();
                Assert.Contains("message=The door sticks\nE-mail: me@mail.example&", form);
            }
            PlayerPrefs.SetString(Constants.Prefs.ProblemReportServerUrl, before);
            _game.Click(Help + "BackButton");
            Assert.True(GameHarness.Shown(GameHarness.PlayButton));
        }

        /// <summary>Rate us: "review now" opens the rate page and stops the prompts. Back asks before quitting.</summary>
        [Fact]
        public void RatingAndQuittingAreAskedFirst()
        {
            ToMainMenu();
            _game.Click(Menu + "RateUsButton");
            _game.Click(Dialog + "PositiveButton");
            Assert.Equal("https://www.game.example/rate", UnityEngine.Application.openedUrls.Last());
            // Choosing "review now" records the game as rated in the saved options.
            Assert.True(Saved.IsRated);

            // Escape on the main menu brings up the quit prompt instead of quitting.
            PressEscape();
            Assert.True(GameHarness.Shown(Dialog + "PositiveButton"), "no quit prompt");
            // The negative answer only closes the prompt; the menu stays.
            _game.Click(Dialog + "NegativeButton");
            Assert.False(GameHarness.Shown(Dialog + "PositiveButton"));
            Assert.True(GameHarness.Shown(GameHarness.PlayButton));
            PressEscape();
            _game.Click(Dialog + "PositiveButton");
            // The positive answer asks the application to quit.
            Assert.True(UnityEngine.Application.quitRequested);
        }

        /// <summary>After enough games the return to the menu asks for a rating; "later" starts a new count.</summary>
        [Fact]
        public void TheMenuAsksForARatingAfterEnoughGames()
        {
            _game.ToWorld();
            var options = _game.Get<IOptionsService>();
            // With a period of 1 and one game already started, the count meets the period, so the
            // next return to the menu prompts.
            options.SetIsRated(false);
            options.SetRateUsPeriod(1);
            options.SetGamesStarted(1);
            LeaveWorld();
            Assert.True(GameHarness.Shown(Dialog + "PositiveButton"), "no rating prompt");
            _game.Click(Dialog + "NegativeButton");
            // "Later" replaces the period with NextTimeRateUsPeriod and restarts the game count at
            // 0.
            Assert.Equal(OptionsService.NextTimeRateUsPeriod, Saved.RateUsPeriod);
            Assert.Equal(0, Saved.GamesStarted);
        }

        [Fact]
        public void TheLanguageButtonRelabelsTheOpenScreenAndKeepsTheLanguage()
        {
            ToMainMenu();
            // Overwriting the Play label with "stale" means only a relabel by the language button
            // can make it read "Play" again.
            UILabel play = GameObject.Find("/" + Menu + "PlayButton").GetComponentInChildren<UILabel>();
            play.text = "stale";
            _game.Click(Menu + "LanguageButton");
            Assert.Equal("Play", play.text);
            // The chosen language is kept in PlayerPrefs under "Language".
            Assert.Equal("EN", PlayerPrefs.GetString("Language", ""));
        }

        [Fact]
        public void OptionsFromTheMenuRenameOnTheServerAndSaveOnClose()
        {
            ToMainMenu();
            // A tick count of 1234567 gives "Opt34567", so the new name almost surely differs from
            // the current one.
            string name = Saved.Nickname, newName = "Opt" + Environment.TickCount % 100000;
            bool invert = Saved.InvertYAxis;
            _game.Click(Menu + "OptionsButton");
            _game.Click(Options + "ProfileGroup/Username");
            UIHost.Type(Input + "TextInput", newName);
            _game.Click(Input + "PositiveButton");
            // The rename goes through the server, so this polls until the saved nickname changes.
            Assert.True(_game.RunUntil(() => Saved.Nickname == newName), "the server did not rename");
            Assert.Equal(newName, GameObject.Find("/" + Options + "ProfileGroup/Username/Value").GetComponent<UILabel>().text);

            _game.Click(Options + "GroupButtons/Table/ControlsGroupButton");
            _game.Click(Options + "ControlsGroup/InvertYAxis");
            Assert.Equal(!invert, Saved.InvertYAxis);
            // The line an int pref takes in the prefs file, with the toggled value, e.g. "i
            // InvertYAxis 1" when invert was off.
            string saved = "i InvertYAxis " + (invert ? 0 : 1);
            // While the window is open the toggle is in the options but not yet on disk.
            Assert.DoesNotContain(saved, File.ReadAllLines(PrefsFile()));
            _game.Click(Options + "BackButton");
            // Closing the window with Back writes it to the prefs file.
            Assert.Contains(saved, File.ReadAllLines(PrefsFile()));
            Assert.True(GameHarness.Shown(GameHarness.PlayButton));

            var options = _game.Get<IOptionsService>();
            // A saved sound volume is read back as it was saved.
            options.SetSoundVolume(0.8f);
            options.DeletePref("DEBUG_INFO");
            Assert.Equal(0.8f, Saved.SoundVolume);
            options.SetSoundVolume(0.3f);

            // Puts back the original invert setting and nickname; the nickname again waits for the
            // server.
            options.SetInvertYAxis(invert);
            options.ChangeNickname(name);
            Assert.True(_game.RunUntil(() => Saved.Nickname == name));
        }

        /// <summary>On the map the nickname is fixed; view distance (up to its greatest, 6), the move pad and the texture pack change when the window closes, not before.</summary>
        [Fact]
        public void OptionsInTheGameApplyWhenTheWindowCloses()
        {
            _game.ToWorld();
            Camera camera = GameObject.Find("/Player").GetComponentInChildren<Camera>();
            IJoystick joystick = _game.Get<IControlsView>().Joystick;
            Material blocks = _game.Get<IAtlasResources>().OpaqueAtlas.Material;
            // Values from before the change, compared after the window closes and used to restore
            // the options.
            int radius = Saved.ChunkletLookRadius;
            float far = camera.farClipPlane;
            Texture pack = blocks.mainTexture;
            Assert.True(joystick.Visible && Saved.TexturePack == TexturePack.Default);

            OpenOptions();
            // On the map the nickname is greyed out, and its item takes no click.
            _game.Click(Options + "ProfileGroup/Username");
            Assert.False(GameHarness.Shown(Input + "TextInput"), "the greyed-out nickname took a click");
            _game.Click(Options + "GroupButtons/Table/GraphicsAndSoundGroupButton");
            // Dragging the slider 1000 px to the right pushes the view distance to its greatest
            // value, 6.
            UIHost.Drag(Options + "GraphicsAndSoundGroup/ViewDistance/Value", new Vector2(1000, 0));
            _game.Click(Options + "GroupButtons/Table/ControlsGroupButton");
            _game.Click(Options + "ControlsGroup/HideMovePad");
            _game.Click(Options + "GroupButtons/Table/TexturePackGroupButton");
            _game.Click(Options + "TexturePackGroup/Pack1");
            // The options are saved as soon as they are clicked.
            Assert.True(Saved.ChunkletLookRadius == 6 && Saved.HideMovePad && Saved.TexturePack == TexturePack.Pack1);
            // Camera range, move pad and block texture are unchanged while the window is still
            // open.
            Assert.Equal(far, camera.farClipPlane);
            Assert.True(joystick.Visible);
            Assert.Same(pack, blocks.mainTexture);

            _game.Click(Options + "BackButton");
            // On close, the camera's far clip plane follows the fog distance.
            Assert.Equal(Saved.FogDistance, camera.farClipPlane);
            Assert.False(joystick.Visible);
            Assert.NotSame(pack, blocks.mainTexture);
            // The view is rebuilt without the loading bar coming back.
            Assert.True(_game.RunUntil(() => GameHarness.Shown(GameHarness.MenuButton)), "the game did not come back");
            Assert.False(GameHarness.Shown(GameHarness.ProgressBar), "the loading bar came back");
            IMap map = _game.Get<IMap>();
            // The chunk 6 along both axes from the player's chunk, e.g. (16, 3) for a player in
            // chunk (10, -3), which is only loaded at radius 6.
            Vector2i corner = _game.Get<IPlayerController>().ChunkPosition + new Vector2i(6, 6);
            Assert.True(_game.RunUntil(() => map.GetChunk(corner).IsReady, 1800), "the chunks 6 away did not come");

            var options = _game.Get<IOptionsService>();
            // After the options are restored, the window is opened and closed again so that the
            // restored values take effect.
            options.SetChunkletLookRadius(radius);
            options.SetHideMovePad(false);
            options.SetTexturePack(TexturePack.Default);
            OpenOptions();
            _game.Click(Options + "BackButton");
            LeaveWorld();
        }

        /// <summary>
        /// A test may start on the map, on the account screen or on the main menu; leaving the map
        /// first lets the harness take it to the main menu.
        /// </summary>
        private void ToMainMenu()
        {
            if (GameHarness.Shown(GameHarness.MenuButton))
                LeaveWorld();
            _game.ToMainMenu();
        }

        private void OpenOptions()
        {
            _game.Click(GameHarness.MenuButton);
            _game.Click("UI Root/Game/Windows/GameMenu/Content/4.OptionsButton");
        }

        /// <summary>
        /// Quits through the game menu's Quit item and waits for the Play button.
        /// </summary>
        private void LeaveWorld()
        {
            _game.Click(GameHarness.MenuButton);
            _game.Click("UI Root/Game/Windows/GameMenu/Content/6.QuitButton");
            Assert.True(_game.RunUntil(() => GameHarness.Shown(GameHarness.PlayButton)), "the main menu did not come back");
        }

        /// <summary>
        /// The key is held for one frame, then released with one more frame, so that the game sees
        /// a single Escape press.
        /// </summary>
        private void PressEscape()
        {
            UnityEngine.Input.SetKey(KeyCode.Escape, true);
            _game.Frames(1);
            UnityEngine.Input.SetKey(KeyCode.Escape, false);
            _game.Frames(1);
        }

        /// <summary>
        /// The file PlayerPrefs are saved to, read directly to tell when a pref reaches disk.
        /// </summary>
        private static string PrefsFile()
        {
            return Path.Combine(UnityEngine.Application.persistentDataPath, "PlayerPrefs.txt");
        }
    }
}
