// Stand-in for UnityEngine (Unity engine): device services (Application, Screen, SystemInfo, Input, Handheld, LayerMask, GUILayout, Android bridge).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Application
    {
        // The folder comes from StandIn.PersistentDataPath; like the device, it always exists.
        public static string persistentDataPath
        {
            get
            {
                string path = StandIn.PersistentDataPath;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static RuntimePlatform platform { get { return StandIn.Platform; } }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    public sealed class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class SystemInfo
    {
        public static string deviceModel { get { return "StandIn Device"; } }
        public static string operatingSystem { get { return "StandIn OS"; } }
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    // Reads the input that a host or test puts in StandIn.Touches / StandIn.KeysDown.
    public class Input
    {
        static Vector3 lastMousePosition;

        static Input()
        {
            StandIn.Resetting += () => lastMousePosition = Vector3.zero;
        }

        public static bool multiTouchEnabled { get; set; } = true;

        public static int touchCount { get { return StandIn.Touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return StandIn.Touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return StandIn.KeysDown.Contains(key);
        }

        // A touch counts as the held mouse button, as on a device.
        public static bool anyKey { get { return StandIn.KeysDown.Count > 0 || StandIn.Touches.Count > 0; } }

        // The first touch's position; the last one stays when the finger lifts.
        public static Vector3 mousePosition
        {
            get
            {
                if (StandIn.Touches.Count > 0)
                    lastMousePosition = StandIn.Touches[0].position;
                return lastMousePosition;
            }
        }
    }

    public class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("PlayFullScreenMovie: " + path);
            return true;
        }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            return layerName == "UI" ? 5 : 0;
        }
    }

    public sealed class GUILayoutOption
    {
    }

    // No immediate-mode GUI here: nothing is ever clicked.
    public sealed class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return false;
        }
    }

    // The Android bridge records every call in Calls (cleared by StandIn.Reset), e.g.
    // "CallStatic com.sdk.PushPlugin.AddNotification(com.unity3d.player.UnityPlayer.currentActivity, hi, 60, 123)".
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();

        static AndroidJavaObject()
        {
            StandIn.Resetting += () => Calls.Clear();
        }

        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Calls.Add("CallStatic " + className + "." + methodName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
        }

        // An object-typed field gives an AndroidJavaObject named "<class>.<field>"; any other type its default.
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Calls.Add("GetStatic " + className + "." + fieldName);
            if (typeof(FieldType) == typeof(AndroidJavaObject))
                return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
            return default(FieldType);
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
