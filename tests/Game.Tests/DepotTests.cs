/*
 * Tests for the depot (storing, selling, moving to a planter, combining two flowers), the memorial
 * collection and its detail page, and character animation playback. Tests adjust Server.State,
 * call Start to build the home page, open a page with ShowPage, and drive it with clicks. They
 * then check the UI, StandIn.Logs and the requests the server recorded. Combined preloads the
 * reply for a combine, and Owns adds owned memorial ids. PlayFlower3 writes replacement animation
 * steps for flower 3 and plays them, while Bodies samples the shown body sprite frame by frame.
 */
using System.Collections.Generic;
using System.Linq;
using FenteLio;
using Prefabs;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.MyPageRoot;

namespace Game.Tests
{
    public class DepotTests : GameTest
    {
        /// <summary>
        /// Tests that change player data do so before this call, so the pages are built from it.
        /// Only when tutorialsSeen is true and TutorialDepot() returns false is TutorialKohai()
        /// called.
        /// </summary>
        private FenteLio.MyPage Start(bool tutorialsSeen = false)
        {
            MyPageRoot.Home();
            DepotPages.Register();
            var myPage = MyPageRoot.Start();
            // a tutorial's reply during a combine would take the place of the combine's api_info
            var cache = SingleMonoBehaviour<LocalDataCacheManager>.GetInstance();
            if (tutorialsSeen && !cache.TutorialDepot()) cache.TutorialKohai();
            return myPage;
        }

        /// <summary>
        /// Finds the grid row whose active/txt_id text equals id. First throws if there is no such
        /// row.
        /// </summary>
        private static Transform Row(DepotTop page, int id) =>
            Children(page.grid.transform).First(r => r.Find("active/txt_id").GetComponent<Text>().text == id.ToString());

        [Fact]
        public void DEP1_DepotListsEveryFlowerWithItsStoredCountAndShowsItsTutorial()
        {
            var myPage = Start();

            var depot = myPage.ShowPage<DepotTop>();

            // There is one row per flower in the depot list.
            Assert.Equal(3, depot.grid.transform.childCount);
            // The count label is "x" followed by the stored number.
            Assert.Equal("x2", Row(depot, 1).Find("active/txt_num").GetComponent<Text>().text);
            Assert.Equal("x1", Row(depot, 3).Find("active/txt_num").GetComponent<Text>().text);
            Assert.True(depot.sell.activeSelf);
            Assert.False(depot.kohai.activeSelf);
            Assert.Equal("BGM_005", Playing(myPage, "BGM"));
            var tutorial = myPage.GetDialog<TutorialPhase1Dialog>();
            RunUntil(() => tutorial.gameObject.activeSelf);
            Assert.Equal("保管庫って?", tutorial.txtTitle.text);
            // Opening the depot sends tutorial mode 4 in the background, so the test waits for
            // that request.
            RunUntil(() => Server.Requests.Any(r => r.Path == "player/tutorial" && r.Body == "{\"mode\":4}"));
        }

        private static GameObject Active(DepotTop page, int id) => Row(page, id).Find("active").gameObject;

        /// <summary>
        /// Sets the fourth planter entry's target_type to 0, which DEP2 treats as a free planter.
        /// </summary>
        private void EmptyPlanter() => Server.State["planter_list"][3]["target_type"] = 0;

        /// <summary>
        /// Presets the api_info returned by depot/combine. Each (type, id) becomes one
        /// memorial_info row, so Combined((1, 29)) gives [{target_type:1,target_id:29}] next to a
        /// water2 of 40.
        /// </summary>
        private void Combined(params (int type, int id)[] rewards) =>
            Server.SetApiInfo("depot/combine", JObject.FromObject(new
            {
                player_basicwater = new { water1 = 0, water2 = 40, water3 = 0, water4 = 0, water5 = 0 },
                memorial_info = rewards.Select(r => new { target_type = r.type, target_id = r.id }).ToArray()
            }));

        /// <summary>
        /// Count 2 with no free planter allows sale only. Count 2 with a free planter allows both.
        /// Count 0 allows neither, even with a free planter.
        /// </summary>
        [Theory]
        [InlineData(2, false, true, false)]
        [InlineData(2, true, true, true)]
        [InlineData(0, true, false, false)]
        public void DEP2_SelectingAStoredFlowerOffersSaleAndThePlanterOnlyWhenOneIsFree(int num, bool emptyPlanter, bool sell, bool toPlanter)
        {
            Server.State["player_depot_list"][0]["num"] = num;
            if (emptyPlanter) EmptyPlanter();
            var depot = Start().ShowPage<DepotTop>();

            Click(Active(depot, 1));

            Assert.Equal(sell, depot.btn_sell.enabled);
            Assert.Equal(toPlanter, depot.btn_to_planter.enabled);
            Assert.Equal(sell, depot.img_sell.gameObject.activeSelf);
            // The selection frame shows only when the flower can be sold.
            Assert.Equal(sell, Active(depot, 1).transform.Find("img_frame").gameObject.activeSelf);
        }

        [Fact]
        public void DEP3_SellAsksThenSendsTheDepotRecordAndShowsTheNectarGained()
        {
            var myPage = Start();
            var depot = myPage.ShowPage<DepotTop>();
            Click(Active(depot, 2));

            depot.btn_sell.onClick.Invoke();
            var confirm = myPage.GetDialog<PlantSaleDialog>();
            Assert.True(confirm.gameObject.activeSelf);
            Assert.StartsWith("オハナを出荷します。", confirm.txtMsg.text);
            // The server state is set to zero before confirming, so the state after the sale holds
            // no stock and the row can show x0.
            Server.State["player_depot_list"][1]["num"] = 0;
            confirm.btnYes.onClick.Invoke();

            var result = myPage.GetDialog<SaleResultDialog>();
            RunUntil(() => result.gameObject.activeSelf);
            Assert.Equal("{\"id\":2}", Server.Requests.Last(r => r.Path == "depot/sale").Body);
            Assert.Equal("出荷結果", result.txtTitle.text);
            // The first result row reports 1ml of nectar.
            Assert.Equal("<color=#FF5E5E>1ml</color> 獲得しました。", result.items[0].Find("Item/txt_content").GetComponent<Text>().text);
            // Only one reward came back, so the second result row stays hidden.
            Assert.False(result.items[1].gameObject.activeSelf);
            Assert.Equal("x0", Row(depot, 2).Find("active/txt_num").GetComponent<Text>().text);
            Assert.False(depot.btn_sell.enabled);
        }

        [Fact]
        public void DEP4_ToPlanterAsksThenSendsTheDepotRecord()
        {
            EmptyPlanter();
            var myPage = Start();
            var depot = myPage.ShowPage<DepotTop>();
            Click(Active(depot, 3));

            depot.btn_to_planter.onClick.Invoke();
            var confirm = myPage.GetDialog<PlantMoveToDepotDialog>();
            Assert.Equal("プランターにうつす", confirm.txtTitle.text);
            Server.State["player_depot_list"][2]["num"] = 0;
            confirm.btnYes.onClick.Invoke();

            // The row updates only after the server replies, so the test waits instead of checking
            // at once.
            RunUntil(() => Row(depot, 3).Find("active/txt_num").GetComponent<Text>().text == "x0");
            Assert.Equal("{\"id\":3}", Server.Requests.Single(r => r.Path == "depot/toplanter").Body);
        }

        [Fact]
        public void DEP5_CombineViewFillsTwoSlotsAndATapOnAChosenFlowerTakesItBack()
        {
            var myPage = Start();
            var depot = myPage.ShowPage<DepotTop>();
            RunUntil(() => myPage.GetDialog<TutorialPhase1Dialog>().gameObject.activeSelf);
            // The depot tutorial is closed so that the combine view's own tutorial can be seen
            // opening.
            myPage.GetDialog<TutorialPhase1Dialog>().gameObject.SetActive(false);

            depot.btn_to_kohai.onClick.Invoke();
            Assert.False(depot.sell.activeSelf);
            Assert.True(depot.kohai.activeSelf);
            RunUntil(() => myPage.GetDialog<TutorialPhase1Dialog>().gameObject.activeSelf);
            Assert.Equal("フレアイしよう!", myPage.GetDialog<TutorialPhase1Dialog>().txtTitle.text);

            // The first two taps fill the two slots. The third tap, on flower 2, finds both slots
            // full and marks nothing.
            Click(Active(depot, 1));
            Click(Active(depot, 3));
            Click(Active(depot, 2));
            Assert.True(depot.img_kohai_1.gameObject.activeSelf && depot.img_kohai_2.gameObject.activeSelf);
            // The second chosen flower uses img_frame1 instead of img_frame.
            Assert.True(Active(depot, 3).transform.Find("img_frame1").gameObject.activeSelf);
            Assert.False(Active(depot, 2).transform.Find("img_frame").gameObject.activeSelf);
            Assert.True(depot.btn_kohai.enabled);

            // Tapping a chosen flower again frees its slot and disables the combine button.
            Click(Active(depot, 1));
            Assert.False(depot.img_kohai_1.gameObject.activeSelf);
            Assert.False(depot.btn_kohai.enabled);
        }

        [Fact]
        public void DEP6and7_CombineSendsBothRecordsPlaysThePairsMovieAndListsTheRewards()
        {
            // Tutorials count as seen, so no tutorial reply takes the place of the combine's
            // api_info.
            var myPage = Start(true);
            var depot = myPage.ShowPage<DepotTop>();
            depot.btn_to_kohai.onClick.Invoke();
            Click(Active(depot, 2));
            Click(Active(depot, 1));
            Combined((1, 29), (2, 51), (3, 13));

            depot.btn_kohai.onClick.Invoke();

            var page = myPage.GetPage<DepotKohaiResult>();
            RunUntil(() => page.gameObject.activeSelf);
            // The ids go in tap order, "2,1", and the head icons below follow the same order.
            Assert.Equal("{\"ids\":\"2,1\"}", Server.Requests.Single(r => r.Path == "depot/combine").Body);
            // Combining this pair plays flower_1_9.mp4.
            Assert.Contains(StandIn.Logs, l => l.StartsWith("LOG: PlayFullScreenMovie: ") && l.EndsWith("flower_1_9.mp4"));
            Assert.Equal(new[] { "common_flower_2_icon", "common_flower_1_icon" }, new[] { page.img_head1.sprite.name, page.img_head2.sprite.name });
            Assert.Equal("フレアイ結果", myPage.GetDialog<SaleResultDialog>().txtTitle.text);
            var rows = Children(page.grid.transform).Select(r => r.Find("item")).ToList();
            // Reward types 1, 2 and 3 appear as voice, illustration and animation rows, each with
            // its own name, icon and rarity sprite.
            Assert.Equal(new[] { "ボイス29", "ilflower_event_51", "アニメ13" }, rows.Select(r => r.Find("txt_name").GetComponent<Text>().text));
            Assert.Equal(new[] { "icon_voice", "icon_illust", "icon_anim" }, rows.Select(r => r.Find("img_icon").GetComponent<Image>().sprite.name));
            Assert.Equal(new[] { "rare_sr", "rare_sr", "rare_r" }, rows.Select(r => r.Find("img_rare").GetComponent<Image>().sprite.name));
        }

        [Fact]
        public void DEP7_ASecondCombineListsItsOwnRewards()
        {
            var myPage = Start(true);
            var depot = myPage.ShowPage<DepotTop>();
            var page = myPage.GetPage<DepotKohaiResult>();
            foreach (var reward in new[] { 29, 30 })
            {
                depot.btn_to_kohai.onClick.Invoke();
                Click(Active(depot, 1));
                Click(Active(depot, 3));
                Combined((1, reward));
                depot.btn_kohai.onClick.Invoke();
                RunUntil(() => page.gameObject.activeSelf);
                // One more frame lets the result grid rebuild before it is read.
                StandIn.RunFrame();
                // Each round lists only its own reward: voice 29 first, then voice 30.
                Assert.Equal(new[] { "ボイス" + reward }, Children(page.grid.transform).Select(r => r.Find("item/txt_name").GetComponent<Text>().text));
                page.btn_back.onClick.Invoke();
            }
            // The pair 1 and 3 plays no movie in either round.
            Assert.DoesNotContain(StandIn.Logs, l => l.Contains("PlayFullScreenMovie"));
        }

        [Fact]
        public void DEP8_PlayVideoHandsTheFlowersMovieToThePlayer()
        {
            var depot = Start().ShowPage<DepotTop>();

            depot.PlayVideo(5);

            // The path is CLIENT_ASSETS_PATH + "flower_" + id + "_9.mp4", so id 5 gives
            // flower_5_9.mp4.
            Assert.Contains(StandIn.Logs, l => l == "LOG: PlayFullScreenMovie: " + PathConstant.CLIENT_ASSETS_PATH + "flower_5_9.mp4");
        }

        /// <summary>
        /// Appends {id, get_at} rows to a server list. Owns("player_voice_list", 29) makes voice 29
        /// owned.
        /// </summary>
        private void Owns(string list, params int[] ids)
        {
            foreach (int id in ids) ((JArray)Server.State[list]).Add(new JObject { ["id"] = id, ["get_at"] = 1700000000 });
        }

        /// <summary>
        /// Returns the name of the first clip on the page's AudioSources that starts with prefix,
        /// or null if there is none.
        /// </summary>
        private static string Playing(FenteLio.MyPage myPage, string prefix) =>
            myPage.GetComponents<AudioSource>().Select(a => a.clip?.name).FirstOrDefault(n => n != null && n.StartsWith(prefix));

        /// <summary>
        /// flower is a 1-based position in flowerItems.
        /// </summary>
        private static MemorialDetail OpenDetail(FenteLio.MyPage myPage, int flower)
        {
            var memorial = myPage.ShowPage<Memorial>();
            memorial.flowerItems[flower - 1].GetComponent<Button>().onClick.Invoke();
            return myPage.GetPage<MemorialDetail>();
        }

        /// <summary>
        /// Detail rows are named by their id.
        /// </summary>
        private static Transform DetailRow(GridLayoutGroup grid, int id) => grid.transform.Find(id.ToString());

        [Fact]
        public void COL1_CollectionCountsWhatThePlayerOwnsPerStageAndShowsItsTutorial()
        {
            var myPage = Start();

            var memorial = myPage.ShowPage<Memorial>();

            // Each stage counts 1 of 3, for 3 of 9 overall.
            Assert.Equal(new[] { "1/3", "1/3", "1/3", "3/9" },
                new[] { memorial.txt_seed.text, memorial.txt_seeding.text, memorial.txt_flower.text, memorial.txt_kokonecount.text });
            // Unowned entries show id "-1" and the "inactive" sprite.
            Assert.Equal(new[] { "-1", "-1", "3" }, memorial.flowerItems.Select(i => i.transform.Find("txt_id").GetComponent<Text>().text));
            Assert.Equal("inactive", memorial.flowerItems[0].GetComponent<Image>().sprite.name);
            Assert.Equal("BGM_002", Playing(myPage, "BGM"));
            var tutorial = myPage.GetDialog<TutorialPhase1Dialog>();
            RunUntil(() => tutorial.gameObject.activeSelf);
            Assert.Equal("メモリアルって?", tutorial.txtTitle.text);
            RunUntil(() => Server.Requests.Any(r => r.Path == "player/tutorial" && r.Body == "{\"mode\":7}"));
        }

        [Fact]
        public void COL2_DetailShowsTheProfileStepsThroughOwnedFlowersAndTellsItsStory()
        {
            // Changing the first memorial to target_type 3 makes flowers 1 and 3 the owned flower
            // entries.
            Server.State["player_memorials"][0]["target_type"] = 3;
            var myPage = Start();
            var memorial = myPage.ShowPage<Memorial>();

            memorial.flowerItems[0].GetComponent<Button>().onClick.Invoke();
            var detail = myPage.GetPage<MemorialDetail>();
            Assert.False(memorial.gameObject.activeSelf);
            Assert.Equal(("花1", "5", "好きなもの1"), (detail.txt_name.text, detail.txt_size.text, detail.txt_likes.text));
            Assert.False(detail.btn_left.gameObject.activeSelf);
            Assert.True(detail.panel_boisu.activeSelf);

            // The arrows step through owned entries only, going from 1 straight to 3.
            detail.btn_right.onClick.Invoke();
            Assert.Equal("花3", detail.txt_name.text);
            Assert.False(detail.btn_right.gameObject.activeSelf);
            Assert.True(detail.btn_left.gameObject.activeSelf);
            detail.btn_ask.onClick.Invoke();
            Assert.Equal(("紹介文", "Flower 3 description"), (myPage.GetDialog<CommonDialog>().txtTitle.text, myPage.GetDialog<CommonDialog>().txtMsg.text));

            detail.btn_back.onClick.Invoke();
            Assert.True(memorial.gameObject.activeSelf);
        }

        [Fact]
        public void COL8_ShowAllOpensAnUncollectedEntryWithoutArrows()
        {
            Server.State["player_memorials"][0]["target_type"] = 3;
            var myPage = Start();
            var detail = OpenDetail(myPage, 3);
            Assert.True(detail.btn_left.gameObject.activeSelf);
            // showALl is static, so it is reset in finally to keep it out of other tests.
            Memorial.showALl = true;
            try
            {
                detail.btn_back.onClick.Invoke();
                // Under showALl, unowned entry 2 opens, but with neither arrow.
                myPage.GetPage<Memorial>().flowerItems[1].GetComponent<Button>().onClick.Invoke();
            }
            finally { Memorial.showALl = false; }

            Assert.Equal("花2", detail.txt_name.text);
            Assert.False(detail.btn_left.gameObject.activeSelf);
            Assert.False(detail.btn_right.gameObject.activeSelf);
        }

        [Fact]
        public void COL3_AnOwnedVoicePlaysAndLosesItsNewMarkALockedOneGivesItsHint()
        {
            Owns("player_voice_list", 29);
            var myPage = Start();
            var detail = OpenDetail(myPage, 3);
            Transform owned = DetailRow(detail.grid_boisu, 29), locked = DetailRow(detail.grid_boisu, 30);
            // An owned voice shows a new mark until it is played. A locked one shows its hint
            // instead.
            Assert.True(owned.Find("item/active/img_new").gameObject.activeSelf);
            Assert.True(locked.Find("item/inactive").gameObject.activeSelf);

            Click(locked.Find("item/inactive/btn").gameObject);
            Assert.Equal(("ヒント", "Voice 30 tips"), (myPage.GetDialog<CommonDialog>().txtTitle.text, myPage.GetDialog<CommonDialog>().txtMsg.text));

            Click(owned.Find("item/active/btn").gameObject);
            Assert.False(owned.Find("item/active/img_new").gameObject.activeSelf);
            // Playing writes a PlayVoice log line carrying the voice id.
            Assert.Contains(StandIn.Logs, l => l.Contains("PlayVoice:29|"));
        }

        [Fact]
        public void COL4_AnOwnedIllustrationFillsThePerformLayerWithItsVoicesAndATapFadesItOut()
        {
            Owns("player_illust_list", 35);
            var myPage = Start();
            var detail = OpenDetail(myPage, 3);
            // Switches the detail page to the illustration panel.
            detail.btn_toggle_irasuto.onClick.Invoke();
            Assert.True(detail.panel_irasuto.activeSelf);

            Click(DetailRow(detail.grid_irasuto, 35).Find("item/active").gameObject);

            Assert.True(detail.container_perform.activeSelf);
            Assert.Equal("ilflower_3_3", detail.img_illustration.sprite.name);
            // Illustration 35 plays voice 37 as it opens.
            Assert.Contains(StandIn.Logs, l => l.Contains("PlayVoice:37|"));
            Click(detail.img_illustration.gameObject);
            RunUntil(() => !detail.container_perform.activeSelf);
            // Viewing it sends no memorial/save.
            Assert.DoesNotContain(Server.Requests, r => r.Path == "memorial/save");
        }

        [Fact]
        public void COL5_AnOwnedAnimationPlaysItsPartsAndThenClosesThePerformLayer()
        {
            Owns("player_animation_list", 17);
            var myPage = Start();
            var detail = OpenDetail(myPage, 3);
            detail.btn_toggle_animation.onClick.Invoke();

            Click(DetailRow(detail.grid_animation, 17).Find("item/active/btn").gameObject);

            RunUntil(() => detail.container_perform.activeSelf);
            Assert.Equal("body_1", detail.animationController.img_body.sprite.name);
            // The controller is placed under container_animation.
            Assert.Same(detail.container_animation, detail.animationController.transform.parent);
            RunUntil(() => !detail.container_perform.activeSelf);
        }

        [Fact]
        public void COL5_AFlowersAnimationNineIsPlayedAsItsMovie()
        {
            Owns("player_animation_list", 17);
            var myPage = Start();
            // Setting animation_id to 9 makes the animation play as flower_3_9.mp4 instead of in
            // the perform layer.
            SingleMonoBehaviour<JsonManager>.GetInstance().animationDic[17].animation_id = 9;
            var detail = OpenDetail(myPage, 3);

            Click(DetailRow(detail.grid_animation, 17).Find("item/active/btn").gameObject);

            RunUntil(() => StandIn.Logs.Contains("LOG: PlayFullScreenMovie: " + PathConstant.CLIENT_ASSETS_PATH + "flower_3_9.mp4"));
            Assert.False(detail.container_perform.activeSelf);
        }

        [Fact]
        public void COL6_NewUnlocksAreQueuedOnceAndSavedTogether()
        {
            var myPage = Start();
            var json = SingleMonoBehaviour<JsonManager>.GetInstance();
            bool saved = false;

            myPage.AddVoiceMemorial(json.voiceDic[30]);
            // The duplicate of voice 30 is queued only once. Voice 1 does not appear in the
            // request.
            myPage.AddVoiceMemorial(json.voiceDic[30]);
            myPage.AddVoiceMemorial(json.voiceDic[1]);
            myPage.AddIllustrationMemorial(json.illustrationDic[35]);
            // Flower 3, stage 3 with CommunicationComplete4 resolves to animation 18.
            myPage.AddAnimationMemorial(3, 3, CharacterAcitonType.CommunicationComplete4);
            myPage.PreparedMemorialToServer(() => saved = true);

            RunUntil(() => saved);
            // Modes are 1 for voice, 2 for illustration and 3 for animation, sent in a single
            // save.
            Assert.Equal("{\"data\":[{\"m_id\":30,\"mode\":1},{\"m_id\":35,\"mode\":2},{\"m_id\":18,\"mode\":3}]}",
                Server.Requests.Single(r => r.Path == "memorial/save").Body);
            Assert.True(json.voiceDic[30].get_at > 0 && json.illustrationDic[35].get_at > 0 && json.animationDic[18].get_at > 0);
            // The queue is empty after the save, so a second call sends nothing.
            myPage.PreparedMemorialToServer();
            Assert.Single(Server.Requests, r => r.Path == "memorial/save");
        }

        [Fact]
        public void COL7_AnActionIllustrationIsSavedAndShownAsACutIn()
        {
            var myPage = Start();
            var cutIn = SingleMonoBehaviour<GameInitialization>.GetInstance().cutIn;
            bool done = false;

            // The Ill action shows the cut-in with ilseed_2_1, hides it when done and saves
            // illustration 2 as mode 2.
            myPage.PlayIllustration(CharacterAcitonType.Ill, () => done = true);

            Assert.True(cutIn.gameObject.activeSelf);
            Assert.Equal("ilseed_2_1", cutIn.img_cutin.sprite.name);
            RunUntil(() => done);
            Assert.False(cutIn.gameObject.activeSelf);
            Assert.Equal("{\"data\":[{\"m_id\":2,\"mode\":2}]}", Server.Requests.Single(r => r.Path == "memorial/save").Body);
        }

        [Fact]
        public void COL8_ShowAllOpensEveryEntryAndItsLockedVoices()
        {
            var myPage = Start();
            Memorial.showALl = true;
            try
            {
                var detail = OpenDetail(myPage, 1);
                Assert.Equal(new[] { "1", "2", "3" }, myPage.GetPage<Memorial>().flowerItems.Select(i => i.transform.Find("txt_id").GetComponent<Text>().text));
                // Under showALl, even the locked voice 30 shows as active.
                Assert.True(DetailRow(detail.grid_boisu, 30).Find("item/active").gameObject.activeSelf);
            }
            finally { Memorial.showALl = false; }
        }

        [Fact]
        public void F13_TheFullScreenIllustrationPlaysEveryVoiceGroupWithoutSavingThem()
        {
            var myPage = Start();
            var dialog = myPage.ShowDialog<IllustrationDialog>();

            // "29_30|31" plays voices 29, 30 and 31.
            dialog.ShowIllustration(new IllustrationJson.IllustrationData { id = 35, voice_id = "29_30|31" });

            RunUntil(() => new[] { 29, 30, 31 }.All(id => StandIn.Logs.Any(l => l.Contains("PlayVoice:" + id + "|"))));
            // Five more frames give any late save a chance to show up before the check.
            StandIn.RunFrames(5);
            Assert.DoesNotContain(Server.Requests, r => r.Path == "memorial/save");
        }

        [Fact]
        public void F44_TheFlowerFiveIllustrationOffsetFollowsTheShownEntry()
        {
            Server.State["player_memorials"][0]["target_type"] = 3;
            // The first memorial now points at flower 2, making entries 2 and 3 the owned flowers.
            Server.State["player_memorials"][0]["target_id"] = 2;
            Owns("player_illust_list", 29);
            var myPage = Start();
            var json = SingleMonoBehaviour<JsonManager>.GetInstance();
            json.flowerDic[2].id = 5; // the data has no flower 5: flower 2 stands in for it
            // The same object is also stored under key 5, so lookups for 5 and 2 both find it.
            json.flowerDic.Add(5, json.flowerDic[2]);
            var detail = OpenDetail(myPage, 3);
            detail.btn_left.onClick.Invoke();
            Assert.Equal("花2", detail.txt_name.text);

            Click(DetailRow(detail.grid_irasuto, 29).Find("item/active").gameObject);

            var rect = detail.img_illustration.rectTransform;
            // For flower 5, the image's y position is half its height minus 171. A height of 1000
            // gives 329.
            Assert.Equal(rect.sizeDelta.y / 2f - 171, rect.anchoredPosition.y);
        }

        /// <summary>
        /// Builds one step row: sub_animation_id, order_id, a 0.1 time, percentage 100, a body
        /// sprite name, and optional voice and loop.
        /// </summary>
        private static string Step(int sub, int order, string body, string voice = "", string loop = "") =>
            new JObject { ["sub_animation_id"] = sub, ["order_id"] = order, ["time"] = 0.1, ["percentage"] = 100, ["body"] = body, ["voice"] = voice, ["loop"] = loop }.ToString();

        // Replaces the downloaded animation bundle of flower 3's animation 3 with these steps, and plays its first part.
        private static AnimationController PlayFlower3(FenteLio.MyPage myPage, UnityEngine.Events.UnityAction done, params string[] steps)
        {
            // Three body sprites plus the TextAsset flower_3_3_json, which wraps the steps as
            // {"data":[...]}.
            var assets = new JArray(new JObject { ["name"] = "body_1" }, new JObject { ["name"] = "body_2" }, new JObject { ["name"] = "body_3" },
                new JObject { ["name"] = "flower_3_3_json", ["type"] = "TextAsset", ["text"] = "{\"data\":[" + string.Join(",", steps) + "]}" });
            // The file is written before LoadAnimations on the next line, so the load finds these
            // steps.
            System.IO.File.WriteAllText(PathConstant.CLIENT_ASSETS_PATH + "flower_3_3.assetbundle", new JObject { ["assets"] = assets }.ToString());
            myPage.LoadAnimations(new List<AnimationRequestData> { new AnimationRequestData { target_type = 3, target_id = 3, animation_ids = new List<int> { 3 } } });
            var controller = Object.Instantiate(myPage.characterPrefab).GetComponent<AnimationController>();
            controller.Play(3, 3, 3, 1, myPage.container, done, Anchored.Bottom, false, false, false);
            return controller;
        }

        /// <summary>
        /// Runs frames one at a time and collects each frame's body sprite name, including null
        /// when no sprite is set.
        /// </summary>
        private static HashSet<string> Bodies(AnimationController controller, int frames)
        {
            var bodies = new HashSet<string>();
            for (int i = 0; i < frames; i++)
            {
                StandIn.RunFrame();
                bodies.Add(controller.img_body.sprite?.name);
            }
            return bodies;
        }

        [Fact]
        public void F19_AnInnerLoopWithoutACountNeverEnds()
        {
            var myPage = Start();
            bool done = false;

            var controller = PlayFlower3(myPage, () => done = true, Step(1, 1, "body_1", loop: "0"), Step(1, 2, "body_2", loop: "1"), Step(1, 3, "body_3"));

            // After 90 frames body_2 has appeared but body_3 never has, and done was never called.
            var bodies = Bodies(controller, 90);
            Assert.Contains("body_2", bodies);
            Assert.DoesNotContain("body_3", bodies);
            Assert.False(done);
        }

        [Fact]
        public void F18_AVoiceMarkerSwitchesThePlayingCharacterToItsSubAnimation()
        {
            var myPage = Start();

            // The voice "29^2" on the first step moves play to sub-animation 2, whose body is
            // body_3.
            var controller = PlayFlower3(myPage, null, Step(1, 1, "body_1", voice: "29^2"), Step(1, 2, "body_1"), Step(2, 1, "body_3"));

            Assert.Contains("body_3", Bodies(controller, 120));
            Assert.DoesNotContain(StandIn.Logs, l => l.StartsWith("ERROR"));
        }

        [Fact]
        public void F18_AVoiceMarkerToAMissingSubAnimationLetsThePlayingOneEnd()
        {
            var myPage = Start();
            bool done = false;

            // The voice "29^5" points at sub-animation 5, which these steps lack, so the playing
            // animation runs on to its end.
            var controller = PlayFlower3(myPage, () => done = true, Step(1, 1, "body_1", voice: "29^5"), Step(1, 2, "body_2"));

            RunUntil(() => done, 120);
            // After done, body_1 does not come back.
            Assert.DoesNotContain("body_1", Bodies(controller, 120));
        }

        [Fact]
        public void F20_ALoopingPlayWithACallbackEndsAfterTheAnimationsLoopCount()
        {
            var myPage = Start();
            // Loads animation 8 of flower 3 before a controller is made for it.
            myPage.LoadAnimations(new List<AnimationRequestData> { new AnimationRequestData { target_type = 3, target_id = 3, animation_ids = new List<int> { 8 } } });
            var controller = Object.Instantiate(myPage.characterPrefab).GetComponent<AnimationController>();
            bool done = false;

            controller.PlayCommunicationHeart5(3, 3, myPage.container, () => done = true);

            // With a callback, the looping play ends after the animation's loop count, and the
            // controller then reports not playing.
            RunUntil(() => done, 200);
            Assert.False(controller.IsPlaying());
        }
    }
}
