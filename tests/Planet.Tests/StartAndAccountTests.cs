extern alias server;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Planet.Controller.Network;
using Planet.Enums;
using Planet.Model.Options;
using Planet.Service.Network;
using Planet.Service.Options;
using ProtoBuf;
using protocol;
using UnityEngine;
using UnityEngine.Host;
using Xunit;
using Operator = server::protocol;

namespace Planet.Tests
{
    /// <summary>
    /// The start, the connection and its loss, and the account (guest, Facebook,
    /// nickname, logout, session restore, what the server sends a player), from the scene entry,
    /// then the reconnect rules and the keep-alive timeout.
    /// </summary>
    [Collection(GameCollection.Name)]
    public class StartAndAccountTests
    {
        private const string FacebookButton = "UI Root/MainMenu/Account/FacebookButton";
        private const string LogOutButton = "UI Root/MainMenu/MainMenu/LogOutButton";
        private const string Spinner = "UI Root/Shared/Spinner";
        private const string Dialog = "UI Root/ModalWindowsPanel/DialogWindow/";
        private const string Message = "UI Root/ModalWindowsPanel/MessageWindow/";
        private const string Input = "UI Root/ModalWindowsPanel/InputWindow/";

        private readonly GameHarness _game;

        public StartAndAccountTests(GameHarness game)
        {
            _game = game;
        }

        [Fact]
        public void StartConnectsAndShowsTheAccountScreen()
        {
            if (GameHarness.Shown(GameHarness.MenuButton))
                ToMainMenu();
            Assert.True(_game.RunUntil(() => GameHarness.Shown(GameHarness.GuestButton) || GameHarness.Shown(GameHarness.PlayButton)));
            Assert.True(_game.Get<IConnectionService>().IsConnected);
            Assert.True(GameHarness.Shown("UI Root/MainMenu/Background"));
            Assert.False(GameHarness.Shown(Spinner));
        }

        [Fact]
        public void GuestLoginReachesTheMainMenu()
        {
            ToMainMenu();
            Assert.StartsWith("Guest", _game.Get<IAccount>().PlayerName);
        }

        [Fact]
        public void FacebookLoginThenLogoutReturnsToTheAccountScreen()
        {
            ToMainMenu();
            PlayerPrefs.SetString("FB.UserId", "fb-" + Guid.NewGuid().ToString("N"));
            string name = "Jane" + _game.Get<IAccount>().PlayerId;
            PlayerPrefs.SetString("FB.UserName", name);
            ToAccountScreen();
            _game.Click(FacebookButton);
            Assert.True(Within(5, MainMenuShown));
            Assert.Equal(name, _game.Get<IAccount>().PlayerName);
            Assert.Equal(SessionType.Facebook, _game.Get<IOptionsService>().Options.LastSessionType);
            ToAccountScreen();
            Assert.False(FB.IsLoggedIn);
        }

        [Fact]
        public void RefusedNicknameAsksForAnother()
        {
            ToMainMenu();
            string taken = _game.Get<IAccount>().PlayerName;
            PlayerPrefs.SetString("FB.UserId", "fb-" + Guid.NewGuid().ToString("N"));
            PlayerPrefs.SetString("FB.UserName", taken);
            ToAccountScreen();
            _game.Click(FacebookButton);
            Assert.True(Within(5, () => GameHarness.Shown(Input + "TextInput") && !GameHarness.Shown(Spinner)));
            UIHost.Type(Input + "TextInput", taken);
            _game.Click(Input + "PositiveButton");
            Assert.True(Within(5, () => GameHarness.Shown(Input + "TextInput") && !GameHarness.Shown(Spinner)));
            string free = "Nick" + _game.Get<IAccount>().PlayerId;
            UIHost.Type(Input + "TextInput", free);
            _game.Click(Input + "PositiveButton");
            // A new account picks its first skin.
            Assert.True(Within(5, () => GameHarness.Shown("UI Root/Shared/SkinList/BackButton")));
            _game.Click("UI Root/Shared/SkinList/BackButton");
            Assert.True(Within(5, MainMenuShown));
            Assert.Equal(free, _game.Get<IAccount>().PlayerName);
        }

        /// <summary>
        /// The server goes away. The lost-connection dialog's Reconnect tries once and then six
        /// times more, UDT then TCP by turns, each retry but the first 1.5 s after the last
        /// failure; then the dialog again. Once the server is back, Reconnect restores the session
        /// without the login screen.
        /// </summary>
        [Fact]
        public void LostServerIsRetriedSixTimesThenReconnectRestoresTheSession()
        {
            ToMainMenu();
            long player = _game.Get<IAccount>().PlayerId;
            // In the background the game does not retry, and the dialog comes at once.
            Engine.SendApplicationFocus(false);
            _game.Server.Stop();
            Assert.True(Within(10, () => GameHarness.Shown(Dialog + "PositiveButton")));
            Engine.SendApplicationFocus(true);
            // A closed UDT listener takes handshakes for a moment more.
            Within(3, () => false);
            using (var log = new AttemptLog())
            {
                _game.Click(Dialog + "PositiveButton");
                Assert.True(Within(60, () => log.Attempts.Count >= 7 && GameHarness.Shown(Dialog + "PositiveButton")));
                Assert.Equal("The connection to the server was lost.", Text(Dialog + "MessageLabel"));
                var attempts = log.Attempts;
                Assert.Equal(new[] { "UDT", "TCP", "UDT", "TCP", "UDT", "TCP", "UDT" }, attempts.Select(a => a.Item1));
                for (int i = 2; i < attempts.Count; i++)
                    Assert.InRange((attempts[i].Item2 - attempts[i - 1].Item2).TotalSeconds, 1.45, 10);
            }
            _game.Server.Start();
            _game.Click(Dialog + "PositiveButton");
            Assert.True(Within(10, MainMenuShown));
            Assert.Equal(player, _game.Get<IAccount>().PlayerId);
        }

        /// <summary>
        /// Unfocused, or idle longer than the server allows, the game does not retry: the dialog
        /// comes at once. Lost soon after the player's last action, it reconnects by itself.
        /// </summary>
        [Fact]
        public void NoRetryWhenUnfocusedOrIdle()
        {
            ToMainMenu();
            Engine.SendApplicationFocus(false);
            LoseTheLinkAndExpectTheDialogWithoutAttempts();
            Engine.SendApplicationFocus(true);
            _game.Click(Dialog + "PositiveButton");
            Assert.True(Within(10, MainMenuShown));

            _game.Server.Configure = settings => settings.idle_timeout_in_sec = 2;
            Reconnect(settings => settings.MaxIdleTimeInTicks == 2 * TimeSpan.TicksPerSecond);
            using (var log = new AttemptLog())
            {
                _game.Get<IConnectionService>().Disconnect();
                Assert.True(Within(10, () => log.Attempts.Count == 1 && MainMenuShown()));
            }
            _game.Server.Configure = null;
            Within(2.5, () => false);
            LoseTheLinkAndExpectTheDialogWithoutAttempts();
            _game.Click(Dialog + "PositiveButton");
            Assert.True(Within(10, MainMenuShown));
        }

        /// <summary>
        /// Pings keep a quiet link alive; a server that stops answering is given up after the
        /// keep-alive timeout plus one ping interval, and the game reconnects.
        /// </summary>
        [Fact]
        public void SilentServerIsLostAfterTheKeepAliveTimeout()
        {
            ToMainMenu();
            _game.Server.Configure = settings =>
            {
                settings.keep_alive_timeout_in_sec = 2;
                settings.ping_interval_in_sec = 1;
            };
            Reconnect(settings => settings.KeepAliveTimeoutInTicks == 2 * TimeSpan.TicksPerSecond);
            _game.Server.Configure = null;
            Assert.False(Within(5, () => GameHarness.Shown(Spinner)));
            _game.Server.Hang();
            var silence = Stopwatch.StartNew();
            Assert.True(Within(8, () => GameHarness.Shown(Spinner)));
            // Silence counts from the last answer to a ping, sent every one to two seconds.
            Assert.InRange(silence.Elapsed.TotalSeconds, 1, 5);
            Assert.True(Within(10, MainMenuShown));
        }

        [Fact]
        public void UpdateNeededAnswerShowsItsDialog()
        {
            ToMainMenu();
            const string market = "market://details?id=planet";
            _game.Server.Configure = settings =>
            {
                settings.is_update_needed = true;
                settings.market_url = market;
            };
            _game.Get<IConnectionService>().Disconnect();
            Assert.True(Within(10, () => GameHarness.Shown(Dialog + "PositiveButton")));
            _game.Server.Configure = null;
            Assert.Equal("A new version of the game is available.", Text(Dialog + "MessageLabel"));
            _game.Click(Dialog + "PositiveButton");
            Assert.Equal(market, UnityEngine.Application.openedUrls.Last());
            Assert.True(Within(10, MainMenuShown));
        }

        /// <summary>A second login elsewhere, bans and a logout from the server's side each show their dialog; OK leads back in.</summary>
        [Fact]
        public void DoubleLoginBansAndForcedLogoutShowTheirDialogs()
        {
            var cases = new List<(Action<long>, string)>
            {
                (id => LogInElsewhere(), "You are already logged in on another device."),
                (id => _game.Server.Ban(id, TimeSpan.FromSeconds(125)), "You are banned for 2 min "),
                (id => _game.Server.Ban(id), "You are banned permanently."),
                (id => _game.Server.LogOut(id, Operator.pRemoteLogoutReason.DEVICE_BANNED), "This device is banned."),
                (id => _game.Server.LogOut(id, Operator.pRemoteLogoutReason.USER_REMOVED), "This account was removed.")
            };
            foreach (var (send, text) in cases)
            {
                ToMainMenu();
                if (_game.Get<IOptionsService>().Options.LastSessionType != SessionType.Guest)
                {
                    ToAccountScreen();
                    ToMainMenu();
                }
                long id = _game.Get<IAccount>().PlayerId;
                send(id);
                Assert.True(Within(10, () => GameHarness.Shown(Dialog + "PositiveButton") && !GameHarness.Shown(Spinner)), text);
                Assert.StartsWith(text, Text(Dialog + "MessageLabel"));
                _game.Server.Ban(id, TimeSpan.Zero);
                _game.Click(Dialog + "PositiveButton");
                Assert.True(Within(5, () => GameHarness.Shown(GameHarness.GuestButton)), text);
            }
            ToMainMenu();
        }

        [Fact]
        public void BonusAndServerNoticeShowTheirMessages()
        {
            ToMainMenu();
            long coins = _game.Get<IAccount>().Coins;
            _game.Server.GrantBonus(_game.Get<IAccount>().PlayerId, Operator.pBonusType.REGULAR, 25);
            Assert.True(Within(5, () => GameHarness.Shown(Message + "MessageLabel")));
            Assert.Equal("You got a bonus of 25 coins!", Text(Message + "MessageLabel"));
            Assert.True(Within(5, () => _game.Get<IAccount>().Coins == coins + 25));
            CloseMessage();
            _game.Server.Notify("The server restarts at noon.");
            Assert.True(Within(5, () => GameHarness.Shown(Message + "MessageLabel")));
            Assert.Equal("The server restarts at noon.", Text(Message + "MessageLabel"));
            CloseMessage();
        }

        private void CloseMessage()
        {
            _game.Click(Message + "NegativeButton");
            Assert.True(Within(5, () => !GameHarness.Shown(Message + "MessageLabel")));
        }

        /// <summary>The main menu: left the map through the game menu's Quit if on it, then logged in if on the account screen.</summary>
        private void ToMainMenu()
        {
            if (GameHarness.Shown(GameHarness.MenuButton))
            {
                _game.Click(GameHarness.MenuButton);
                _game.Click("UI Root/Game/Windows/GameMenu/Content/6.QuitButton");
            }
            _game.ToMainMenu();
        }

        private bool MainMenuShown()
        {
            return GameHarness.Shown(GameHarness.PlayButton) && !GameHarness.Shown(Spinner) && _game.Get<IProcessActionService>().CheckState(GameState.MainMenu);
        }

        private void ToAccountScreen()
        {
            _game.Click(LogOutButton);
            Assert.True(Within(5, () => GameHarness.Shown(GameHarness.GuestButton) && !GameHarness.Shown(Spinner)));
        }

        /// <summary>Drops the link from the game's side; it reconnects, takes the server's present settings, and restores the session.</summary>
        private void Reconnect(Func<ISetupProtocolSettings, bool> settingsTaken)
        {
            _game.Get<IConnectionService>().Disconnect();
            Assert.True(Within(10, () => settingsTaken(_game.Get<ISetupProtocolSettings>()) && MainMenuShown()));
        }

        private void LoseTheLinkAndExpectTheDialogWithoutAttempts()
        {
            using (var log = new AttemptLog())
            {
                _game.Get<IConnectionService>().Disconnect();
                Assert.True(Within(5, () => GameHarness.Shown(Dialog + "PositiveButton")));
                Assert.Empty(log.Attempts);
            }
        }

        /// <summary>Runs frames until the condition holds or the seconds have passed.</summary>
        private bool Within(double seconds, Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                if (_game.RunUntil(condition, 1))
                    return true;
            }
            return false;
        }

        private static string Text(string path)
        {
            return UIHost.Find(path).GetComponent<UILabel>().text;
        }

        /// <summary>A second client logs in with the game's guest account, as the same player on another device would.</summary>
        private void LogInElsewhere()
        {
            var options = _game.Get<IOptionsService>().Options;
            using (var tcp = new TcpClient(GameHarness.Host, 443) { ReceiveTimeout = 5000 })
            {
                Stream stream = tcp.GetStream();
                Serializer.SerializeWithLengthPrefix(stream, new pMessage
                {
                    type = pMessage.Type.setup_protocol_action, setup_protocol_action = new pSetupProtocolAction { protocol_version = 17 }
                }, PrefixStyle.Fixed32BigEndian);
                Serializer.SerializeWithLengthPrefix(stream, new pMessage
                {
                    type = pMessage.Type.login_action,
                    login_action = new pLoginAction
                    {
                        type = pCredentialsType.GUEST,
                        guest_login_credentials = new pGuestLoginCredentials { id = options.UserAuthId, auth_key = options.UserAuthKey, device_id = "another device" }
                    }
                }, PrefixStyle.Fixed32BigEndian);
                while (Serializer.DeserializeWithLengthPrefix<pMessage>(stream, PrefixStyle.Fixed32BigEndian).type != pMessage.Type.LOGIN_SUCCEEDED)
                {
                }
            }
        }

        /// <summary>
        /// Notes, while it lives, each connection attempt the game logs ("Connecting to: host:port
        /// using UDT") with its transport and the time since it was made. A line repeated at once
        /// (the copy for the problem report) is the same attempt.
        /// </summary>
        private sealed class AttemptLog : StringWriter
        {
            private readonly TextWriter _out = Console.Out;
            private readonly Stopwatch _clock = Stopwatch.StartNew();
            private readonly List<(string, TimeSpan)> _attempts = new List<(string, TimeSpan)>();

            public AttemptLog()
            {
                Console.SetOut(this);
            }

            public List<(string, TimeSpan)> Attempts
            {
                get
                {
                    lock (_attempts)
                        return _attempts.ToList();
                }
            }

            public override void WriteLine(string value)
            {
                if (value != null && value.Contains("Connecting to: "))
                {
                    var attempt = (value.Split(' ').Last(), _clock.Elapsed);
                    lock (_attempts)
                    {
                        if (_attempts.Count == 0 || _attempts[^1].Item1 != attempt.Item1 || (attempt.Item2 - _attempts[^1].Item2).TotalSeconds > 0.5)
                            _attempts.Add(attempt);
                    }
                }
                _out.WriteLine(value);
            }

            protected override void Dispose(bool disposing)
            {
                Console.SetOut(_out);
                base.Dispose(disposing);
            }
        }
    }
}
