// Stand-in for UnityEngine (Unity engine): Time, advanced by the stand-in's frame loop, and Debug, writing into StandIn.Logs.
using System;

namespace UnityEngine
{
    public class Time
    {
        internal static double s_Time, s_Realtime;
        internal static float s_DeltaTime, s_UnscaledDeltaTime;
        internal static int s_FrameCount;

        public static float time { get { return (float)s_Time; } }

        public static float deltaTime { get { return s_DeltaTime; } }

        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }

        /// <summary>
        /// This moves only by each frame's step, unlike Unity, which reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }

        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = dt;
            s_DeltaTime = dt * timeScale;
            s_Realtime += dt;
            s_Time += s_DeltaTime;
        }

        internal static void Clear()
        {
            s_Time = s_Realtime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            timeScale = 1f;
        }
    }

    public class Debug
    {
        /// <summary>
        /// Always true here, while a Unity release player gives false.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { StandIn.AddLog("LOG: ", message); }

        public static void LogWarning(object message) { StandIn.AddLog("WARN: ", message); }

        public static void LogError(object message) { StandIn.AddLog("ERROR: ", message); }

        public static void LogException(Exception exception) { StandIn.AddLog("ERROR: ", exception); }
    }
}
