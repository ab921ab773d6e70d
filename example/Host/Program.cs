// The host: does the engine's part of the start and no more. It starts the game server stand-in,
// registers the shared "Coroutine" prefab, creates the startup scene's GameStartup, builds each
// scene's objects when the scene loads, runs frames, presses through the terms and the name on a
// first start, and prints the log.
// Settings: GAME_SERVER_PORT (default: a free port), GAME_SERVER_DATA (default: the repo's data/),
// GAME_SERVER_STATE (default <temp>/game-server-state.json), GAME_SERVER_URL (default: the server
// started here), GAME_PERSISTENT_DATA_PATH (default <temp>/game-persistent: downloads and
// PlayerPrefs, so a second run signs in with the stored identity).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenteLio;
using Tween;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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

		RegisterCoroutinePrefab();
		SceneManager.sceneLoaded += (scene, mode) => BuildScene(scene.name);

		// The startup scene: GameStartup and the object it keeps, which runs the scene loads.
		var coroutine = new GameObject("SceneCombineManager");
		coroutine.AddComponent<SceneCombineManager>().longLoadingMediator = Add<LongLoadingMediator>(coroutine.transform, "LongLoading", false);
		var startup = new GameObject("GameStartup");
		startup.SetActive(false);
		startup.AddComponent<GameStartup>().coroutine = coroutine;
		startup.SetActive(true);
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
		server.Stop();
		return done ? 0 : 1;
	}

	// The shared object every scene uses, as the engine's asset database holds it.
	static void RegisterCoroutinePrefab()
	{
		GameObject prefab = StandIn.NewPrefab("Coroutine");
		var init = prefab.AddComponent<GameInitialization>();
		init.apiManager = prefab.AddComponent<APIManager>();
		prefab.AddComponent<cn.sharesdk.unity3d.ShareSDK>();
		init.longLoadingMediator = Add<LongLoadingMediator>(prefab.transform, "LongLoading", false);
		init.shortLoadingMediator = Add<ShortLoadingMediator>(prefab.transform, "ShortLoading", false);
		init.commonDialog = Dialog<CommonDialog>(prefab.transform, "CommonDialog");
		init.creditsDialog = Dialog<CreditsDialog>(prefab.transform, "CreditsDialog");
		init.creditsDialog.btnNo = Add<Button>(init.creditsDialog.transform, "No");
		var white = Add<WhiteInOut>(prefab.transform, "WhiteInOut", false);
		white.gameObject.AddComponent<Image>();
		white.gameObject.AddComponent<TweenImageColor>();
		white.txt_chart = Add<Text>(white.transform, "Chart");
		white.txt_group = new List<Text>();
		var cutIn = Add<CutIn>(prefab.transform, "CutIn", false);
		cutIn.img_cutin = Add<Image>(cutIn.transform, "Image");
		cutIn.img_cutin.gameObject.AddComponent<TweenBase>();
		StandIn.RegisterPrefab("frame/prefabs/common/Coroutine", prefab);
	}

	// What each scene holds; its root is built inactive so that Awake sees the fields set.
	static void BuildScene(string name)
	{
		Debug.Log("Host: scene " + name);
		new GameObject("SceneInitializer").AddComponent<SceneInitializer>();
		var root = new GameObject(name);
		root.SetActive(false);
		if (name == "Splash")
		{
			var splash = root.AddComponent<Splash>();
			splash.btn_back = Add<Button>(root.transform, "Back");
			splash.tween0 = Add<TweenBase>(root.transform, "Logo0");
			splash.tween1 = Add<TweenBase>(root.transform, "Logo1", false);
			splash.tween2 = Add<TweenBase>(root.transform, "Logo2", false);
		}
		else if (name == "Main")
		{
			var names = Dialog<EnterUserNameDialog>(root.transform, "EnterUserNameDialog");
			names.input = Add<InputField>(names.transform, "Input");
			root.AddComponent<Main>().dialog_enterusername = names;
			var downloading = Add<Downloading>(root.transform, "Downloading");
			downloading.progress = Add<Slider>(downloading.transform, "Progress");
			downloading.text3 = Add<Text>(downloading.transform, "Percent");
		}
		else if (name == "MyPage")
		{
			var myPage = root.AddComponent<FenteLio.MyPage>();
			myPage.container = Add<RectTransform>(root.transform, "Container");
			myPage.mask = Add<RectTransform>(root.transform, "Mask");
			Add<CanvasScaler>(root.transform, "Canvas").gameObject.AddComponent<GraphicRaycaster>();
		}
		root.SetActive(true);
	}

	static T Dialog<T>(Transform parent, string name) where T : BaseDialog
	{
		var dialog = Add<T>(parent, name, false);
		dialog.txtTitle = Add<Text>(dialog.transform, "Title");
		dialog.txtMsg = Add<Text>(dialog.transform, "Message");
		dialog.btnYes = Add<Button>(dialog.transform, "Yes");
		return dialog;
	}

	static T Add<T>(Transform parent, string name, bool active = true) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		go.SetActive(active);
		return go.AddComponent<T>();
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
