// Stand-in for the game server program: starts GameServer.Server with settings from the environment.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main()
        {
            var port = int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8080");
            var dataDir = Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? FindDataDir();
            var statePath = Environment.GetEnvironmentVariable("GAME_SERVER_STATE")
                ?? Path.Combine(Path.GetTempPath(), "game-server-state.json");

            var server = new Server(port, dataDir, statePath);
            server.Start();
            Console.WriteLine("Game server stand-in listening on http://127.0.0.1:" + server.Port + "/ (data " + dataDir + ", state " + statePath + ")");
            Thread.Sleep(Timeout.Infinite);
        }

        // The repo's data/ folder: the first one holding server/player.json above the working
        // folder or the program's folder.
        private static string FindDataDir()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var data = Path.Combine(dir.FullName, "data");
                    if (File.Exists(Path.Combine(data, "server", "player.json"))) return data;
                }
            }
            return "data";
        }
    }
}
