using System.Collections.Generic;
using System.Linq;
using FenteLio;
using Prefabs;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Ads, share, push and sound as the game holds them: MyPage with the ad and share dialogs, the ad SDK started as
    /// GameStartup starts it, an AdsChecker with its AdsPlayer, and the push plugin calls read back.
    /// </summary>
    public static class ThirdPartyBuilders
    {
        /// <summary>Signs in, loads MyPage with the ad, share and message dialogs, and starts the ad SDK.</summary>
        public static FenteLio.MyPage StartMyPage()
        {
            if (Model.GetInstance.UPDATE_INFO == null) MyPageRoot.SignIn();
            Dialogs.Register<AdvertDialog>();
            Dialogs.Register<SNSShareDialog>();
            Dialogs.Register<CommonDialog>();
            var myPage = MyPageRoot.Start();
            ThirdManager.Ins.Init();
            return myPage;
        }

        /// <summary>The AdsChecker with its AdsPlayer that the home page's pot carries (start with MyPageRoot.Home).</summary>
        public static AdsChecker Checker() => FenteLio.MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.adsChecker;

        /// <summary>The reminders handed to the push plugin: message and delay in seconds.</summary>
        public static List<(string message, int seconds)> Pushes() =>
            AndroidJavaObject.Calls.Where(c => c.StartsWith("CallStatic com.sdk.PushPlugin.AddNotification("))
                .Select(c => c.Split(", ")).Select(a => (a[1], int.Parse(a[2]))).ToList();

        public static int Clears() => AndroidJavaObject.Calls.Count(c => c.StartsWith("CallStatic com.sdk.PushPlugin.RemoveNotification("));

        /// <summary>SoundManager's sources: BGM, SE, voice.</summary>
        public static AudioSource[] Sources(FenteLio.MyPage myPage) => myPage.GetComponent<SoundManager>().GetComponents<AudioSource>();
    }
}
