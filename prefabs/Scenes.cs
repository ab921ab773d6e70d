using System.Collections.Generic;
using FenteLio;
using Tween;
using UnityEngine;
using UnityEngine.UI;
using static Prefabs.Views;

namespace Prefabs
{
    /// <summary>
    /// The objects the startup, Splash, Main and MyPage scenes hold, and the shared "Coroutine" prefab, built as the
    /// scenes and the prefab would hold them. A scene root is built inactive so that Awake sees the fields set.
    /// </summary>
    public static class Scenes
    {
        public const string CoroutinePrefab = "frame/prefabs/common/Coroutine";

        /// <summary>What the scene that has just loaded holds: its SceneInitializer and its root.</summary>
        public static void Build(string name)
        {
            new GameObject("SceneInitializer").AddComponent<SceneInitializer>();
            if (name == "Splash") SplashScene();
            else if (name == "Main") MainScene();
            else if (name == "MyPage") MyPageScene();
        }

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

        /// <summary>
        /// The shared object SceneInitializer instantiates and every later scene keeps: GameInitialization with its
        /// APIManager and local sounds, the ShareSDK component (ShareManager), the download (which adds CSVManager and
        /// JsonManager when it ends), the local cache, the push setting, the local reminders (NotificationManager), the
        /// loading overlays, the common and terms dialogs, the white fade, the cut-in and the tap sparkle.
        /// </summary>
        public static GameObject RegisterCoroutinePrefab()
        {
            GameObject prefab = StandIn.NewPrefab("Coroutine");
            var init = prefab.AddComponent<GameInitialization>();
            init.apiManager = prefab.AddComponent<APIManager>();
            prefab.AddComponent<cn.sharesdk.unity3d.ShareSDK>();
            prefab.AddComponent<DownloadingManager>();
            prefab.AddComponent<LocalDataCacheManager>();
            prefab.AddComponent<PushToggleManager>();
            prefab.AddComponent<NotificationManager>();
            prefab.AddComponent<AudioSource>();
            init.localAudioClip = new AudioClip { name = "GameStart" };
            init.localAudioClip1 = new AudioClip { name = "Reset" };
            init.commonDialog = Dialog<CommonDialog>(prefab.transform, "CommonDialog");
            init.creditsDialog = Dialog<CreditsDialog>(prefab.transform, "CreditsDialog");
            init.creditsDialog.btnNo = Add<Button>(init.creditsDialog.transform, "No");
            init.longLoadingMediator = Add<LongLoadingMediator>(prefab.transform, "LongLoading", false);
            init.shortLoadingMediator = Add<ShortLoadingMediator>(prefab.transform, "ShortLoading", false);

            var white = Add<Image>(prefab.transform, "WhiteInOut", false);
            white.gameObject.AddComponent<TweenImageColor>();
            init.whiteInOut = white.gameObject.AddComponent<WhiteInOut>();
            init.whiteInOut.color_from = new Color(1f, 1f, 1f, 0f);
            init.whiteInOut.color_to = Color.white;
            var grid = Add<VerticalLayoutGroup>(white.transform, "Grid");
            init.whiteInOut.txt_chart = Add<Text>(grid.transform, "Chart");
            init.whiteInOut.txt_group = new List<Text>();

            init.cutIn = Add<CutIn>(prefab.transform, "CutIn", false);
            init.cutIn.img_cutin = Add<Image>(init.cutIn.transform, "Image");
            init.cutIn.img_cutin.gameObject.AddComponent<TweenImageColor>();

            // the tap sparkle, placed in the shared object's own canvas
            init.canvasScaler = Add<CanvasScaler>(prefab.transform, "Canvas");
            init.canvasScaler.referenceResolution = new Vector2(540, 960);
            init.container = Add<RectTransform>(init.canvasScaler.transform, "Container");
            init.mousePrefab = StandIn.NewPrefab("Mouse");
            init.mousePrefab.AddComponent<RectTransform>();
            StandIn.RegisterPrefab(CoroutinePrefab, prefab);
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

        /// <summary>The Main scene: Main with the hidden name dialog, and the download progress.</summary>
        public static Main MainScene()
        {
            var root = new GameObject("Main");
            root.SetActive(false);
            var main = root.AddComponent<Main>();
            main.dialog_enterusername = EnterUserNameDialog(root.transform);
            DownloadScreen(root.transform);
            root.SetActive(true);
            return main;
        }

        /// <summary>The Main scene's download screen: the progress bar, its texts and the turning ball.</summary>
        public static Downloading DownloadScreen(Transform parent)
        {
            var downloading = Add<Downloading>(parent, "Downloading");
            downloading.progress = Add<Slider>(downloading.transform, "Progress");
            downloading.text1 = Add<Text>(downloading.transform, "Text1");
            downloading.text2 = Add<Text>(downloading.transform, "Text2");
            downloading.text3 = Add<Text>(downloading.transform, "Percent");
            downloading.ball = Add<Image>(downloading.transform, "Ball").transform;
            return downloading;
        }

        /// <summary>The Main scene's hidden name dialog with its input.</summary>
        public static EnterUserNameDialog EnterUserNameDialog(Transform parent)
        {
            var names = Dialog<EnterUserNameDialog>(parent, "EnterUserNameDialog");
            names.input = Add<InputField>(names.transform, "Input");
            return names;
        }

        /// <summary>
        /// The MyPage scene: FenteLio.MyPage with its camera, the canvas (scaler and raycaster) holding the layer container,
        /// the mask and the ad spot, the character prefab it places on the pages, the volume settings, the store and the
        /// walkthrough progress (Novice, one step flag per checkpoint).
        /// </summary>
        public static FenteLio.MyPage MyPageScene()
        {
            var root = new GameObject("MyPage");
            root.SetActive(false);
            var myPage = root.AddComponent<FenteLio.MyPage>();
            Add<Camera>(root.transform, "Camera");
            var canvas = Add<Canvas>(root.transform, "Canvas");
            canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
            canvas.gameObject.AddComponent<GraphicRaycaster>();
            myPage.container = Add<RectTransform>(canvas.transform, "Container");
            myPage.mask = Add<RectTransform>(canvas.transform, "Mask");
            myPage.ads = Add<RectTransform>(canvas.transform, "Ads");
            myPage.characterPrefab = Resources.Load<GameObject>(HomePage.CharacterPrefab);
            root.AddComponent<VolumeManager>();
            root.AddComponent<ShopInitializer>();
            root.AddComponent<Purchaser>();
            Add<Novice>(root.transform, "Novice").steps = new List<int> { 0, 0, 0, 0 };
            root.SetActive(true);
            return myPage;
        }
    }
}
