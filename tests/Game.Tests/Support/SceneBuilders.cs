using FenteLio;
using Tween;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The objects the startup, Splash and Main scenes hold, and the shared "Coroutine" prefab, built as the scenes
    /// and the prefab would hold them. A scene root is built inactive so that Awake sees the fields set.
    /// </summary>
    public static class SceneBuilders
    {
        /// <summary>The startup scene: GameStartup and the object it keeps, which runs the scene loads.</summary>
        public static GameStartup StartupScene()
        {
            var go = new GameObject("GameStartup");
            go.SetActive(false);
            var startup = go.AddComponent<GameStartup>();
            startup.coroutine = SceneCombineManager().gameObject;
            go.SetActive(true);
            return startup;
        }

        /// <summary>The startup scene's scene loader with its long loading overlay.</summary>
        public static SceneCombineManager SceneCombineManager()
        {
            var go = new GameObject("SceneCombineManager");
            var manager = go.AddComponent<SceneCombineManager>();
            manager.longLoadingMediator = Add<LongLoadingMediator>(go.transform, "LongLoading", false);
            return manager;
        }

        /// <summary>The shared object SceneInitializer instantiates: frame/prefabs/common/Coroutine.</summary>
        public static GameObject RegisterCoroutinePrefab()
        {
            GameObject prefab = StandIn.NewPrefab("Coroutine");
            var init = prefab.AddComponent<GameInitialization>();
            init.apiManager = prefab.AddComponent<APIManager>();
            init.commonDialog = Dialog<CommonDialog>(prefab.transform, "CommonDialog");
            init.creditsDialog = Dialog<CreditsDialog>(prefab.transform, "CreditsDialog");
            init.creditsDialog.btnNo = Add<Button>(init.creditsDialog.transform, "No");
            StandIn.RegisterPrefab("frame/prefabs/common/Coroutine", prefab);
            return prefab;
        }

        /// <summary>The Splash scene: three logos, the second and third hidden, and the full-screen tap button.</summary>
        public static Splash SplashScene()
        {
            var root = new GameObject("Splash");
            root.SetActive(false);
            var splash = root.AddComponent<Splash>();
            splash.btn_back = Add<Button>(root.transform, "Back");
            splash.tween0 = Add<TweenBase>(root.transform, "Logo0");
            splash.tween1 = Add<TweenBase>(root.transform, "Logo1", false);
            splash.tween2 = Add<TweenBase>(root.transform, "Logo2", false);
            root.SetActive(true);
            return splash;
        }

        /// <summary>The Main scene: its SceneInitializer, Main with the hidden name dialog, and the download progress.</summary>
        public static Main MainScene()
        {
            new GameObject("SceneInitializer").AddComponent<SceneInitializer>();
            var root = new GameObject("Main");
            root.SetActive(false);
            var names = Dialog<EnterUserNameDialog>(root.transform, "EnterUserNameDialog");
            names.input = Add<InputField>(names.transform, "Input");
            var main = root.AddComponent<Main>();
            main.dialog_enterusername = names;
            var downloading = Add<Downloading>(root.transform, "Downloading");
            downloading.progress = Add<Slider>(downloading.transform, "Progress");
            downloading.text3 = Add<Text>(downloading.transform, "Percent");
            root.SetActive(true);
            return main;
        }

        /// <summary>A hidden dialog with its title, message and Yes button.</summary>
        public static T Dialog<T>(Transform parent, string name) where T : BaseDialog
        {
            var dialog = Add<T>(parent, name, false);
            dialog.txtTitle = Add<Text>(dialog.transform, "Title");
            dialog.txtMsg = Add<Text>(dialog.transform, "Message");
            dialog.btnYes = Add<Button>(dialog.transform, "Yes");
            return dialog;
        }

        /// <summary>A child object carrying T.</summary>
        public static T Add<T>(Transform parent, string name, bool active = true) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            go.SetActive(active);
            return go.AddComponent<T>();
        }
    }
}
