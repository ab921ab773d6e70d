// Stand-in for UnityEngine (Unity engine): StandIn, the stand-in's own control surface (frame loop, reset, prefabs, logs, input, settings); not Unity API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static string persistentDataPath;

        public static event Action OnFrame;

        public static event Action Resetting;

        public static List<string> Logs { get; } = new List<string>();

        public static bool Echo { get; set; } = Environment.GetEnvironmentVariable("UNITY_LOG_ECHO") == "1";

        public static HashSet<KeyCode> KeysDown { get; } = new HashSet<KeyCode>();

        public static List<Touch> Touches { get; } = new List<Touch>();

        public static List<string> LoadedScenes { get; } = new List<string>();

        // The device the game runs on (Application.platform); Android until set, and again after Reset.
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;

        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null)
                {
                    string fromEnv = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                    persistentDataPath = string.IsNullOrEmpty(fromEnv) ? Path.Combine(Path.GetTempPath(), "game-persistent") : fromEnv;
                    Directory.CreateDirectory(persistentDataPath);
                }
                return persistentDataPath;
            }
            set
            {
                persistentDataPath = value;
                Directory.CreateDirectory(value);
                PlayerPrefs.Reload();
            }
        }

        public static void RunFrame(float deltaTime = 1f / 45f)
        {
            Time.Advance(deltaTime);
            SceneManager.RunPendingLoads();
            Life.StartAndUpdate();
            Coroutines.Resume();
            try { OnFrame?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            Life.CallUpdate("LateUpdate");
            Coroutines.EndOfFrame();
            Life.RunInvokes();
            Life.ProcessDestroys();
            KeysDown.Clear();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) RunFrame();
        }

        public static void RunSeconds(float seconds)
        {
            double end = Time.s_Time + seconds - 1e-5;
            while (Time.s_Time < end) RunFrame();
        }

        public static bool RunUntil(Func<bool> done, int maxFrames = 5000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                RunFrame();
                if (!done()) Thread.Sleep(1);
            }
            return done();
        }

        public static void Reset()
        {
            Life.Clear();
            prefabs.Clear();
            Resources.Clear();
            SceneManager.Clear();
            Time.Clear();
            lock (Logs) Logs.Clear();
            KeysDown.Clear();
            Touches.Clear();
            LoadedScenes.Clear();
            Platform = RuntimePlatform.Android;
            PlayerPrefs.Reload();
            Resetting?.Invoke();
        }

        public static void Pause(bool paused) { Life.Pause(paused); }

        public static GameObject NewPrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        public static void RegisterPrefab(string key, GameObject prefab)
        {
            Life.MarkAsset(prefab.transform);
            prefabs[key] = prefab;
        }

        internal static GameObject GetPrefab(string key)
        {
            prefabs.TryGetValue(key, out GameObject prefab);
            return prefab == null ? null : prefab;
        }

        internal static void AddLog(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            lock (Logs) Logs.Add(line);
            if (Echo) Console.WriteLine(line);
        }
    }
}
