using System;
using System.Collections.Generic;
using System.Linq;
using FenteLio;
using Tween;
using UnityEngine;
using UnityEngine.UI;
using static Game.Tests.SceneBuilders;

namespace Game.Tests
{
    /// <summary>
    /// The MyPage scene as the game holds it: the shared "Coroutine" object (GameInitialization with its overlays, white
    /// fade, cut-in and dialogs), the MyPage root (camera, canvas with raycaster, layer container and mask), the page and dialog prefabs
    /// MyPage loads from the placeholder bundles, and the downloaded master data and bundles.
    /// Register a page or dialog before <see cref="Start"/> (dialogs are built during the load; pages on first use).
    /// </summary>
    public static class MyPageRoot
    {
        public const string CoroutinePrefab = "frame/prefabs/common/Coroutine";

        /// <summary>
        /// Registers the prefab <paramref name="prefabName"/> (the asset name in its bundle): a GameObject with T, the
        /// children every BaseDialog/BasePage field needs (Title, Message, Yes, Close, No / Back), then what build adds.
        /// </summary>
        public static void Register<T>(string prefabName, Action<T> build = null) where T : Component
        {
            GameObject prefab = StandIn.NewPrefab(prefabName);
            prefab.AddComponent<RectTransform>();
            T component = Parts(prefab.AddComponent<T>());
            build?.Invoke(component);
            StandIn.RegisterPrefab(prefabName, prefab);
        }

        // the children the BaseDialog / BasePage fields point at
        private static T Parts<T>(T component) where T : Component
        {
            Transform t = component.transform;
            if (component is BaseDialog dialog)
            {
                dialog.txtTitle = Add<Text>(t, "Title");
                dialog.txtMsg = Add<Text>(t, "Message");
                dialog.btnYes = Add<Button>(t, "Yes");
                dialog.btnClose = Add<Button>(t, "Close");
                if (dialog is FenteLio.BaseConfirmDialog confirm) confirm.btnNo = Add<Button>(t, "No");
            }
            if (component is BasePage page) page.btn_back = Add<Button>(t, "Back");
            return component;
        }

        /// <summary>
        /// Downloads the master data and bundles from the server stand-in, creates the shared object and the MyPage
        /// root, and runs frames until MyPage's load has finished. Prefabs registered before are kept.
        /// </summary>
        public static FenteLio.MyPage Start()
        {
            bool downloaded = false;
            SingleMonoBehaviour<DownloadingManager>.GetInstance().StartDownload(() => downloaded = true);
            Xunit.Assert.True(StandIn.RunUntil(() => downloaded), "download did not finish");

            if (Resources.Load<GameObject>(CoroutinePrefab) == null) RegisterCoroutine();
            if (Resources.Load<GameObject>("CommonDlg") == null) Register<CommonDialog>("CommonDlg");
            // Each scene's SceneInitializer creates the shared object when it is absent.
            new GameObject("SceneInitializer").AddComponent<SceneInitializer>();
            StandIn.RunFrame();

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
            root.SetActive(true);
            Xunit.Assert.True(StandIn.RunUntil(() => StandIn.Logs.Any(l => l.Contains("Total load time"))), "MyPage did not load");
            return myPage;
        }

        // What MyPage's scene needs of the shared object besides what SceneBuilders gives it: the ShareSDK component
        // (ShareManager), the loading overlays, the white fade and the cut-in.
        private static void RegisterCoroutine()
        {
            GameObject prefab = SceneBuilders.RegisterCoroutinePrefab();
            var init = prefab.GetComponent<GameInitialization>();
            prefab.AddComponent<cn.sharesdk.unity3d.ShareSDK>();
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
        }
    }
}
