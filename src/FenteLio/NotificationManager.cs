/*
 * Keeps Android local notifications in step with whether the app is in the foreground, using a
 * Java push plugin reached through the current Unity activity. Awake and every resume clear
 * pending notifications. A pause with the push toggle on calls NotificationExcutor.Create to
 * schedule a new batch. Both plugin paths return at once on any platform other than Android.
 */
using UnityEngine;
using FenteLio;

namespace FenteLio
{
    public class NotificationManager : SingleMonoBehaviour<NotificationManager>
    {
        public NotificationManager()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            CleanNotification();
        }

        public static void NotificationMessage(string message, int seconds, bool isRepeatDay)
        {
            // The push plugin exists only on Android.
            if (Application.platform != RuntimePlatform.Android) return;
            // The using blocks dispose the Java class and activity references when the call
            // returns. The last argument is a random integer from 0 to 9,999,999, because
            // Random.Range with ints excludes its upper bound.
            using (AndroidJavaClass unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = unity_player.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject mPush = new AndroidJavaObject("com.sdk.PushPlugin"))
                    mPush.CallStatic("AddNotification", currentActivity, message, seconds, UnityEngine.Random.Range(0, 10000000));
            }
        }

        void OnApplicationPause(bool paused)
        {
            // Example: resuming (paused is false) and pausing with the toggle off both take the
            // else branch and clear notifications.
            if (paused && PushToggleManager.GetInstance().GetValue())
            {
                NotificationExcutor.Create();
            }
            else
            {
                CleanNotification();
            }
        }
        private void CleanNotification()
        {
            if (Application.platform != RuntimePlatform.Android) return;
            using (AndroidJavaClass unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = unity_player.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject mPush = new AndroidJavaObject("com.sdk.PushPlugin"))
                    mPush.CallStatic("RemoveNotification", currentActivity, string.Empty);
            }
        }
    }
}
