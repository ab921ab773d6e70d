using System;
using System.Linq;
using FenteLio;
using Prefabs;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// How the tests start the MyPage scene and act as the player: the downloaded master data and bundles, the shared
    /// "Coroutine" object and the MyPage scene from the views (<see cref="Scenes"/>), sign in, taps and seeded random numbers.
    /// Register a page or dialog before <see cref="Start"/> (dialogs are built during the load; pages on first use).
    /// </summary>
    public static class MyPageRoot
    {
        /// <summary>
        /// Creates the shared object, downloads the master data and bundles from the server stand-in, builds the MyPage
        /// scene and runs frames until MyPage's load has finished. Prefabs registered before are kept.
        /// </summary>
        public static FenteLio.MyPage Start()
        {
            Shared();
            bool downloaded = false;
            SingleMonoBehaviour<DownloadingManager>.GetInstance().StartDownload(() => downloaded = true);
            Xunit.Assert.True(StandIn.RunUntil(() => downloaded), "download did not finish");

            if (Resources.Load<GameObject>("CommonDlg") == null) Dialogs.Register<CommonDialog>();
            var myPage = Scenes.MyPageScene();
            Xunit.Assert.True(StandIn.RunUntil(() => StandIn.Logs.Any(l => l.Contains("Total load time"))), "MyPage did not load");
            return myPage;
        }

        /// <summary>The shared "Coroutine" object, as the first scene's SceneInitializer creates it when it is absent.</summary>
        public static GameInitialization Shared()
        {
            if (GameObject.Find("Coroutine") == null)
            {
                if (Resources.Load<GameObject>(Scenes.CoroutinePrefab) == null) Scenes.RegisterCoroutinePrefab();
                new GameObject("SceneInitializer").AddComponent<SceneInitializer>();
                StandIn.RunFrame();
            }
            return SingleMonoBehaviour<GameInitialization>.GetInstance();
        }

        /// <summary>
        /// The home page registered with the seed-bed and home tutorials seen, so that the start opens it, and Model
        /// signed in unless it holds the player already.
        /// </summary>
        public static void Home()
        {
            HomePage.Register();
            Shared();
            var cache = SingleMonoBehaviour<LocalDataCacheManager>.GetInstance();
            cache.TutorialNaedoko(true);
            cache.TutorialMypage();
            cache.TutorialMypageIll();
            if (Model.GetInstance.UPDATE_INFO == null) SignIn();
        }

        /// <summary>The shop page and its dialogs registered, MyPage loaded and signed in, so Model holds the player.</summary>
        public static FenteLio.MyPage Shop()
        {
            ShopPage.Register();
            var myPage = Start();
            SignIn();
            return myPage;
        }

        /// <summary>Fills Model as the game's start does (sign in).</summary>
        public static void SignIn()
        {
            var logic = new GameObject("signin").AddComponent<SigninLogic>();
            bool done = false;
            logic.complete = () => done = true;
            logic.SendAPI();
            Xunit.Assert.True(StandIn.RunUntil(() => done), "signin did not answer");
            UnityEngine.Object.Destroy(logic.gameObject);
        }

        /// <summary>A click as the UI makes it: the EventSystem selects the object, then its Button fires.</summary>
        public static void Click(GameObject go)
        {
            Select(go);
            go.GetComponent<Button>().onClick.Invoke();
        }

        /// <summary>A pointer event as the EventSystem sends it to c's object, e.g. Pointer(c, ExecuteEvents.pointerDownHandler).</summary>
        public static void Pointer<T>(Component c, ExecuteEvents.EventFunction<T> kind) where T : IEventSystemHandler
        {
            ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), kind);
        }

        public static void Select(GameObject go)
        {
            (EventSystem.current ?? new GameObject("EventSystem").AddComponent<EventSystem>()).SetSelectedGameObject(go);
        }

        /// <summary>Seeds the random numbers so that Random.Range(0, count) gives value after <paramref name="skip"/> other draws.</summary>
        public static void NextRandom(int count, int value, int skip = 0)
        {
            int seed = 0;
            do
            {
                UnityEngine.Random.InitState(++seed);
                for (int i = 0; i < skip; i++) UnityEngine.Random.Range(0, 2);
            } while (UnityEngine.Random.Range(0, count) != value);
            UnityEngine.Random.InitState(seed);
        }
    }
}
