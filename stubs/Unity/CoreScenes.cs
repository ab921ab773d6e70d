// Stand-in for UnityEngine.SceneManagement (Unity engine): scene loads that destroy the scene's objects and build nothing.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string m_Name;

        public string name { get { return m_Name; } }
    }

    public class SceneManager
    {
        static string activeScene = "";
        static List<KeyValuePair<string, AsyncOperation>> pending = new List<KeyValuePair<string, AsyncOperation>>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { m_Name = activeScene }; }

        /// <summary>
        /// The old objects go and sceneLoaded fires before this call returns, unlike Unity, where
        /// LoadScene completes only in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) { Load(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        static void Load(string sceneName)
        {
            foreach (GameObject go in Life.LiveObjects())
                if (go.transform.m_Parent == null && !go.dontDestroyOnLoad && !go.destroyed) Life.DestroyNow(go);
            activeScene = sceneName;
            StandIn.LoadedScenes.Add(sceneName);
            try { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); }
            catch (System.Exception e) { Debug.LogException(e); }
        }

        // at the start of the frame after LoadSceneAsync
        internal static void RunPendingLoads()
        {
            if (pending.Count == 0) return;
            KeyValuePair<string, AsyncOperation>[] loads = pending.ToArray();
            pending.Clear();
            foreach (KeyValuePair<string, AsyncOperation> load in loads)
            {
                Load(load.Key);
                load.Value.isDone = true;
            }
        }

        internal static void Clear()
        {
            activeScene = "";
            pending.Clear();
            sceneLoaded = null;
        }
    }
}
