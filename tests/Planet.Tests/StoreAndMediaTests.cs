/*
 * Plays the store, ads, screenshot and video sharing, debug panel and Escape handling through HUD
 * clicks on the shared harness. It checks coins, exchanged items, recorded ad, post and recording
 * calls, and saved options. Most tests enter the map with ToWorld, go in and out of the store with
 * OpenStore and LeaveStore, and Dispose quits back to the main menu after each one. One test
 * instead runs a separate example process twice in a temporary folder and reads its console
 * output. Confirm, Escape and Text wrap the window paths the tests share.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Planet.Model.Options;
using Planet.Service;
using Planet.Service.Facebook;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.Service.Store;
using protocol;
using UnityEngine;
using Xunit;

namespace Planet.Tests
{
    /// <summary>
    /// From the HUD against the server stand-in: the store (coins, skins, torches,
    /// coin packs, ad removal), screenshots and videos, the debug panel and Escape; then the
    /// store's rules: the coins check before an exchange and the retry of unconfirmed receipts.
    /// </summary>
    [Collection(GameCollection.Name)]
    public class StoreAndMediaTests : IDisposable
    {
        /// <summary>
        /// Scene paths. Store, SkinList, Modal and MediaShare end in a slash so child names can be
        /// appended.
        /// </summary>
        private const string Store = "UI Root/Shared/Store/";
        private const string SkinList = "UI Root/Shared/SkinList/";
        private const string Modal = "UI Root/ModalWindowsPanel/";
        private const string MediaShare = "UI Root/Game/HUD/MediaShare/";
        private const string CloseAds = "UI Root/Shared/CloseAdsButton";
        /// <summary>
        /// Shared across the collection, so each test must leave the game where the next one can
        /// start.
        /// </summary>
        private readonly GameHarness _game;

        public StoreAndMediaTests(GameHarness game)
        {
            _game = game;
        }

        /// <summary>Each test ends back in the main menu, where the start tests expect the game.</summary>
        public void Dispose()
        {
            // The result is ignored; when the map is not shown, nothing is done.
            QuitToMainMenu();
        }

        /// <summary>Quits the map through the game menu.</summary>
        private bool QuitToMainMenu()
        {
            // Acts only while the map's menu button is shown, and reports whether the Play button
            // came back.
            if (!GameHarness.Shown(GameHarness.MenuButton))
                return false;
            _game.Click(GameHarness.MenuButton);
            _game.Click("UI Root/Game/Windows/GameMenu/Content/6.QuitButton");
            return _game.RunUntil(() => GameHarness.Shown(GameHarness.PlayButton));
        }

        /// <summary>
        /// Read live from the account, so RunUntil conditions see the server's updates.
        /// </summary>
        private long Coins
        {
            get { return _game.Get<IAccount>().Coins; }
        }

        /// <summary>
        /// The leading slash makes GameObject.Find look from the scene root, so only the full path
        /// matches.
        /// </summary>
        private static string Text(string path)
        {
            return GameObject.Find("/" + path).GetComponent<UILabel>().text;
        }

        /// <summary>
        /// Every modal window confirms through a child named PositiveButton.
        /// </summary>
        private void Confirm(string window)
        {
            _game.Click(Modal + window + "/PositiveButton");
        }

        /// <summary>
        /// Two frames after the release give the closing window time to go before the next check.
        /// </summary>
        private void Escape()
        {
            Input.SetKey(KeyCode.Escape, true);
            _game.Frames(1);
            Input.SetKey(KeyCode.Escape, false);
            _game.Frames(2);
        }

        private void OpenStore()
        {
            _game.ToWorld();
            _game.Click("UI Root/Game/HUD/TopButtons/StoreButton");
            Assert.True(_game.RunUntil(() => GameHarness.Shown(Store + "BackButton")), "the store did not open");
        }

        /// <summary>Steps back with Escape out of the store's windows to the game.</summary>
        private void LeaveStore()
        {
            // Windows that Escape closes one at a time. The slashes are trimmed for the Shown
            // check.
            string[] open = { Store, SkinList, Modal + "DialogWindow", Modal + "MessageWindow", Modal + "BuyStoreItemWindow" };
            // At most 8 presses, and stops as soon as none of these windows is shown; with none
            // open it presses nothing.
            for (int i = 0; i < 8 && open.Any(p => GameHarness.Shown(p.TrimEnd('/'))); i++)
                Escape();
            Assert.True(_game.RunUntil(() => GameHarness.Shown(GameHarness.MenuButton)));
        }

        /// <summary>Starts the example in the folder, pointed at the test server, and types the commands.</summary>
        private static Process Example(string folder, string commands)
        {
            // Walks up from the build output folder to the folder holding Planet.Tests.csproj.
            string tests = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(tests, "Planet.Tests.csproj")))
                tests = Path.GetDirectoryName(tests.TrimEnd(Path.DirectorySeparatorChar));
            // The same output path is used under the example project. E.g. a base of
            // /r/tests/Planet.Tests/bin/Debug/ gives "bin/Debug", so the example is
            // /r/tests/Planet.Tests/../../example/bin/Debug/Example.dll, that is
            // /r/example/bin/Debug/Example.dll.
            string output = Path.GetRelativePath(tests, AppContext.BaseDirectory);
            var start = new ProcessStartInfo("dotnet", Path.Combine(tests, "..", "..", "example", output, "Example.dll"))
            {
                WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            Process example = Process.Start(start);
            // Standard error is read and thrown away, so the child never blocks writing to a full
            // error pipe.
            example.ErrorDataReceived += (sender, e) => { };
            example.BeginErrorReadLine();
            // The first command points the example at the test server host; the given commands
            // follow, one per line.
            example.StandardInput.WriteLine("pref AkkaServerAdres " + GameHarness.Host + "\n" + commands);
            return example;
        }

        [Fact]
        public void StoreSellsTorchesAndASkinForCoins()
        {
            OpenStore();
            // The store shows items 100, 101 and 102.
            Assert.All(new[] { 100, 101, 102 }, id => Assert.True(GameHarness.Shown(Store + "Items/Grid/" + id)));
            long coins = Coins;
            _game.Click(Store + "Items/Grid/102");
            Confirm("BuyQuantitativeStoreItemWindow");
            // Item 102 costs 5 coins here.
            Assert.True(_game.RunUntil(() => Coins == coins - 5), "the torch was not bought");
            _game.Click(Store + "Items/Grid/101");
            _game.Click(SkinList + "ListBackground/Items/24");
            Confirm("BuySkinItemWindow");
            // The total drop of 35 means skin 24 costs 30 after the 5-coin torch.
            Assert.True(_game.RunUntil(() => Coins == coins - 35), "the skin was not bought");
            Assert.Contains(_game.Get<IAccount>().ExchangedItems, i => i.exchange_id == 24);
            LeaveStore();
        }

        [Fact]
        public void CoinPackIsUnpaidAndTheFailureShown()
        {
            OpenStore();
            long coins = Coins;
            // The coins header switches the grid to the coin packs.
            _game.Click(Store + "Header/Coins");
            Assert.True(_game.RunUntil(() => GameHarness.Shown(Store + "Items/Grid/1")), "the coin packs did not show");
            Assert.Equal("$0.99", Text(Store + "Items/Grid/1/PriceLabel"));
            _game.Click(Store + "Items/Grid/1");
            Assert.True(_game.RunUntil(() => GameHarness.Shown(Modal + "MessageWindow")));
            Assert.Equal("The purchase failed.", Text(Modal + "MessageWindow/MessageLabel"));
            // A failed payment leaves no receipt waiting to be sent, and no coins are added.
            Assert.Empty(_game.Get<IOptionsService>().Options.DeferredPurchases);
            Assert.Equal(coins, Coins);
            LeaveStore();
        }

        [Fact]
        public void BannerAndFullscreenAdsShowUntilTheCloseAdsButtonBuysTheirRemoval()
        {
            _game.ToWorld();
            Assert.True(_game.RunUntil(() => GameHarness.Shown(CloseAds)), "no banner was shown");
            Assert.Contains(MmediaAd.Instance().Requests, r => r.StartsWith("LoadBannerAd"));
            // Interstitial show requests are counted before quitting; leaving the map must add
            // exactly one.
            int fullscreen = FlurryAd.Instance().Requests.Count(r => r == "ShowInterstitialAd");
            Assert.True(QuitToMainMenu(), "the game did not quit to the main menu");
            Assert.Equal(fullscreen + 1, FlurryAd.Instance().Requests.Count(r => r == "ShowInterstitialAd"));
            _game.ToWorld();
            Assert.True(_game.RunUntil(() => GameHarness.Shown(CloseAds)), "no banner was shown again");
            // The close-ads button opens a buy window for the ad removal.
            _game.Click(CloseAds);
            Confirm("BuyStoreItemWindow");
            Assert.True(_game.RunUntil(() => _game.Get<IStoreService>().RemoveAdsPurchased), "ad removal was not bought");
            // Buying the removal ends with the banner being destroyed, and its button goes away.
            Assert.Equal("DestroyBannerAd", MmediaAd.Instance().Requests.Last());
            Assert.False(GameHarness.Shown(CloseAds));
            // No store window is open here, so this only waits for the map's menu button.
            LeaveStore();
        }

        [Fact]
        public void ScreenshotWithACaptionIsPostedToFacebook()
        {
            _game.ToWorld();
            // A user id is set before sharing so the post can be checked in FB.Posts.
            PlayerPrefs.SetString("FB.UserId", "4242");
            int posts = FB.Posts.Count;
            _game.Click(MediaShare + "ActionButton");
            // A dialog may come before the screenshot window; it is confirmed only when shown.
            if (GameHarness.Shown(Modal + "DialogWindow"))
                Confirm("DialogWindow");
            Assert.True(_game.RunUntil(() => GameHarness.Shown(Modal + "ScreenshotWindow")), "the screenshot window did not show");
            UIHost.Type(Modal + "ScreenshotWindow/TextInput", "My castle");
            Confirm("ScreenshotWindow");
            Assert.True(_game.RunUntil(() => FB.Posts.Count == posts + 1), "nothing was posted");
            // The post carries the caption as its value and a non-null key.
            Assert.Equal("My castle", FB.Posts.Last().Value);
            Assert.NotNull(FB.Posts.Last().Key);
            Assert.True(_game.RunUntil(() => GameHarness.Shown(GameHarness.MenuButton)));
        }

        [Fact]
        public void VideoIsRecordedAndOfferedForSharing()
        {
            _game.ToWorld();
            PlayerPrefs.SetString("FB.UserId", "4242");
            _game.Get<IFacebookService>().Login();
            // The switch puts the action button into video mode. The first click starts recording,
            // the second stops it.
            _game.Click(MediaShare + "ActionSwitchButton");
            _game.Click(MediaShare + "ActionButton");
            Assert.True(Everyplay.IsRecording());
            _game.Click(MediaShare + "ActionButton");
            Assert.False(Everyplay.IsRecording());
            Assert.True(_game.RunUntil(() => Everyplay.Calls.Last() == "ShowSharingModal"), "the video was not offered for sharing");
            // The recording's metadata includes the player's coordinates.
            Assert.True(Everyplay.Metadata.ContainsKey("coordinates"));
            // Switches the action button back so later tests find it in its first mode.
            _game.Click(MediaShare + "ActionSwitchButton");
        }

        [Fact]
        public void DebugPanelShowsTheFrameRateAndADoubleTapHidesIt()
        {
            const string panel = "UI Root/Game/Toolbox/DebugPanel/";
            _game.ToWorld();
            // Waits until both labels have been filled in at least once.
            Assert.True(_game.RunUntil(() => Text(panel + "FPSLabel").StartsWith("FPS: ") && Text(panel + "ThreadsLabel").StartsWith("Tasks: ")));
            // The first double tap hides the panel (pref and label alpha 0), the second shows it
            // again (both 1).
            foreach (int shown in new[] { 0, 1 })
            {
                _game.Frames(10);
                UIHost.Click(panel + "ColliderWidget");
                UIHost.Click(panel + "ColliderWidget");
                // The pref reads 1 when unset, so 0 means it was written by the tap.
                Assert.Equal(shown, PlayerPrefs.GetInt("DEBUG_INFO", 1));
                Assert.Equal(shown, GameObject.Find("/" + panel + "FPSLabel").GetComponent<UILabel>().color.a);
            }
        }

        /// <summary>
        /// The example, killed once it has started (an unclean exit), warns at its next start in the
        /// same folder that the game closed unexpectedly.
        /// </summary>
        [Fact]
        public void AnUncleanExitIsWarnedOfAtTheNextStart()
        {
            // A fresh folder, so the example's saved state from other runs cannot hide or fake the
            // warning.
            string folder = Directory.CreateTempSubdirectory("planet-crash-").FullName;
            using (Process first = Example(folder, "start"))
            {
                // Reads the first run's output on a background task until the start line appears
                // or the output ends.
                var started = System.Threading.Tasks.Task.Run(() =>
                {
                    string line;
                    while ((line = first.StandardOutput.ReadLine()) != null && !line.Contains("ApplicationStarted 2! True"))
                    {
                    }
                });
                bool seen = started.Wait(60000);
                // Killed whether or not it started, so the process never outlives the test and its
                // exit is unclean.
                first.Kill();
                first.WaitForExit();
                Assert.True(seen, "the example did not start");
            }
            // Waits, prints the screen's labels, then quits; ReadToEnd returns once the process
            // has exited.
            using (Process second = Example(folder, "wait 30\nscreen\nquit"))
            {
                Assert.Contains("UI Root/ModalWindowsPanel/MessageWindow/MessageLabel  \"The game closed unexpectedly last time.", second.StandardOutput.ReadToEnd());
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void EscapeClosesTheTopWindow()
        {
            OpenStore();
            _game.Click(Store + "Items/Grid/102");
            Assert.True(GameHarness.Shown(Modal + "BuyQuantitativeStoreItemWindow"));
            // The first Escape closes only the buy window and leaves the store open.
            Escape();
            Assert.False(GameHarness.Shown(Modal + "BuyQuantitativeStoreItemWindow"));
            Assert.True(GameHarness.Shown(Store + "BackButton"));
            // The second closes the store and returns to the map without the loading bar.
            Escape();
            Assert.False(GameHarness.Shown(Store + "BackButton"));
            Assert.True(_game.RunUntil(() => GameHarness.Shown(GameHarness.MenuButton)));
            Assert.False(GameHarness.Shown(GameHarness.ProgressBar));

            // While the keyboard is locked, Escape does not open the game menu.
            var keyboard = _game.Get<IKeyboardInputService>();
            // The lock is lifted again right after the press so later tests get Escape.
            keyboard.Lock = true;
            Escape();
            keyboard.Lock = false;
            Assert.False(GameHarness.Shown("UI Root/Game/Windows/GameMenu"), "a locked Escape opened the game menu");
        }

        /// <summary>The pack (150) costs more than a guest ever holds: no exchange is sent, the coin store is offered.</summary>
        [Fact]
        public void AnExchangeDearerThanTheCoinsIsNotSentAndOffersCoins()
        {
            OpenStore();
            // Counts refusals from the server; none within 30 frames shows that no exchange was
            // sent.
            int refusals = 0;
            Action<ActionError, int> refused = (error, id) => refusals++;
            var events = _game.Get<IProcessEventService>();
            events.ExchangeFailedEvent += refused;
            _game.Click(Store + "Items/Grid/101");
            _game.Click(SkinList + "BuyButton");
            Confirm("BuyStoreItemWindow");
            Assert.True(_game.RunUntil(() => GameHarness.Shown(Modal + "DialogWindow")));
            // The check is made in the game before sending, and answers with this dialog.
            Assert.Equal("Not enough coins.", Text(Modal + "DialogWindow/MessageLabel"));
            _game.Frames(30);
            events.ExchangeFailedEvent -= refused;
            Assert.Equal(0, refusals);
            Confirm("DialogWindow");
            // Confirming the dialog switches the store to the coin packs.
            Assert.True(_game.RunUntil(() => GameHarness.Shown(Store + "Items/Grid/1")), "the coin store was not offered");
            LeaveStore();
        }

        /// <summary>
        /// A paid receipt (reported by the billing stand-in's test hook; a store's receipt is JSON)
        /// is saved before it is sent, so it survives a restart, is kept while the server says to
        /// retry, and is dropped once the server refuses it for good.
        /// </summary>
        [Fact]
        public void AReceiptIsKeptUntilTheServerSettlesIt()
        {
            // A purchase receipt whose json field holds the order and product ids.
            const string receipt = "{\"json\":\"{\\\"orderId\\\":\\\"1.2\\\",\\\"productId\\\":\\\"coins100\\\"}\",\"signature\":\"c2ln\"}";
            _game.ToWorld();
            var optionsService = _game.Get<IOptionsService>();
            Unibiller.ReportPurchaseForTest("coins100", receipt);
            // Deleting an unrelated key reloads every saved preference, as the next start does.
            optionsService.DeletePref("DEBUG_INFO");
            // Deferred purchases map each receipt to its product id.
            Assert.Equal("coins100", optionsService.Options.DeferredPurchases[receipt]);
            // A TooManyRequests failure keeps the receipt for another attempt.
            _game.Get<IProcessEventService>().ProcessPurchaseFailedEvent(ActionError.TooManyRequests, receipt, true);
            Assert.True(optionsService.Options.DeferredPurchases.ContainsKey(receipt));
            // The receipt is sent again, and the game drops it once the server's final refusal
            // arrives.
            Assert.True(_game.RunUntil(() => !optionsService.Options.DeferredPurchases.ContainsKey(receipt)), "the refused receipt was kept");
        }
    }
}
