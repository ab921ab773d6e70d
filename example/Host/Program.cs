// The host: does the engine's part of the start and no more. It starts the game server stand-in,
// registers the game's views (prefabs/), creates the startup scene's GameStartup, builds each
// scene's objects when the scene loads, runs frames, presses through the terms and the name on a
// first start, prints the log and the first page shown.
// Settings: GAME_SERVER_PORT (default: a free port), GAME_SERVER_DATA (default: the repo's data/),
// GAME_SERVER_STATE (default <temp>/game-server-state.json), GAME_SERVER_URL (default: the server
// started here), GAME_PERSISTENT_DATA_PATH (default <temp>/game-persistent: downloads and
// PlayerPrefs, so a second run signs in with the stored identity).
using System;
using System.IO;
using System.Linq;
using FenteLio;
using Prefabs;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main()
	{
		var server = new GameServer.Server(int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "0"),
			Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? FindDataDir(),
			Environment.GetEnvironmentVariable("GAME_SERVER_STATE") ?? Path.Combine(Path.GetTempPath(), "game-server-state.json"));
		server.Start();
		if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null)
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + server.Port + "/");
		Console.WriteLine("server " + Environment.GetEnvironmentVariable("GAME_SERVER_URL") + ", persistent data " + Application.persistentDataPath);

		Views.RegisterAll();
		SceneManager.sceneLoaded += (scene, mode) => Scenes.Build(scene.name);
		Scenes.StartupScene();
		Debug.Log("Host: ThirdManager " + ThirdManager.Ins.name + " with GrowthPushManager " + (ThirdManager.Ins.GetComponent<GrowthPushManager>() != null));

		// A first start stops at the terms: Yes, then a name.
		Func<bool> loaded = () => StandIn.Logs.Any(l => l.Contains("Total load time"));
		StandIn.RunUntil(() => loaded() || UnityEngine.Object.FindObjectOfType<CreditsDialog>() != null);
		if (!loaded() && UnityEngine.Object.FindObjectOfType<CreditsDialog>() != null)
		{
			UnityEngine.Object.FindObjectOfType<CreditsDialog>().btnYes.onClick.Invoke();
			var names = UnityEngine.Object.FindObjectOfType<EnterUserNameDialog>();
			names.input.text = "ハナコ";
			names.btnYes.onClick.Invoke();
		}
		bool done = StandIn.RunUntil(loaded);

		foreach (string line in StandIn.Logs.ToArray()) Console.WriteLine(line);
		Console.WriteLine("scenes: " + string.Join(" > ", StandIn.LoadedScenes));
		foreach (var request in server.Requests.Where(r => !r.Path.StartsWith("assets/")))
			Console.WriteLine("request: " + request.Path + " X-Device-Id=" + request.Headers["X-Device-Id"]);
		Console.WriteLine("asset files fetched: " + server.Requests.Count(r => r.Path.StartsWith("assets/")));
		Console.WriteLine("stored identity: DeviceID=" + SystemConstant.DeviceID + " P_CODE=" + SystemConstant.P_CODE);
		Console.WriteLine(done ? "MyPage loaded" : "MyPage did not finish loading");
		StandIn.RunFrames(2);
		var shown = UnityEngine.Object.FindObjectOfType<FenteLio.MyPage>()?.container.GetComponentsInChildren<BasePage>().Select(p => p.GetType().Name);
		Console.WriteLine("page shown: " + string.Join(", ", shown ?? Enumerable.Empty<string>()));
		server.Stop();
		return done ? 0 : 1;
	}

	// The repo's data/ folder: the first one holding server/player.json above the working folder
	// or the program's folder.
	static string FindDataDir()
	{
		foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				if (File.Exists(Path.Combine(dir.FullName, "data", "server", "player.json"))) return Path.Combine(dir.FullName, "data");
		return "data";
	}
}
