/*
 * Tests the push reminders, rewarded video ads, screenshot sharing and sound of the my-page. Each
 * test sets state on Server first, then signs in or opens the my-page, then presses buttons or
 * calls StandIn.Pause. It then checks dialogs, PlayerPrefs, logs, server requests, and the calls
 * recorded by AndroidJavaObject, Maio and ShareSDK. Pause(true) is where reminders are scheduled,
 * and starting, resuming and pausing each clear them. PushReady is the shared setup for the push
 * tests.
 */
using System.IO;
using System.Linq;
using FenteLio;
using Prefabs;
using Third.Ads;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.ThirdPartyBuilders;

namespace Game.Tests
{
    public class ThirdPartyTests : GameTest
    {
        /// <summary>
        /// Text the failed-video path must show in full as the message of the my-page's
        /// CommonDialog. Both ADS6 cases compare against it.
        /// </summary>
        private const string Preparing = "広告を準備中です。しばらくして再度おためしください。";

        /// <summary>Signed in with master data and every event roll at 100; the saved event list in this test's folder.</summary>
        private void PushReady()
        {
            // With the path under Persistent, the Deserialize count in PUSH2 reads only what this
            // run wrote.
            Serializer.NotificationDataPath = Path.Combine(Persistent, "notificationData");
            // PUSH2's event-count range and hour checks are written against both of these
            // parameters being 100.
            Server.State["parameters"]["event_ccnet_pro"] = 100;
            Server.State["parameters"]["event_douji_pro"] = 100;
            MyPageRoot.SignIn();
            MyPageRoot.Shared();
            MasterData.Load();
        }

        [Fact]
        public void PUSH1_PushSdkRegistersForTheDebugBuildAndAsksForAToken()
        {
            // Only adding the manager component is needed to initialise the push SDK. The IDs are
            // checked for being non-empty, not for particular values.
            new GameObject("third").AddComponent<GrowthPushManager>();

            var push = GrowthPush.GetInstance();
            Assert.Equal(GrowthPush.Environment.Development, push.InitializedEnvironment);
            Assert.False(string.IsNullOrEmpty(push.ApplicationId));
            Assert.False(string.IsNullOrEmpty(push.SenderId));
        }

        [Theory]
        [InlineData(5, true)]
        [InlineData(7, false)]
        public void PUSH2_PauseSchedulesRemindersAndDaytimeEventPushes(int recovery, bool staminaPush)
        {
            PushReady();
            // Recovery 5 expects one stamina push, at Ap.GetApRemainSeconds(). Recovery 7 expects
            // none.
            Ap.currentRecovery = recovery;
            LeftTime.remainTime = 0;

            StandIn.Pause(true);

            var pushes = Pushes();
            // The first three pushes are in this order, as seconds from the pause: 4 days =
            // 345600, 3 days = 259200, 7 days = 604800.
            Assert.Equal(new[] { ("ココネが病気になっちゃったよ！", 4 * 86400), ("ココネが寂しがってるよ！", 3 * 86400), ("ココネが寂しがってるよ！", 7 * 86400) },
                pushes.Take(3));
            Assert.Equal(staminaPush ? new[] { Ap.GetApRemainSeconds() } : new int[0],
                pushes.Where(p => p.message == "栄養が満タンになったよ！").Select(p => p.seconds));
            var events = pushes.Where(p => p.message.Contains("イベント発生中")).ToList();
            // 7 × 15 = 105, so any count from 104 to 106 passes.
            Assert.InRange(events.Count, 7 * 15 - 1, 7 * 15 + 1);
            // Each event's delay, turned back into a clock time, must fall in hours 9 through 23
            // inclusive.
            Assert.All(events, p => Assert.InRange(TimeUtil.SecondsAddToDateTime(p.seconds).Hour, 9, 23));
            // The saved list holds 168 entries, more than the 104 to 106 event pushes counted
            // above.
            Assert.Equal(168, ((System.Collections.Generic.List<NotificationData>)Serializer.Deserialize()).Count);
        }

        [Fact]
        public void PUSH3_StartResumeAndPushOffClearTheReminders()
        {
            PushReady();
            // Setup alone has already cleared reminders once. Resume then adds a second clear.
            Assert.Equal(1, Clears());

            StandIn.Pause(false);
            Assert.Equal(2, Clears());

            // With push switched off, the pause still clears, making three, but schedules nothing.
            PushToggleManager.GetInstance().SetValue(false);
            StandIn.Pause(true);
            Assert.Equal(3, Clears());
            Assert.Empty(Pushes());
        }

        [Fact]
        public void PUSH5_DeliveryHandsMessageDelayAndSlotToThePlugin()
        {
            // The arguments are a 90-second delay and false. The test then reads back what reached
            // the Android plugin.
            NotificationManager.NotificationMessage("テスト", 90, false);

            // Exactly one recorded call may name PushPlugin. Its text has the form "CallStatic
            // class.Method(arg, arg, …)", so splitting on ", " gives the activity and then each
            // argument.
            var call = Assert.Single(AndroidJavaObject.Calls, c => c.Contains("PushPlugin"));
            var args = call.Split(", ");
            Assert.Equal("CallStatic com.sdk.PushPlugin.AddNotification(com.unity3d.player.UnityPlayer.currentActivity", args[0]);
            Assert.Equal(("テスト", "90"), (args[1], args[2]));
            // The slot is the last argument. Its closing ')' is trimmed, and it is only required
            // to lie in 0 to 9999999.
            Assert.InRange(int.Parse(args[3].TrimEnd(')')), 0, 9999999);
        }

        [Fact]
        public void PUSH5_OtherPlatformsLeaveTheAndroidPluginAlone()
        {
            // The platform is set before PushReady, so setup, pause and resume all run as iPhone.
            // None of them may touch AndroidJavaObject.
            StandIn.Platform = RuntimePlatform.IPhonePlayer;
            PushReady();

            StandIn.Pause(true);
            StandIn.Pause(false);

            Assert.Empty(AndroidJavaObject.Calls);
        }

        [Fact]
        public void PUSH6_ToggleOffSavesThePlayersChoiceSoPauseSchedulesNothing()
        {
            MyPageRoot.Home();
            var home = StartMyPage().GetPage<common.mypage.mypage.MyPage>();
            // A frame runs so the home page builds its menu before the toggles are read.
            StandIn.RunFrame();
            var toggles = home.GetComponentInChildren<MenuToggles>();
            toggles.togglelist[3].isOn = true;
            var push = home.GetComponentInChildren<PushToggle>();
            StandIn.RunFrame();
            // The push toggle starts on, matching the default of 1 used when reading the "PUSH"
            // pref below.
            Assert.True(push.toggle.isOn);
            Assert.True(push.on.enabled);

            // Logs are cleared so that the SE_002 check sees only the sound from flipping the
            // toggle.
            StandIn.Logs.Clear();
            // Setting isOn fires the change handler at once, so no frame is run before the
            // asserts.
            push.toggle.isOn = false;

            Assert.Equal((false, true), (push.on.enabled, push.off.enabled));
            Assert.Equal(0, PlayerPrefs.GetInt("PUSH", 1));
            Assert.Contains(StandIn.Logs, l => l.Contains("SE_002"));
            StandIn.Pause(true);
            Assert.Empty(Pushes());
            // Two clears are counted: one from starting and one from the pause. The pause
            // schedules nothing because the pref is now 0.
            Assert.Equal(2, Clears());
        }

        [Fact]
        public void PUSH7_DebugTextListsTheEventsFields()
        {
            // The chaos event takes friend ID 101 and friend flower 1, plus own flower 3. The
            // same-time event takes own flowers 1 and 3.
            var chaos = new NotificationFriendData(101, 1) { ID = 52, FlowerIDList = { 3 } };
            var sameTime = new NotificationPlantData(new System.Collections.Generic.List<int> { 1, 3 }) { ID = 51 };

            // Each field becomes one "label:value" line. Every line ends in a newline, so the
            // split leaves a trailing empty string. TriggerTime is read back from the object
            // rather than fixed.
            Assert.Equal(new[] { "你朋友的ID:101", "你朋友的花的ID:1", "你的花的ID:3", "发生的时间:" + chaos.TriggerTime, "发生的类型:乱入イベント発生中！", "发生的ID:52", "" },
                NotificationSpeaker.ShowChaos(chaos).Split(System.Environment.NewLine));
            Assert.Equal(new[] { "你的花的ID:1", "你的花的ID:3", "发生的时间:" + sameTime.TriggerTime, "发生的类型:同時育成イベント発生中", "发生的ID:51", "" },
                NotificationSpeaker.ShowSameTime(sameTime).Split(System.Environment.NewLine));
        }

        [Fact]
        public void ADS1_StartupInitStartsTheAdSdkSoAVideoCanPlay()
        {
            // Init must run before ShowAds, or the result would be UnInited as in ADS2. The
            // recorded SDK finishes at once here, so the callback has set result before the
            // assert.
            ThirdManager.Ins.Init();
            AdsResult? result = null;

            ThirdManager.ShowAds(0, r => result = r);

            Assert.Equal(AdsResult.Success, result);
            Assert.Equal(new[] { "YOUR_MAIO_ZONE_ID" }, Maio.ShownZones);
        }

        [Theory]
        [InlineData(false, 0, true, AdsResult.UnInited)]
        [InlineData(true, 1, true, AdsResult.Fail)]
        [InlineData(true, 0, false, AdsResult.NoStock)]
        public void ADS2_ShowSaysWhyNoVideoPlays(bool init, int tag, bool ready, AdsResult expected)
        {
            // Traced cases: an uninitialised impl gives UnInited. Tag 1 gives Fail even when a
            // video is ready, while tag 0 fails only as NoStock when none is ready. No zone is
            // ever shown.
            var ads = new AdsMaioImpl();
            if (init) ads.Init();
            Maio.AdsReady = ready;
            AdsResult? result = null;

            ads.Show(tag, r => result = r);

            Assert.Equal(expected, result);
            Assert.Empty(Maio.ShownZones);
        }

        [Fact]
        public void ADS2_SecondShowBeforeTheFirstEndsRewardsOnce()
        {
            MyPageRoot.Home();
            StartMyPage();
            var player = Checker().adsPlayer;
            int rewards = 0;
            player.playComplete = () => rewards++;
            // With FinishAtOnce false the first video stays open, so the second Play arrives while
            // it is still playing.
            Maio.FinishAtOnce = false;
            player.Play(1);
            player.Play(1);

            Maio.Finish();
            RunUntil(() => rewards == 1);
            // After the first reward, a second one gets up to 300 more steps to appear. Only one
            // reward and one player/recover request may result.
            StandIn.RunUntil(() => rewards > 1, 300);

            Assert.Equal(1, rewards);
            Assert.Single(Server.Requests, r => r.Path == "player/recover");
        }

        [Theory]
        [InlineData(1, "ココ", "動画を視聴するとココが消費している栄養をすべて回復してくれます。", "本日の残り再生回数は2回です。")]
        [InlineData(2, "ココ湯シャワー", "動画を視聴すると苗床にいる全ての種球の孵化までにかかる時間を短縮することができます。", "本日の残り再生回数は3回です。")]
        public void ADS3_OfferShowsTodaysViewsLeftAndNoPlaysNothing(int kind, string title, string message, string left)
        {
            // These counts surface as "2" for kind 1 (mypage) and "3" for kind 2 (seedbed) in the
            // remaining-views text.
            Server.State["ad_bonus_num"]["mypage"] = 2;
            Server.State["ad_bonus_num"]["seedbed"] = 3;
            MyPageRoot.Home();

            var myPage = StartMyPage();

            // A null callback is enough because the test only inspects the offer dialog and then
            // declines it.
            Checker().Check(kind, null);

            var dialog = myPage.GetDialog<AdvertDialog>();
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal((title, message, "動画広告を視聴しますか？", left), (dialog.txtTitle.text, dialog.txtMsg.text, dialog.txt_msg1.text, dialog.txt_msg2.text));
            dialog.btnNo.onClick.Invoke();
            Assert.False(dialog.gameObject.activeSelf);
            Assert.Empty(Maio.ShownZones);
        }

        [Theory]
        [InlineData(1, 0, "ココ", "再生上限に達したため、本日は使用できません。")]
        [InlineData(1, 1, "ココ", "ココの栄養回復は現在使用できません。\n<color=#FF5E5E>次に使用できるのは3")]
        [InlineData(2, 0, "ココ湯シャワー", "再生上限に達したため、本日は使用できません。")]
        [InlineData(2, 1, "ココ湯シャワー", "ココ湯シャワーは現在使用できません。\n<color=#FF5E5E>次に使用できるのは3")]
        public void ADS3_NoOfferWhenTodaysViewsAreUsedUpOrTheLastVideoIsRecent(int kind, int left, string title, string message)
        {
            // Both cases also record the current time as the last video. With 0 views left the
            // daily-cap message still wins, so the cap is checked before the interval.
            Server.State["ad_bonus_num"][kind == 1 ? "mypage" : "seedbed"] = left;
            MyPageRoot.Home();

            var myPage = StartMyPage();
            TimeUtil.SaveCurrentTime(kind);

            Checker().Check(kind, null);

            // These refusals go to the shared commonDialog from GameInitialization, not to the
            // my-page's dialogs.
            var shown = GameInitialization.GetInstance().commonDialog;
            Assert.True(shown.gameObject.activeSelf);
            Assert.Equal(title, shown.txtTitle.text);
            // StartsWith is used because the interval message goes on with the next usable time
            // after the "3".
            Assert.StartsWith(message, shown.txtMsg.text);
            Assert.False(myPage.GetDialog<AdvertDialog>().gameObject.activeSelf);
        }

        [Fact]
        public void ADS4_StaminaVideoRecoversTheGaugeAndStartsTheWait()
        {
            Server.State["player_info"]["ap"] = 3;
            // Last use is set to now, so the timer text is not "00:00" before the video.
            Server.State["player_info"]["last_use_ap_at"] = TimeUtil.GetCurrentLocalTimeStamp();
            MyPageRoot.Home();
            var myPage = StartMyPage();
            var home = myPage.GetPage<common.mypage.mypage.MyPage>();
            var ap = home.header.ap;
            Assert.Equal(3, Ap.currentRecovery);
            Assert.NotEqual("00:00", ap.time.text);
            // BGM is started so the last assert can show the music is playing again after the
            // video.
            myPage.PlayBGMVoice("BGM_001");

            home.pot.coco.GetComponent<Button>().onClick.Invoke();
            var dialog = myPage.GetDialog<AdvertDialog>();
            Assert.Equal("ココ", dialog.txtTitle.text);
            // The server value changes before Yes, so the recover response carries 7 and the gauge
            // fills from it.
            Server.State["player_info"]["ap"] = 7;
            dialog.btnYes.onClick.Invoke();

            RunUntil(() => Ap.currentRecovery == 7);
            StandIn.RunFrame();
            Assert.All(ap.greenList, g => Assert.True(g.white.gameObject.activeSelf));
            // The stamina video's recover request carries mode 2 as its whole body.
            Assert.Equal("{\"mode\":2}", Assert.Single(Server.Requests, r => r.Path == "player/recover").Body);
            Assert.Equal("00:00", ap.time.text);
            Assert.Single(Maio.ShownZones);
            // After a rewarded video, CheckAdInterval(1) turns false, so the next stamina video
            // must wait.
            Assert.False(TimeUtil.CheckAdInterval(1));
            Assert.True(Sources(myPage)[0].isPlaying);
        }

        [Theory]
        [InlineData(false, false)]
        [InlineData(true, true)]
        public void ADS6_FailedOrSkippedVideoShowsPreparingGrantsNothingAndBringsTheMusicBack(bool ready, bool skipped)
        {
            MyPageRoot.Home();

            var myPage = StartMyPage();
            myPage.PlayBGMVoice("BGM_001");
            // Not ready and ready-but-skipped must end the same way: the preparing message, no
            // reward and no recover request.
            Maio.AdsReady = ready;
            Maio.Skipped = skipped;
            bool rewarded = false;

            Checker().Check(1, () => rewarded = true);
            myPage.GetDialog<AdvertDialog>().btnYes.onClick.Invoke();
            // Gives a reward up to 300 steps to appear; it must not.
            StandIn.RunUntil(() => rewarded, 300);

            var shown = myPage.GetDialog<CommonDialog>();
            Assert.True(shown.gameObject.activeSelf);
            Assert.Equal(("動画広告", Preparing), (shown.txtTitle.text, shown.txtMsg.text));
            Assert.False(rewarded);
            Assert.DoesNotContain(Server.Requests, r => r.Path == "player/recover");
            // A failed video leaves the interval open, unlike the success in ADS4.
            Assert.True(TimeUtil.CheckAdInterval(1));
            Assert.True(Sources(myPage)[0].isPlaying);
        }

        [Fact]
        public void SHARE1_ShareButtonPlaysItsSoundAndOpensTheScreenshotInTheShareDialog()
        {
            MyPageRoot.Home();
            var myPage = StartMyPage();
            // Logs are cleared so that only the share button's SE_018 is looked for.
            StandIn.Logs.Clear();

            myPage.GetPage<common.mypage.mypage.MyPage>().footer.shareButton.GetComponent<Button>().onClick.Invoke();
            // The frame lets the screenshot be taken before the dialog's texture is compared with
            // the screen size.
            StandIn.RunFrame();

            Assert.Contains(StandIn.Logs, l => l.Contains("SE_018"));
            var dialog = myPage.GetDialog<SNSShareDialog>();
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Same(dialog.texture2d, dialog.img_share.texture);
            Assert.Equal((Screen.width, Screen.height), (dialog.texture2d.width, dialog.texture2d.height));
        }

        [Theory]
        [InlineData(true, cn.sharesdk.unity3d.PlatformType.Facebook)]
        [InlineData(false, cn.sharesdk.unity3d.PlatformType.Twitter)]
        public void SHARE2_PostSendsTheSavedScreenshotWithTheTag(bool facebook, cn.sharesdk.unity3d.PlatformType platform)
        {
            var myPage = StartMyPage();
            var dialog = myPage.ShowDialog<SNSShareDialog>();
            // A 4×4 texture is enough: posting saves it as screenshot.png under persistentDataPath
            // and sends that path.
            dialog.texture2d = new Texture2D(4, 4, TextureFormat.RGB24, false);
            var loading = GameInitialization.GetInstance().shortLoadingMediator.gameObject;

            (facebook ? dialog.btn_fb : dialog.btn_twitter).onClick.Invoke();

            var request = Assert.Single(cn.sharesdk.unity3d.ShareSDK.Requests);
            Assert.Equal(platform, request.platform);
            string path = Application.persistentDataPath + "/screenshot.png";
            Assert.True(File.Exists(path));
            var sent = request.content.GetShareParams();
            // The share parameters are the tag text, the saved image path and ContentType.Image,
            // read back as int.
            Assert.Equal(("#プリプラ", path, cn.sharesdk.unity3d.ContentType.Image), ((string)sent["text"], (string)sent["imagePath"], (int)sent["type"]));
            // The loading overlay is up while posting, and the test waits until it hides.
            Assert.True(loading.activeSelf);
            RunUntil(() => !loading.activeSelf);
        }

        [Fact]
        public void SND1_MyPagePlaysMusicEffectsAndTheCharactersVoice()
        {
            var myPage = StartMyPage();
            var sources = Sources(myPage);

            myPage.PlayBGMVoice("BGM_001");
            // BGM plays on source 0 at 0.7, the default BGM volume checked in SND2.
            Assert.Equal(("BGM_001", true, 0.7f), (sources[0].clip.name, sources[0].isPlaying, sources[0].volume));
            // PlaySEVoice returns the clip length, here 1, and 0 for a name with no clip.
            Assert.Equal(1f, myPage.PlaySEVoice("SE_002"));
            Assert.Equal(0f, myPage.PlaySEVoice("SE_999"));

            float length = myPage.PlayVoiceByAction(CharacterAcitonType.SeedFirstToPlanterTop, false);

            Assert.Equal(1f, length);
            // The voice plays on source 2. GetVoiceLengthByActionType reports the same length that
            // PlayVoiceByAction returned.
            Assert.Equal(("ボイス1", true), (sources[2].clip.name, sources[2].isPlaying));
            Assert.Equal(length, myPage.GetVoiceLengthByActionType(CharacterAcitonType.SeedFirstToPlanterTop));
        }

        [Fact]
        public void SND2_VolumesStartAtTheirDefaultsAndASavedValueIsUsedAndAnnounced()
        {
            StartMyPage();
            var volumes = VolumeManager.GetInstance();
            // The defaults are BGM 0.7, SE 0.3 and VOICE 0.7.
            Assert.Equal((0.7f, 0.3f, 0.7f), (volumes.GetValue(VolumeType.BGM), volumes.GetValue(VolumeType.SE), volumes.GetValue(VolumeType.VOICE)));
            int announced = 0;
            volumes.action = () => announced++;

            // SetValue stores the value and invokes action exactly once.
            volumes.SetValue(VolumeType.BGM, 0.2f);

            Assert.Equal((0.2f, 1), (volumes.GetValue(VolumeType.BGM), announced));
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void SND3_LocalSePlaysOnTheSharedObjectWhenItHasTheClip(bool reset, bool hasClip)
        {
            var init = MyPageRoot.Shared();
            // Clearing both clips makes both play methods leave the source stopped with no clip.
            if (!hasClip) (init.localAudioClip, init.localAudioClip1) = (null, null);

            // PlayLocalSESound1 plays "Reset" and PlayLocalSESound plays "GameStart", both on the
            // shared object's audioSource.
            if (reset) init.PlayLocalSESound1();
            else init.PlayLocalSESound();

            Assert.Equal(hasClip, init.audioSource.isPlaying);
            Assert.Equal(hasClip ? (reset ? "Reset" : "GameStart") : null, init.audioSource.clip?.name);
        }
    }
}
