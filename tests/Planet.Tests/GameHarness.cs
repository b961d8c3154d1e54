extern alias server;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Ninject;
using Planet.Enums;
using UnityEngine;
using UnityEngine.Host;
using Xunit;
using GameServer = server::Planet.Server.GameServer;

// The engine stand-in's scene, clock and statics are one per process: no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Planet.Tests
{
    /// <summary>The game tests share one client and one server stand-in and run one at a time.</summary>
    [CollectionDefinition(Name)]
    public class GameCollection : ICollectionFixture<GameHarness>
    {
        public const string Name = "Game";
    }

    /// <summary>
    /// Plays the engine's part as the example does: loads the scene entry, runs the frame loop and
    /// works the interface, against the server stand-in on this machine (its address comes from
    /// PLANET_TEST_HOST, 127.0.0.1 by default). Each test brings the game to the state it needs.
    /// </summary>
    public sealed class GameHarness : IDisposable
    {
        public const string GuestButton = "UI Root/MainMenu/Account/GuestButton";
        public const string PlayButton = "UI Root/MainMenu/MainMenu/PlayButton";
        public const string ProgressBar = "UI Root/Shared/ProgressBar";
        public const string MenuButton = "UI Root/Game/HUD/TopButtons/MenuButton";

        public static readonly string Host = Environment.GetEnvironmentVariable("PLANET_TEST_HOST") ?? "127.0.0.1";

        public GameServer Server { get; private set; }

        public GameHarness()
        {
            // The game's timers run on the thread pool; on a two-core machine its slow growth delayed them by seconds.
            ThreadPool.SetMinThreads(32, 32);
            UnityEngine.Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "planet-tests-" + Guid.NewGuid().ToString("N"));
            PlayerPrefs.SetString(Constants.Prefs.AkkaServerAddress, Host);
            PlayerPrefs.SetString(Constants.Prefs.ProblemReportServerUrl, "http://" + Host + ":9/");
            PlayerPrefs.SetString(Planet.Ads.Downloader.ConfigurationUrlPref, AdsConfigurationUrl());
            Server = new GameServer(Host, 443) { Log = _ => { } }.Start();
            Planet.Example.Scene.Load();
        }

        /// <summary>The ads stand-in's configuration, stubs/Ads/ads.xml, found above the test program.</summary>
        private static string AdsConfigurationUrl()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "Ads", "ads.xml")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return new Uri(Path.Combine(dir, "stubs", "Ads", "ads.xml")).AbsoluteUri;
        }

        public IKernel Kernel
        {
            get { return ApplicationInjector.get(); }
        }

        public T Get<T>()
        {
            return Kernel.Get<T>();
        }

        /// <summary>Runs frames of 1/30 s, giving the network threads time, until the condition holds.</summary>
        public bool RunUntil(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                Engine.Step(1f / 30);
                Thread.Sleep(2);
                if (condition())
                    return true;
            }
            return false;
        }

        public void Frames(int count)
        {
            RunUntil(() => false, count);
        }

        /// <summary>True when the object at the path exists and is active in the scene.</summary>
        public static bool Shown(string path)
        {
            GameObject found = GameObject.Find("/" + path);
            return found != null && found.activeInHierarchy;
        }

        public void Click(string path)
        {
            UIHost.Click(path);
            Frames(1);
        }

        public void Dispose()
        {
            Engine.SendApplicationQuit();
            Server.Stop();
        }

        /// <summary>Brings the game from the account screen to the main menu, as a guest; a test on the map leaves it first.</summary>
        public void ToMainMenu()
        {
            RunUntil(() => Shown(GuestButton) || Shown(PlayButton));
            if (Shown(GuestButton))
                Click(GuestButton);
            Assert.True(RunUntil(() => Shown(PlayButton)), "the main menu did not show");
        }

        /// <summary>
        /// Brings the game onto the map: from the account screen or the main menu through Play (a join
        /// under way is waited for), until the HUD shows over chunklet meshes with vertices.
        /// </summary>
        public void ToWorld()
        {
            if (!Shown(MenuButton) && !Shown(ProgressBar))
            {
                ToMainMenu();
                Click(PlayButton);
            }
            Assert.True(RunUntil(() => Shown(MenuButton) && MeshedChunklets() > 0, 1800), "the world did not show");
        }

        /// <summary>The chunklets of the map whose mesh has vertices.</summary>
        public static int MeshedChunklets()
        {
            return UnityEngine.Object.FindObjectsOfType<MeshFilter>()
                .Count(f => f.transform.root.name == "Map" && f.sharedMesh != null && f.sharedMesh.vertexCount > 0);
        }
    }
}
