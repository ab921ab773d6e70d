using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Base of every test: a fresh engine, a fresh persistent folder, and the game server stand-in with the seed
    /// state on one loopback port, which the client reaches through GAME_SERVER_URL.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        private static readonly int port = FreePort();
        internal static readonly string DataDir = FindData();
        protected readonly GameServer.Server Server;
        protected readonly string Persistent;

        static GameTest()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
        }

        protected GameTest()
        {
            Persistent = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            StandIn.PersistentDataPath = Persistent;
            StandIn.Reset();
            FenteLio.Model.GetInstance = null;
            Server = new GameServer.Server(port, DataDir, Path.Combine(Persistent, "server-state.json"));
            Server.Start();
        }

        public virtual void Dispose()
        {
            // a call still out would reach the next test's server on the same port
            var init = UnityEngine.Object.FindObjectOfType<GameInitialization>();
            if (init != null && init.shortLoadingMediator != null)
                StandIn.RunUntil(() => !init.shortLoadingMediator.gameObject.activeSelf, 500);
            StandIn.Reset();
            Server.Stop();
            try { Directory.Delete(Persistent, true); } catch (IOException) { }
        }

        /// <summary>The bodies the server received on path, in order.</summary>
        protected string[] Sent(string path) => Server.Requests.Where(r => r.Path == path).Select(r => r.Body).ToArray();

        protected static bool Logged(string text) => StandIn.Logs.Any(l => l.Contains(text));

        protected static IEnumerable<Transform> Children(Transform parent) => Enumerable.Range(0, parent.childCount).Select(parent.GetChild);

        /// <summary>Runs frames until done holds; fails the test when it never does.</summary>
        protected static void RunUntil(Func<bool> done, int maxFrames = 3000)
        {
            Assert.True(StandIn.RunUntil(done, maxFrames), "condition not reached");
        }

        private static int FreePort()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int p = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return p;
        }

        private static string FindData([System.Runtime.CompilerServices.CallerFilePath] string source = "")
        {
            foreach (var start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(source) })
            {
                var dir = new DirectoryInfo(start);
                while (dir != null && !File.Exists(Path.Combine(dir.FullName, "data", "server", "player.json")))
                    dir = dir.Parent;
                if (dir != null) return Path.Combine(dir.FullName, "data");
            }
            throw new DirectoryNotFoundException("data/server/player.json");
        }
    }
}
