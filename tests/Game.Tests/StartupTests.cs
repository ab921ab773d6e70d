/*
 * Follows the boot path from the startup scene through Splash and Main to MyPage, with scenes
 * built by Scenes and loads recorded in StandIn.LoadedScenes. Boot runs the startup scene until
 * its single Splash load, plus one frame. StartMain adds the shared object and a SceneInitializer
 * before building Main, which relies on what they create. Requests are read from Server.Requests,
 * filtered by ApiPaths so asset downloads do not count. Touches are fed through StandIn.Touches
 * one frame at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenteLio;
using Prefabs;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartupTests : GameTest
    {
        [Fact]
        public void BOOT1_GameStartupInitsThirdPartiesAndLoadsSplash()
        {
            var startup = Boot();
            // Read now, because the startup object is already destroyed by the load.
            GameObject kept = startup.coroutine;

            Assert.Equal(new[] { "Splash" }, StandIn.LoadedScenes);
            // Unity's == treats a destroyed object as null, so this shows the startup object went
            // with its scene while the kept one survived.
            Assert.True(startup == null, "the startup scene's object outlived the load");
            Assert.True(kept != null, "the kept object was destroyed by the load");
            // The third-party objects must already be set up by the time Splash is loaded.
            Assert.NotNull(ThirdManager.Ins.GetComponent<GrowthPushManager>());
            Assert.NotNull(GrowthPush.GetInstance().SenderId);
            Assert.NotNull(Maio.StartedMediaId);
        }

        [Fact]
        public void BOOT2_SceneInitializerCreatesTheSharedObjectOnce()
        {
            // These are the opposite of what the initializer sets, so the asserts below show that
            // it set them.
            Application.targetFrameRate = -1;
            Input.multiTouchEnabled = true;
            Scenes.RegisterCoroutinePrefab();
            new GameObject("SceneInitializer").AddComponent<SceneInitializer>();
            StandIn.RunFrame();
            var init = GameObject.Find("Coroutine").GetComponent<GameInitialization>();

            Assert.Equal(45, Application.targetFrameRate);
            Assert.False(Input.multiTouchEnabled);
            // Initialising the shared object links API_MANAGER to its API manager.
            Assert.Same(init.apiManager, ComponentConstant.API_MANAGER);

            // The next scene's initializer finds it and creates no second one (a second Init would relink API_MANAGER).
            SceneManager.LoadScene("Main");
            new GameObject("SceneInitializer").AddComponent<SceneInitializer>();
            // Two frames give the new scene's initializer time to run and find the existing
            // object.
            StandIn.RunFrames(2);

            Assert.True(init != null, "the shared object did not survive the scene load");
            Assert.Same(init.apiManager, ComponentConstant.API_MANAGER);
        }

        [Fact]
        public void BOOT3_TapShowsTheSparkleUnderTheContainerForThreeSeconds()
        {
            // Set to the system value first, so NeverSleep below shows it was changed.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Scenes.RegisterCoroutinePrefab();
            new GameObject("SceneInitializer").AddComponent<SceneInitializer>();
            StandIn.RunFrame();
            var init = GameObject.Find("Coroutine").GetComponent<GameInitialization>();

            Tap(new Vector2(640, 1060));

            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
            Assert.Equal(1, init.container.childCount);
            var sparkle = init.container.GetChild(0);
            Assert.True(sparkle.gameObject.activeSelf);
            Assert.Equal(new Vector3(50, 50, 0), ((RectTransform)sparkle).anchoredPosition3D);
            // 3.1 seconds gives a margin over the sparkle's three seconds, after which it is
            // removed from the container, not just hidden.
            StandIn.RunSeconds(3.1f);
            Assert.Equal(0, init.container.childCount);
        }

        // taps on the skip button before the logos run on; 4 = a second tap on the last logo (F-59).
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        public void BOOT4_SplashShowsTheLogosInOrderAndLoadsMainOnce(int taps)
        {
            Boot();
            Model old = Model.GetInstance;
            var splash = Scenes.SplashScene();
            // The splash scene replaces Model with a new instance.
            Assert.NotSame(old, Model.GetInstance);
            var logos = new[] { splash.tween0, splash.tween1, splash.tween2 };

            // Each tap before the logos run skips one, and the fourth tap lands after the last
            // logo is already skipped.
            for (int i = 0; i < taps; i++) splash.btn_back.onClick.Invoke();
            var shown = new List<int>();
            RunUntil(() =>
            {
                // FindIndex gives the first active logo, and shown adds each index the first time
                // it appears, so it records display order.
                int active = Array.FindIndex(logos, l => l != null && l.gameObject.activeSelf);
                if (active >= 0 && !shown.Contains(active)) shown.Add(active);
                return StandIn.LoadedScenes.Contains("Main");
            });
            // Extra frames so that a second Main load would be caught.
            StandIn.RunFrames(5);

            // Skipped logos come from the start: one tap shows logos 1 and 2, while 3 or 4 taps
            // show none, yet Main still loads once.
            int first = Math.Min(taps, 3);
            Assert.Equal(Enumerable.Range(first, 3 - first), shown);
            Assert.Equal(new[] { "Splash", "Main" }, StandIn.LoadedScenes);
        }

        [Fact]
        public void BOOT5_LoadSceneKeepsFourBundlesDisposesTheRestUnderTheOverlay()
        {
            Boot();
            var manager = SingleMonoBehaviour<SceneCombineManager>.GetInstance();
            string[] names = { "game_icon", "huge", "sound", "common", "sprite_mypage" };
            // Each bundle file lists one asset named "a", which Contains looks up below.
            Directory.CreateDirectory(PathConstant.CLIENT_ASSETS_PATH);
            foreach (string name in names)
                File.WriteAllText(PathConstant.CLIENT_ASSETS_PATH + name + ".assetbundle", "{\"assets\":[{\"name\":\"a\"}]}");
            var bundles = names.Select(n => AssetBundleLoader.LoadFromFile(false, n, ".assetbundle")).ToArray();

            manager.LoadScene(SceneEnum.MyPage);

            Assert.True(manager.longLoadingMediator.gameObject.activeSelf);
            // The first four bundles stay loaded, while the fifth is disposed as soon as LoadScene
            // starts, with the long-loading overlay up.
            Assert.Equal(new[] { true, true, true, true, false }, bundles.Select(b => b.Contains("a")));
            RunUntil(() => StandIn.LoadedScenes.Contains("MyPage"));
            // One frame after the load lets the overlay hide.
            StandIn.RunFrame();
            Assert.False(manager.longLoadingMediator.gameObject.activeSelf);
        }

        [Fact]
        public void PRO6_FirstStartShowsTheTermsSignsUpTheNamedPlayerAndLoadsMyPage()
        {
            var main = StartMain();
            RunUntil(() => UnityEngine.Object.FindObjectOfType<CreditsDialog>() != null);
            var credits = UnityEngine.Object.FindObjectOfType<CreditsDialog>();
            // The terms appear only after the download reaches 100%.
            Assert.Equal("100%", UnityEngine.Object.FindObjectOfType<Downloading>().text3.text);
            Assert.Equal("利用規約", credits.txtTitle.text);

            credits.btnYes.onClick.Invoke();
            var names = main.dialog_enterusername;
            Assert.True(names.gameObject.activeSelf);
            // The spaces around the name are trimmed before sign-up.
            names.input.text = " ハナコ ";
            names.btnYes.onClick.Invoke();
            RunUntil(() => StandIn.LoadedScenes.Contains("MyPage"));

            Assert.False(names.gameObject.activeSelf);
            // Sign-up comes first, then systeminfo, which carries the new device id in its header.
            Assert.Equal(new[] { "signup", "player/systeminfo" }, ApiPaths());
            Assert.Equal("ハナコ", (string)JObject.Parse(Server.Requests.Single(r => r.Path == "signup").Body)["name"]);
            string deviceId = (string)Server.State["player"]["device_id"];
            Assert.Equal(deviceId, PlayerPrefs.GetString("DeviceID"));
            Assert.Equal((string)Server.State["player"]["p_code"], PlayerPrefs.GetString("P_CODE"));
            Assert.Equal(deviceId, Server.Requests.Single(r => r.Path == "player/systeminfo").Headers["X-Device-Id"]);
            // Main is built directly rather than loaded, so only Splash and MyPage appear.
            Assert.Equal(new[] { "Splash", "MyPage" }, StandIn.LoadedScenes);
        }

        [Fact]
        public void PRO6_NoOnTheTermsHidesThemWithTheLocalSoundAndNoMyPage()
        {
            StartMain();
            RunUntil(() => UnityEngine.Object.FindObjectOfType<CreditsDialog>() != null);
            var init = SingleMonoBehaviour<GameInitialization>.GetInstance();

            init.creditsDialog.btnNo.onClick.Invoke();

            Assert.False(init.creditsDialog.gameObject.activeSelf);
            // Refusing plays the local clip named Reset and sends no request.
            Assert.Equal(("Reset", true), (init.audioSource.clip.name, init.audioSource.isPlaying));
            Assert.Null(UnityEngine.Object.FindObjectOfType<FenteLio.MyPage>());
            Assert.Empty(ApiPaths());
        }

        [Theory]
        [InlineData(" ", "入力を確認できません")]
        [InlineData("123456789", "制限文字数を超過しています")]
        [InlineData("NGワード2", "禁止語句が含まれています")]
        public void PRO7_FirstStartRejectsAnEmptyLongOrNgName(string name, string title)
        {
            var main = StartMain();
            RunUntil(() => UnityEngine.Object.FindObjectOfType<CreditsDialog>() != null);
            UnityEngine.Object.FindObjectOfType<CreditsDialog>().btnYes.onClick.Invoke();

            main.dialog_enterusername.input.text = name;
            main.dialog_enterusername.btnYes.onClick.Invoke();
            // Ten frames leave time for a request to go out. None does, and the name dialog stays
            // open behind the message.
            StandIn.RunFrames(10);

            var common = SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog;
            Assert.True(common.gameObject.activeSelf);
            Assert.Equal(title, common.txtTitle.text);
            Assert.True(main.dialog_enterusername.gameObject.activeSelf);
            Assert.Empty(ApiPaths());
        }

        [Fact]
        public void API20_LaterStartSignsInWithTheStoredIdentityAndLoadsMyPage()
        {
            SystemConstant.DeviceID = "device-7";
            SystemConstant.P_CODE = "p-7";
            StandIn.Reset(); // a restart: PlayerPrefs come back from their file

            StartMain();
            RunUntil(() => StandIn.LoadedScenes.Contains("MyPage"));

            // The stored device id and p_code go out as signin headers, and the terms are skipped.
            Assert.Equal(new[] { "signin", "player/systeminfo" }, ApiPaths());
            var signin = Server.Requests.Single(r => r.Path == "signin");
            Assert.Equal("device-7", signin.Headers["X-Device-Id"]);
            Assert.Equal("p-7", signin.Headers["X-P-Code"]);
            Assert.False(SingleMonoBehaviour<GameInitialization>.GetInstance().creditsDialog.gameObject.activeSelf);
            // The p_code in the reply replaces the stored one.
            Assert.Equal((string)Server.State["player"]["p_code"], SystemConstant.P_CODE);
        }

        [Fact]
        public void PRO5_MigrationStoresTheNewIdentityAndRestartsThroughSplashOnce()
        {
            Boot();
            Scenes.RegisterCoroutinePrefab();
            new GameObject("SceneInitializer").AddComponent<SceneInitializer>();
            StandIn.RunFrame();
            // The id that the migration reply must replace.
            SystemConstant.DeviceID = "old-device";
            Dialogs.Register<MigrationDialog>("MigrationDlg");
            var dialog = UnityEngine.Object.Instantiate(Resources.Load<MigrationDialog>("MigrationDlg"));

            // The code is trimmed before it is sent.
            dialog.input.text = " MIGRATE01 ";
            dialog.btnYes.onClick.Invoke();
            var common = SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog;
            RunUntil(() => common.gameObject.activeSelf);

            Assert.Equal("MIGRATE01", (string)JObject.Parse(Server.Requests.Single(r => r.Path == "player/migration").Body)["code"]);
            Assert.Equal("IDを認証しました", common.txtTitle.text);
            Assert.Equal((string)Server.State["player"]["device_id"], SystemConstant.DeviceID);
            // Confirming restarts through Splash, bringing the load count to two.
            common.btnYes.onClick.Invoke();
            RunUntil(() => StandIn.LoadedScenes.Count == 2);
            // A later message's Yes must not restart again, so after three frames only two Splash
            // loads are recorded.
            common.ShowMessage("title", "message");
            common.btnYes.onClick.Invoke();
            StandIn.RunFrames(3);
            Assert.Equal(new[] { "Splash", "Splash" }, StandIn.LoadedScenes);
        }

        // The startup scene, run until its Splash load is done.
        private static GameStartup Boot()
        {
            var startup = Scenes.StartupScene();
            // Waits for the Splash load, then one frame so the objects destroyed by it are gone.
            RunUntil(() => StandIn.LoadedScenes.Count == 1);
            StandIn.RunFrame();
            return startup;
        }

        // After the startup, the Main scene with the shared object it creates.
        private static Main StartMain()
        {
            Boot();
            MyPageRoot.Shared(); // created by the Splash scene's SceneInitializer
            // Main needs a SceneInitializer of its own to link the shared object.
            new GameObject("SceneInitializer").AddComponent<SceneInitializer>();
            return Scenes.MainScene();
        }

        private string[] ApiPaths()
        {
            // Paths under assets/ are downloads, not API calls.
            return Server.Requests.Where(r => !r.Path.StartsWith("assets/")).Select(r => r.Path).ToArray();
        }

        // A touch that begins and ends on the next frame.
        private static void Tap(Vector2 position)
        {
            StandIn.Touches.Add(new Touch { phase = TouchPhase.Began, position = position });
            StandIn.RunFrame();
            // Replacing the touch instead of adding one keeps a single finger, and clearing
            // afterwards ends it.
            StandIn.Touches[0] = new Touch { phase = TouchPhase.Ended, position = position };
            StandIn.RunFrame();
            StandIn.Touches.Clear();
        }
    }
}
