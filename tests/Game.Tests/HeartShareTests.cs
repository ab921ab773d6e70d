/*
 * Tests the communication run, a timed mini game opened from the home page's heart. Flowers appear
 * on spots and score by their age when tapped, a sun item gives a full heart, and every 20 points
 * fills one of five hearts, adding time. The fifth heart ends the run with one of several endings
 * and a result dialog that saves new memorials. Start sets up server state and registers the pages
 * and dialogs, and Open also queues NextRandom results before showing the page. Tap fakes a touch
 * and sends pointer events, and NextFlower steps frames until a flower can be hit. Other tests
 * cover pause, cut-ins, illustrations and the time item.
 */
using System.Collections.Generic;
using System.Linq;
using FenteLio;
using Prefabs;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.MyPageRoot;
using HomeMyPage = common.mypage.mypage.MyPage;

namespace Game.Tests
{
    public class HeartShareTests : GameTest
    {
        /// <summary>
        /// Set by Start; every helper and test reaches pages and dialogs through this root.
        /// </summary>
        private FenteLio.MyPage myPage;

        // The home page of a player whose first planter (id 1) holds flower 1.
        private void Start()
        {
            // Server state is edited before the page is built so that the home page and the run
            // read the changed value.
            Server.State["planter_list"][0]["target_type"] = 3;
            CommunicationPage.Register();
            MyPageRoot.Home();
            Dialogs.RegisterAll();
            myPage = MyPageRoot.Start();
            SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().TutorialCommunication();
        }

        private Communication Open(int runSeconds = 20)
        {
            Start();
            // The middle value is runSeconds / 10 - 2, so 20 gives 0, 30 gives 1 and 40 gives 2,
            // matching the 20, 30 or 40 second run times that HS1 accepts.
            NextRandom(3, runSeconds / 10 - 2, 1);
            return myPage.ShowPage<Communication>();
        }

        /// <summary>
        /// Counts as home only when the run page is hidden and the home page is showing.
        /// </summary>
        private bool AtHome(Communication page) => !page.gameObject.activeSelf && myPage.GetPage<HomeMyPage>().gameObject.activeSelf;

        private static void Tap(Communication page, Vector3 at)
        {
            // The list is cleared first so the page reads exactly one touch, at the given
            // position, when it handles the pointer events.
            StandIn.Touches.Clear();
            StandIn.Touches.Add(new Touch { phase = TouchPhase.Began, position = at });
            Pointer(page, ExecuteEvents.pointerDownHandler);
            Pointer(page, ExecuteEvents.pointerUpHandler);
        }

        private static CommunicationEffect NextFlower(Communication page, float age = 0)
        {
            CommunicationEffect flower = null;
            // The flower is assigned inside the condition, so the last value found is the one
            // returned. The age filter lets callers wait for a flower older than a given number of
            // seconds.
            RunUntil(() => (flower = page.GetComponentsInChildren<CommunicationEffect>().FirstOrDefault(f => f.hitable && f.growTime > age)) != null);
            return flower;
        }

        private static void Hearts(Communication page, int count)
        {
            // Each 20 points fills one whole heart, as HS4 shows.
            for (int i = 0; i < count; i++) page.AddScore(20);
        }

        private static void AssertNoErrors() => Assert.DoesNotContain(StandIn.Logs, l => l.StartsWith("ERROR"));

        [Fact]
        public void HS1_HeartLongPressAtFullHeartOpensTheRun()
        {
            // A full heart of 100 is needed before the long press opens a run.
            Server.State["planter_list"][0]["heart"] = 100;
            Start();
            var home = myPage.GetPage<HomeMyPage>();

            Pointer(home.GetComponentInChildren<Heart>(), ExecuteEvents.pointerDownHandler);

            RunUntil(() => Server.Requests.Any(r => r.Path == "planter/communication"));
            Assert.Equal("{\"id\":1}", Server.Requests.Last().Body);
            Communication page = null;
            // The first page is awaited after the planter/communication request goes out, with a
            // higher step limit.
            RunUntil(() => (page = myPage.pageQueue.LastOrDefault() as Communication) != null, 200);
            Assert.True(page.gameObject.activeSelf);
            Assert.False(home.gameObject.activeSelf);
            Assert.Contains(page.txt_time.text, new[] { "20", "30", "40" });
            Assert.True(page.characterPos.GetComponentInChildren<AnimationController>().gameObject.activeSelf);
            // Opening the run already queues a mode 1 memorial with m_id 41.
            Assert.Contains(myPage.preSendMemorialDatas, m => m.mode == 1 && m.m_id == 41);
            RunUntil(() => Logged("PlayVoice:41|111") && Logged("SE_024"), 200);
            NextFlower(page);
            AssertNoErrors();
        }

        [Theory]
        [InlineData(0.5f, 5)]
        [InlineData(1.5f, 2)]
        [InlineData(2.5f, 1)]
        public void HS2_TappedFlowerScoresByItsAgeThenBloomsAway(float age, int points)
        {
            var page = Open();
            var flower = NextFlower(page);
            Transform spot = flower.transform.parent;
            RunUntil(() => flower.growTime >= age);

            // Tapping 150 units off centre still hits; HS2's next test shows that 320 misses.
            Tap(page, flower.transform.position + new Vector3(150, 0, 0));
            Assert.Equal(points, page.score);
            // The score also fills the first heart at points / 20, so 5 points gives 0.25.
            Assert.Equal(points / 20f, page.hearts[0].value);
            Assert.False(flower.hitable);
            Assert.True(Logged("SE_022"));
            StandIn.RunSeconds(1.5f);
            Assert.True(flower.img_ring.activeSelf && flower.img_star.activeSelf);
            RunUntil(() => flower == null);
            // Once the hit flower has played its ring and star and been destroyed, its spot goes
            // back into activePoints for new flowers.
            Assert.Contains(spot, page.activePoints);
        }

        [Fact]
        public void HS2_TapBesideTheFlowersScoresNothing()
        {
            var page = Open();
            var flower = NextFlower(page);

            Tap(page, flower.transform.position + new Vector3(320, 0, 0));

            Assert.Equal(0, page.score);
            Assert.True(flower.hitable);
        }

        [Fact]
        public void HS2_EveryFourthHitPlaysTheHeartEye()
        {
            var page = Open(40);
            // Flowers at least 2 s old are used. Three hits do not trigger the heart eye, and the
            // fourth does.
            for (int i = 0; i < 3; i++) Tap(page, NextFlower(page, 2).transform.position);
            Assert.False(Logged("PlayCommunicationHeartEye"));

            Tap(page, NextFlower(page, 2).transform.position);

            Assert.True(Logged("PlayCommunicationHeartEye"));
            RunUntil(() => StandIn.Logs.Any(l => l.Contains(";animId:5;subAnimId:") && !l.EndsWith("subAnimId:1")));
        }

        [Theory]
        [InlineData(0, 20)]
        [InlineData(400, 0)]
        public void HS3_SunPressScoresAFullHeartOnlyOnTheSun(float offset, int points)
        {
            var page = Open(40);
            // NextRandom is queued again on every step until the sun appears as hoverItem.
            RunUntil(() => { NextRandom(20, 5); return page.hoverItem.activeSelf; });
            var sun = page.hoverItem.GetComponent<CommunicationEffectSun>();

            StandIn.Touches.Add(new Touch { position = sun.transform.position + new Vector3(offset, 0, 0) });
            // Done scores a full heart (20) only if the touch is on the sun; either way the sun is
            // hidden.
            sun.Done();

            Assert.Equal(points, page.score);
            Assert.Equal(points / 20f, page.hearts[0].value);
            Assert.False(page.hoverItem.activeSelf);
        }

        [Fact]
        public void HS4_HeartsOneToFourEachAddFiveSecondsAndThreeBringStars()
        {
            var page = Open();

            // AddScore returns true only when a heart becomes full. 20 fills the first heart, and
            // 7 leaves the second at 0.35 and adds no time.
            Assert.True(page.AddScore(20));
            Assert.False(page.AddScore(7));
            Assert.Equal(new[] { 1f, 0.35f, 0f, 0f, 0f }, page.hearts.Select(h => h.value));
            // Each full heart adds five seconds: 20 + 5 = 25.
            Assert.Equal("25", page.txt_time.text);
            Assert.False(page.hearts[0].transform.Find("Stars").gameObject.activeSelf);
            page.AddScore(13);
            Hearts(page, 2);

            // 13 more completes the second heart (7 + 13 = 20), and two more fill the third and
            // fourth, so the clock reads 20 + 4 × 5 = 40.
            Assert.Equal("40", page.txt_time.text);
            Assert.All(page.hearts.Take(4), h => Assert.True(h.transform.Find("Stars").gameObject.activeSelf));
            Assert.Equal(0f, page.hearts[4].value);
            StandIn.RunSeconds(3);
            AssertNoErrors();
        }

        // F-40 (ending 4)
        [Theory]
        [InlineData(0, 1)]
        [InlineData(1, 1)]
        [InlineData(2, 2)]
        [InlineData(3, 1)]
        [InlineData(4, 2)]
        public void HS4_FifthHeartEndsTheRunWithEachEndingThenTheResult(int ending, int memorials)
        {
            var page = Open();
            Hearts(page, 3);
            // The queued NextRandom values are consumed by the fourth and fifth hearts, and the
            // last one picks the ending.
            NextRandom(4, 3);
            page.AddScore(20);
            NextRandom(5, ending);

            page.AddScore(20);

            // Filling the fifth heart logs the chosen ending and disables pause.
            Assert.True(Logged("OnHearCompelete5:" + ending));
            Assert.False(page.btn_pause.interactable);
            Assert.All(page.hearts, h => Assert.Equal(1f, h.value));
            var result = myPage.GetDialog<CommunicationResultDialog>();
            RunUntil(() => result.gameObject.activeSelf && Server.Requests.Any(r => r.Path == "memorial/save"), 900);
            Assert.True(AtHome(page));
            // The number of memorials saved depends on the ending, for example 2 for ending 2 and
            // 1 for ending 3. The result dialog shows one active row per saved memorial.
            Assert.Equal(memorials, JObject.Parse(Server.Requests.Single(r => r.Path == "memorial/save").Body)["data"].Count());
            Assert.Equal(memorials, result.items.Count(i => i.activeSelf));
            AssertNoErrors();
        }

        [Fact]
        public void HS5_TimeUpPlaysItsVoiceAndEndsTheRun()
        {
            var page = Open();

            // With no points scored, the run ends when the clock reaches 0, within a limit of 2000
            // steps.
            RunUntil(() => page.txt_time.text == "0", 2000);

            Assert.True(Logged("SE_027"));
            Assert.False(page.btn_item_use.interactable);
            StandIn.RunSeconds(1);
            Assert.True(Logged("PlayVoice:42|130"));
            // The flowers are removed within a second of time up.
            Assert.Empty(page.GetComponentsInChildren<CommunicationEffect>());
            RunUntil(() => AtHome(page), 300);
        }

        [Fact]
        public void HS6_ResultSavesTheRunsNewMemorialsAndListsThem()
        {
            var page = Open();
            // 30 points fills one heart and a half of the next, which the result dialog shows as 1
            // and 0.5.
            page.AddScore(30);
            var result = myPage.GetDialog<CommunicationResultDialog>();

            RunUntil(() => result.gameObject.activeSelf && Server.Requests.Any(r => r.Path == "memorial/save"), 3000);

            var save = Server.Requests.Single(r => r.Path == "memorial/save");
            // Only memorials that are new to the player are saved, and here that is mode 1, m_id
            // 42.
            Assert.Equal(new JArray(new JObject { ["m_id"] = 42, ["mode"] = 1 }), JObject.Parse(save.Body)["data"]);
            Assert.Equal("あそび結果", result.txtTitle.text);
            Assert.Equal("新しいメモリアルを保管しました", result.txtMsg.text);
            Assert.Equal(new[] { 1f, 0.5f, 0f, 0f, 0f }, result.hearts.Select(h => h.value));
            var row = result.items.Single(i => i.activeSelf).transform;
            Assert.Equal("ボイス42", row.Find("Item/txt_title").GetComponent<Text>().text);
            // F-14: the NEW marks compare get_at with Unix time
            Assert.InRange(SingleMonoBehaviour<JsonManager>.GetInstance().voiceDic[42].get_at, TimeUtil.GetCurrentLocalTimeStamp() - 60, TimeUtil.GetCurrentLocalTimeStamp());
        }

        [Fact]
        public void HS6_NoNewMemorialNoResult()
        {
            // The player already owns voice 42, so nothing is new, and neither a save request nor
            // a result dialog follows.
            Server.State["player_voice_list"] = JArray.Parse("[{\"id\":42,\"get_at\":1700000000}]");
            var page = Open();

            RunUntil(() => page.txt_time.text == "0", 2000);
            StandIn.RunSeconds(4);

            Assert.DoesNotContain(Server.Requests, r => r.Path == "memorial/save");
            Assert.False(myPage.GetDialog<CommunicationResultDialog>().gameObject.activeSelf);
        }

        [Fact]
        public void HS6_AReusedRowShowsEachAnimationsOwnRarity()
        {
            Start();
            var result = myPage.ShowDialog<CommunicationResultDialog>();

            // One dialog row is reused for both animations; each call has to set that row's rarity
            // sprite again, not keep the previous one.
            foreach (var (animation, rare) in new[] { (14, "rare3"), (15, "rare1") })
            {
                result.ShowDialog("あそび結果", "", new List<MemorialSaveData> { new MemorialSaveData { m_id = animation, mode = 3 } }, 20, 20, null);
                Assert.Equal(rare, result.items[0].transform.Find("Item/img_rare").GetComponent<Image>().sprite.name);
            }
        }

        [Fact]
        public void HS7_PauseStopsTheRunAndQuitDropsItsMemorials()
        {
            var page = Open();
            var flower = NextFlower(page);
            Hearts(page, 3);
            NextRandom(4, 3);
            page.AddScore(20);
            Assert.NotEmpty(myPage.preSendMemorialDatas);

            // Pausing hides the flowers and stops the clock, and closing the pause dialog shows
            // the flowers again.
            page.btn_pause.onClick.Invoke();
            var pause = myPage.GetDialog<CommunicationPauseDialog>();
            Assert.True(pause.gameObject.activeSelf);
            Assert.Equal("あそびをやめる", pause.txtTitle.text);
            Assert.Equal("あそびをやめる", pause.btnYes.GetComponentInChildren<Text>(true).text);
            Assert.False(flower.gameObject.activeSelf);
            string time = page.txt_time.text;
            StandIn.RunSeconds(3);
            Assert.Equal(time, page.txt_time.text);
            pause.btnClose.onClick.Invoke();
            Assert.True(flower.gameObject.activeSelf);

            page.btn_pause.onClick.Invoke();
            // Quitting from the pause dialog clears the queued memorials and goes home through the
            // white fade without saving anything.
            pause.btnYes.onClick.Invoke();

            Assert.Empty(myPage.preSendMemorialDatas);
            var fade = SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut;
            Assert.True(fade.gameObject.activeSelf);
            RunUntil(() => !fade.gameObject.activeSelf);
            Assert.True(AtHome(page));
            Assert.DoesNotContain(Server.Requests, r => r.Path == "memorial/save");
        }

        [Fact]
        public void HS8_CutInShowsTheIllustrationUntilItsDelay()
        {
            var page = Open();
            Hearts(page, 3);
            NextRandom(4, 3);

            // With 3 queued before the fourth heart, that heart shows a cut-in and queues a mode 2
            // memorial with m_id 53.
            page.AddScore(20);

            var cutIn = page.container_cutins[0];
            Assert.True(cutIn.activeSelf);
            Assert.Equal(Color.white, page.img_cutins[0].color);
            Assert.Contains(myPage.preSendMemorialDatas, m => m.mode == 2 && m.m_id == 53);
            RunUntil(() => !cutIn.activeSelf, 100);
            // A voice plays only after the cut-in has hidden itself.
            Assert.True(Logged("PlayVoice:41|"));
        }

        [Fact]
        public void HS8_WithoutCutInTheIllustrationOpensInTheFade()
        {
            var page = Open();
            Hearts(page, 4);
            // With 2 queued for the fifth heart, no cut-in plays and illustration 28 opens in the
            // illustration dialog during the fade.
            NextRandom(5, 2);
            page.AddScore(20);
            var illustration = myPage.GetDialog<IllustrationDialog>();

            RunUntil(() => illustration.gameObject.activeSelf, 200);

            Assert.Same(myPage.GetIllustration(28), illustration.GetComponent<Image>().sprite);
            Assert.NotNull(illustration.GetComponent<Image>().sprite);
            Assert.Contains(myPage.preSendMemorialDatas, m => m.mode == 2 && m.m_id == 28);
        }

        // F-49
        [Fact]
        public void HS8_MissingIllustrationShowsNothing()
        {
            var page = Open();
            Hearts(page, 2);
            // With 2 queued before the third heart, the illustration is missing, so neither the
            // fade nor the dialog opens and no error is logged.
            NextRandom(3, 2);

            page.AddScore(20);
            StandIn.RunSeconds(2);

            Assert.False(SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut.gameObject.activeSelf);
            Assert.False(myPage.GetDialog<IllustrationDialog>().gameObject.activeSelf);
            AssertNoErrors();
        }

        [Theory]
        [InlineData(45, true)]
        [InlineData(10, false)]
        public void HS9_TimeItemRaisesTheClockToReheartTime(int reheartTime, bool raised)
        {
            Server.State["parameters"]["reheart_time"] = reheartTime;
            var page = Open();
            var flower = NextFlower(page);
            string before = page.txt_time.text;
            Assert.True(page.btn_item_use.enabled);

            // Opening the item dialog hides the flowers and shows the item count, here X2.
            page.btn_item_use.onClick.Invoke();
            var dialog = myPage.GetDialog<ItemUseDialog>();
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal("X2", dialog.txt_item_num.text);
            Assert.False(flower.gameObject.activeSelf);
            dialog.btnYes.onClick.Invoke();

            RunUntil(() => flower == null || flower.gameObject.activeSelf);
            Assert.Equal("{\"id\":1}", Server.Requests.Single(r => r.Path == "planter/communication/item").Body);
            // The clock is raised only when reheart_time is above the time left: 45 is higher than
            // a run of about 20 seconds, but 10 leaves it unchanged.
            Assert.Equal(raised ? reheartTime.ToString() : before, page.txt_time.text);
        }

        [Theory]
        [InlineData(2, 20, true)]
        [InlineData(0, 20, false)]
        [InlineData(2, 40, false)]
        public void HS9_TimeItemOnlyWithItemsAndUnderFortySeconds(int items, int runSeconds, bool usable)
        {
            // Entry 7 of player_items holds the count for the time item.
            Server.State["player_items"][7]["num"] = items;
            var page = Open(runSeconds);

            // One frame lets the page refresh the button: enabled and white only with items left
            // and a run under 40 seconds, otherwise disabled and gray.
            StandIn.RunFrame();

            Assert.Equal(usable, page.btn_item_use.enabled);
            Assert.Equal(usable ? Color.white : Color.gray, page.btn_item_use.GetComponent<Image>().color);
        }

        // F-22, F-46: the flower sprite is the planter's (1-based id), not the plant's
        [Theory]
        [InlineData(1, 1)]
        [InlineData(3, 3)]
        public void FlowersShowTheSpriteOfThePlanter(int planter, int sprite)
        {
            Server.State["player_info"]["CurrentPlantID"] = planter;
            Server.State["planter_list"][planter]["target_type"] = 3;
            // Both cases use target_id 1, so the different sprites can only come from
            // CurrentPlantID.
            Server.State["planter_list"][planter]["target_id"] = 1;
            var page = Open();

            var flower = NextFlower(page);

            Assert.Same(flower.sprites[sprite].sprite, flower.img_flower.GetComponent<Image>().sprite);
        }
    }
}
