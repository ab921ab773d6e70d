/*
 * Drives the game's dialogs and tutorial cards through MyPage and checks what a player would see
 * and what the game sends out. Each test presses buttons by invoking their onClick handlers
 * directly. It then checks which objects are active, their texts and sprites, the sound log lines
 * StandIn records, and the requests gathered by Sent. Start builds the scene in a fixed order: the
 * test's registrations, every dialog, a sign-in if needed, then MyPage. Seen rewrites which
 * tutorials count as seen, so it must run after any registration that marks them. AssertTutorial
 * waits for a card and checks the input lock and the single tutorial request.
 */
using System.Collections.Generic;
using System.Linq;
using FenteLio;
using Prefabs;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using HomeMyPage = common.mypage.mypage.MyPage;

namespace Game.Tests
{
    /// <summary>
    /// RunUntil and Sent are called here without a qualifier, so they come from the GameTest base;
    /// each test builds its own MyPage through Start or a MyPageRoot call.
    /// </summary>
    public class DialogTests : GameTest
    {
        // MyPage loaded, signed in, with the pages the registrations give and every dialog of the bundle.
        private static FenteLio.MyPage Start(params System.Action[] register)
        {
            // Registrations run in the order passed, so a later one can undo an earlier one; TUT4
            // passes Seen after MyPageRoot.Home so Home's three marks are replaced.
            foreach (var r in register) r();
            Dialogs.RegisterAll();
            // Signing in only when no update info is loaded keeps a sign-in that an earlier step
            // already did from being repeated.
            if (Model.GetInstance.UPDATE_INFO == null) MyPageRoot.SignIn();
            // Returns the started MyPage; the tests then reach dialogs through GetDialog, which
            // leaves them hidden, or ShowDialog, which returns the shown dialog.
            return MyPageRoot.Start();
        }

        /// <summary>
        /// Matches one whole log line, colour markup included, so the sound name must match exactly
        /// and a name that only shares a prefix does not count.
        /// </summary>
        private static bool Played(string sound) => StandIn.Logs.Contains("LOG: <color=yellow>" + sound + "</color>");

        // a dialog no bundle holds, instantiated hidden as MyPage.InitUI would
        private static T Live<T>(string prefabName) where T : BaseDialog
        {
            // Registering under the prefab name lets MyPage find the dialog by type even though no
            // bundle holds it.
            Dialogs.Register<T>(prefabName);
            var prefab = Resources.Load<GameObject>(prefabName);
            // Turning the loaded prefab off first means the copy is created inactive, so its Awake
            // and OnEnable wait until a test calls SetActive(true); the loaded asset stays
            // inactive afterwards.
            prefab.SetActive(false);
            return Object.Instantiate(prefab).GetComponent<T>();
        }

        // Only the tutorials given are seen (MyPageRoot.Home marks the first three).
        private static void Seen(params System.Func<LocalDataCacheManager, bool>[] seen)
        {
            // Clearing the stored key first means the replacement component starts with no
            // tutorial marked.
            PlayerPrefs.DeleteKey("LocalNovice");
            // The GameObject is captured before the component is destroyed, because the new
            // component must go on the same object.
            GameObject shared = Cache.gameObject;
            // DestroyImmediate removes the old component at once, whereas Destroy would wait for
            // the end of the frame, so the new component is the only one present when the lambdas
            // run.
            Object.DestroyImmediate(Cache);
            shared.AddComponent<LocalDataCacheManager>();
            // Each lambda marks one tutorial on the fresh component; passing none leaves every
            // tutorial unseen.
            foreach (var tutorial in seen) tutorial(Cache);
        }

        // "Tutorial n, sprite s": mode n goes out, input stays locked a frame and a second, then the card shows
        private TutorialPhase1Dialog AssertTutorial(FenteLio.MyPage myPage, float opened, int mode, string title, params string[] sprites)
        {
            var card = myPage.GetDialog<TutorialPhase1Dialog>();
            // The card turns active only after the input lock ends, so this wait covers the frame
            // and the second of delay.
            RunUntil(() => card.gameObject.activeSelf);
            // With opened at 0, as in TUT3 to TUT5, this checks time since the test began rather
            // than since a page opened.
            Assert.True(Time.time - opened >= 1f);
            // The request can arrive after the card shows, so it is waited for separately before
            // the sent body is read.
            RunUntil(() => Sent("player/tutorial").Any());
            // The card's whole sprite list must equal the expected names in order; for example,
            // TUT4 expects "2", "3", "4".
            Assert.Equal(sprites, card.sprite_names);
            Assert.Equal((sprites[0], title), (card.img_main.sprite.name, card.txtTitle.text));
            // The raycaster being enabled again shows that the input lock was lifted when the card
            // appeared.
            Assert.True(myPage.GetComponentInChildren<GraphicRaycaster>().enabled);
            // Single fails if more than one tutorial request went out, so this also checks that
            // the card sends its mode only once.
            Assert.Equal(mode, JObject.Parse(Sent("player/tutorial").Single())["mode"].Value<int>());
            return card;
        }

        /// <summary>
        /// Evaluated on every access, so after Seen swaps the component, Cache yields whatever the
        /// singleton returns at that moment.
        /// </summary>
        private static LocalDataCacheManager Cache => SingleMonoBehaviour<LocalDataCacheManager>.GetInstance();

        [Fact]
        public void DLG1_EveryBundleDialogIsBuiltHidden()
        {
            var myPage = Start();

            // The dialog layer is found as CommonDialog's parent, so every bundle dialog is
            // expected to sit under that same parent.
            var layer = myPage.GetDialog<CommonDialog>().transform.parent;
            // Passing true includes inactive children; without it the hidden dialogs would be
            // skipped and the count would be wrong.
            var built = layer.GetComponentsInChildren<BaseDialog>(true);
            // Counting distinct types means two objects of one dialog type count once.
            Assert.Equal(27, built.Select(d => d.GetType()).Distinct().Count());
            Assert.All(built, d => Assert.False(d.gameObject.activeSelf));
        }

        [Fact]
        public void DLG2_ShowMessageOpensTheHiddenDialogWithoutCloseAndYesPlaysItsSound()
        {
            var dialog = Start().GetDialog<CommonDialog>();

            dialog.ShowMessage("お知らせ", "メンテナンス中です");

            // The message dialog shows only Yes: the dialog is visible, Close is hidden and Yes is
            // shown.
            Assert.Equal((true, false, true), (dialog.gameObject.activeSelf, dialog.btnClose.gameObject.activeSelf, dialog.btnYes.gameObject.activeSelf));
            dialog.btnYes.onClick.Invoke();
            Assert.False(dialog.gameObject.activeSelf);
            Assert.True(Played("SE_002"));
        }

        [Fact]
        public void DLG3_ConfirmDialogShowsItsTextsAndYesOrNoRunsTheMatchingActionWithItsSound()
        {
            var dialog = Start().GetDialog<AdvertDialog>();
            int yes = 0, no = 0;

            // The yes and no counters show which callback each button runs.
            dialog.ShowConfirmDialog("広告", "動画を見ますか？", () => yes++, () => no++);
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal(("広告", "動画を見ますか？"), (dialog.txtTitle.text, dialog.txtMsg.text));
            dialog.btnNo.onClick.Invoke();
            Assert.Equal((0, 1), (yes, no));
            // The No button runs only the no action and plays its own sound, which differs from
            // the one Yes plays in DLG2.
            Assert.True(Played("SE_003"));

            dialog.ShowConfirmDialog("広告", "動画を見ますか？", () => yes++, () => no++);
            dialog.btnYes.onClick.Invoke();
            Assert.Equal((1, 1, false), (yes, no, dialog.gameObject.activeSelf));

            // Called with no arguments, the dialog clears both texts, and Yes must not run either
            // callback from the earlier calls, so stored actions are not carried over.
            dialog.ShowConfirmDialog();
            dialog.btnYes.onClick.Invoke();
            Assert.Equal((1, 1), (yes, no));
            Assert.Equal(("", ""), (dialog.txtTitle.text, dialog.txtMsg.text));
        }

        [Fact]
        public void DLG4_LongTextShowsTitleAndText()
        {
            var dialog = Start().ShowDialog<BigTextDialog>();

            dialog.ShowHelpText("ヘルプ", "遊び方");

            Assert.Equal(("ヘルプ", "遊び方"), (dialog.txtTitle.text, dialog.txtMsg.text));
        }

        [Fact]
        public void DLG5_ItemUseShowsTheOwnedItemAndYesSendsItsRequestThenTheTickedBoxSkipsTheQuestion()
        {
            var myPage = Start();
            var dialog = myPage.ShowDialog<ItemUseDialog>();
            int done = 0;

            dialog.ShowPlanterRecoverHear(() => done++);

            var item = SingleMonoBehaviour<JsonManager>.GetInstance().itemDic[7];
            Assert.Equal((item.name + "使用", "X3", item.name + "を使用しますか?"), (dialog.txtTitle.text, dialog.txt_item_num.text, dialog.txt_msg2.text));
            Assert.True(dialog.container_hasitem.activeSelf);
            Assert.False(dialog.btnClose.gameObject.activeSelf);
            // Ticking the box before Yes makes the next call skip the question.
            dialog.mChecked = true;
            dialog.btnYes.onClick.Invoke();
            RunUntil(() => done == 1);
            Assert.Equal("1", JObject.Parse(Sent("planter/recoverheart").Single())["id"].ToString());

            // With the box ticked, the second call runs its action and sends the request without
            // showing the dialog, so two requests exist in total.
            myPage.ShowDialog<ItemUseDialog>().ShowPlanterRecoverHear(() => done++);
            Assert.False(dialog.gameObject.activeSelf);
            RunUntil(() => done == 2);
            Assert.Equal(2, Sent("planter/recoverheart").Count());
        }

        [Fact]
        public void DLG5_ItemNotOwnedShowsTheShortageAndTheShopButtonOpensTheItemTab()
        {
            // Item data is emptied before the dialogs are registered and the shop page starts, so
            // the dialog reads an empty inventory.
            Server.State["player_items"] = new JArray();
            Dialogs.RegisterAll();
            var dialog = MyPageRoot.Shop().ShowDialog<ItemUseDialog>();

            dialog.ShowPlayRecover();

            var item = SingleMonoBehaviour<JsonManager>.GetInstance().itemDic[10];
            Assert.Equal(("X0", item.name + "を所持していません"), (dialog.txt_item_num.text, dialog.txt_noitem.text));
            Assert.Equal((true, false, true), (dialog.container_noitem.activeSelf, dialog.container_hasitem.activeSelf, dialog.btnClose.gameObject.activeSelf));
            dialog.btn_shop.onClick.Invoke();
            var shop = FenteLio.MyPage.GetInstance().GetPage<Shop>();
            // The shop button closes the dialog, opens the Shop page and turns on the toggle at
            // index 1 of its list.
            Assert.Equal((false, true, true), (dialog.gameObject.activeSelf, shop.gameObject.activeSelf, shop.shopToggleList[1].toggle.isOn));
        }

        [Theory]
        [InlineData(1, "タネコ")]
        [InlineData(2, "コナエ")]
        [InlineData(3, "オハナ")]
        public void DLG6_SaleConfirmNamesTheStage(int type, string stage)
        {
            var dialog = Start().ShowDialog<PlantSaleDialog>();

            // The plant type selects the stage name in the message: 1, 2 and 3 map to the names in
            // the InlineData rows.
            dialog.SetPlant(type, 1, null);

            Assert.StartsWith(stage + "を出荷します。", dialog.txtMsg.text);
            // The head image sits two levels below the object that is shown or hidden, so its
            // grandparent is checked.
            Assert.True(dialog.img_head.transform.parent.parent.gameObject.activeSelf);
            Assert.False(dialog.txt_msg1.gameObject.activeSelf);
        }

        [Fact]
        public void DLG6_SaleConfirmWithoutHeadShowsTheTextAloneAndATickedSaleIsNotAskedAgain()
        {
            var myPage = Start();
            var dialog = myPage.ShowDialog<PlantSaleDialog>();
            int sold = 0;

            // Passing false hides the head block and shows txt_msg1; the tick is kept under
            // DialogCheckedType.NaedokoSaleMulti.
            dialog.SetPlant(2, 2, () => sold++, false, DialogCheckedType.NaedokoSaleMulti);
            Assert.False(dialog.img_head.transform.parent.parent.gameObject.activeSelf);
            Assert.True(dialog.txt_msg1.gameObject.activeSelf);
            dialog.mChecked = true;
            dialog.btnYes.onClick.Invoke();

            // The same check type skips the question, so the action runs at once, sold becomes 2
            // and the dialog stays hidden.
            myPage.ShowDialog<PlantSaleDialog>().SetPlant(2, 2, () => sold++, false, DialogCheckedType.NaedokoSaleMulti);
            Assert.Equal(2, sold);
            Assert.False(dialog.gameObject.activeSelf);
            // Without a check type the question is asked again, so sold stays 2 and the dialog
            // shows.
            myPage.ShowDialog<PlantSaleDialog>().SetPlant(2, 2, () => sold++);
            Assert.Equal(2, sold);
            Assert.True(dialog.gameObject.activeSelf);
        }

        [Fact]
        public void DLG7_TickedMoveIsNotAskedAgainInThatDirectionOnly()
        {
            var myPage = Start();
            var dialog = myPage.ShowDialog<PlantMoveToDepotDialog>();
            int moved = 0;

            // With the box unticked, this call shows the dialog; the action runs only when Yes is
            // pressed.
            dialog.ToDepot(3, 1, () => moved++);
            Assert.Equal("保管庫", dialog.txtTitle.text);
            dialog.mChecked = true;
            dialog.btnYes.onClick.Invoke();
            Assert.Equal(1, moved);

            myPage.ShowDialog<PlantMoveToDepotDialog>().ToDepot(3, 1, () => moved++);
            Assert.Equal(2, moved);
            Assert.False(dialog.gameObject.activeSelf);

            dialog.mChecked = false;
            // A tick given for ToDepot does not carry over to ToPlanter: the dialog shows the
            // planter title and asks, and moved stays 2.
            myPage.ShowDialog<PlantMoveToDepotDialog>().ToPlanter(3, 1, () => moved++);
            Assert.Equal(("プランターにうつす", 2, true), (dialog.txtTitle.text, moved, dialog.gameObject.activeSelf));
        }

        [Fact]
        public void DLG8_SaleResultShowsTheNectarGainedPerKindAndHidesTheKindsWithNone()
        {
            var dialog = Start().ShowDialog<SaleResultDialog>();

            // Only water1 and water3 are set, so only rows 0 and 2 should show; the other three
            // rows stay hidden.
            dialog.ShowDialog(new WaterInfo { water1 = 30, water3 = 5 }, 1);

            string Content(int i) => dialog.items[i].FindChild("Item/txt_content").GetComponent<Text>().text;
            Assert.Equal("フレアイ結果", dialog.txtTitle.text);
            // Row 2's title is the name of item 3, so row i shows item i + 1.
            Assert.Equal(SingleMonoBehaviour<JsonManager>.GetInstance().itemDic[3].name, dialog.items[2].FindChild("Item/txt_title").GetComponent<Text>().text);
            Assert.Equal("<color=#FF5E5E>30ml</color> 獲得しました。", Content(0));
            Assert.Equal("<color=#FF5E5E>5ml</color> 獲得しました。", Content(2));
            Assert.Equal(new[] { true, false, true, false, false }, dialog.items.Select(r => r.gameObject.activeSelf));
            Assert.True(Played("SE_004"));
        }

        [Fact]
        public void DLG9_CareResultShowsTheValuesBeforeAndAfterWithTheResultAndItsSound()
        {
            var dialog = Start().GetDialog<RearResultDialog>();
            var planter = Model.GetInstance.UPDATE_INFO.planter_list[0];

            // The last argument 2 selects sprite_results[1], one less than the argument; the water
            // icon is sprite_icons[0].
            dialog.ShowWater(planter, 40, 60, 10, 30, 2);
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal(("40%", "60%", "10%", "30%"), (dialog.txt_percent_from.text, dialog.txt_percent_to.text, dialog.txt_level_from.text, dialog.txt_level_to.text));
            Assert.Equal(("水をあげました。", dialog.sprite_icons[0], dialog.sprite_results[1]), (dialog.txtMsg.text, dialog.img_icon.sprite, dialog.img_result.sprite));
            Assert.True(Played("SE_015"));

            dialog.ShowSoil(planter, 40, 60, 0, 2, 3);
            // The soil levels appear as words: level 0 shows the bare word and level 2 adds the
            // digit.
            Assert.Equal(("土", "土2"), (dialog.txt_level_from.text, dialog.txt_level_to.text));
            Assert.Equal(dialog.sprite_icons[1], dialog.img_icon.sprite);
            Assert.True(Played("SE_014"));
        }

        [Fact]
        public void DLG9_SkinshipResultCapsThePercentAndShowsTheCharactersText()
        {
            var dialog = Start().GetDialog<TouchResultDialog>();

            // 130 is shown as "100%", so the value after the change is capped at 100 while the
            // starting 90 is shown as given.
            dialog.ShowDialog(Model.GetInstance.UPDATE_INFO.planter_list[0], 90, 130, 2, null);

            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal(("90%", "100%", "種1: スキンシップ 結果2"), (dialog.txt_percent_from.text, dialog.txt_percent_to.text, dialog.txt_msg1.text));
        }

        [Fact]
        public void DLG9_TemperatureChangePlaysForTwoSecondsThenRunsOnlyTheLatestActionAndCloses()
        {
            var dialog = Start().ShowDialog<TemperatureDialog>();
            int up = 0, down = 0;

            dialog.PlayTempUp(() => up++);
            Assert.Equal((dialog.sprite_temp_up, dialog.sprite_temp_up1), (dialog.img_frame.sprite, dialog.img_circle.sprite));
            // Runs 1 second into the first two-second run before the temperature-down call
            // replaces it.
            StandIn.RunSeconds(1f);
            dialog.PlayTempDown(() => down++);
            Assert.Equal(dialog.sprite_temp_down, dialog.img_frame.sprite);
            StandIn.RunSeconds(1.5f);
            // At 2.5 seconds after the first call the dialog is still open, which shows the timer
            // restarted with the later call.
            Assert.True(dialog.gameObject.activeSelf);
            // 0.6 more seconds makes 2.1 since the latest call, so that call's action runs and the
            // dialog closes; the replaced action never runs.
            StandIn.RunSeconds(0.6f);

            Assert.Equal((0, 1, false), (up, down, dialog.gameObject.activeSelf));
        }

        [Fact]
        public void DLG10_IllustrationShowsTheFullScreenPicture()
        {
            var myPage = Start();
            var data = SingleMonoBehaviour<JsonManager>.GetInstance().illustrationDic[1];

            var dialog = myPage.ShowDialog<IllustrationDialog>();
            dialog.ShowIllustration(data, false);

            // The picture is set on the dialog's own Image component rather than on a child.
            Assert.Equal("ilseed_1_1", dialog.GetComponent<Image>().sprite.name);
            Assert.True(dialog.gameObject.activeSelf);
        }

        [Fact]
        public void DLG12_UnusedShortageClosesAndTheShipmentBoxTicks()
        {
            var shortage = Start().ShowDialog<SOLNoEnoughDialog>();
            shortage.btnYes.onClick.Invoke();
            Assert.False(shortage.gameObject.activeSelf);

            // ShukkaDlg is not in any bundle, so Live creates it hidden and the test turns it on
            // by hand.
            var shukka = Live<ShukkaDialog>("ShukkaDlg");
            shukka.gameObject.SetActive(true);
            Assert.False(shukka.btnCheckImg.gameObject.activeSelf);
            // Each press flips the tick mark, so two presses leave it off again.
            shukka.btnCheck.onClick.Invoke();
            Assert.True(shukka.btnCheckImg.gameObject.activeSelf);
            shukka.btnCheck.onClick.Invoke();
            Assert.False(shukka.btnCheckImg.gameObject.activeSelf);
            shukka.btnNo.onClick.Invoke();
            Assert.False(shukka.gameObject.activeSelf);
        }

        [Fact]
        public void TUT1_ProgressSendsTheTutorialMode()
        {
            var myPage = Start();

            myPage.SendTutorialStatus(6);

            // The log line is waited for before the request is read.
            RunUntil(() => StandIn.Logs.Contains("LOG: mTutorialLogic"));
            Assert.Equal(6, JObject.Parse(Sent("player/tutorial").Single())["mode"].Value<int>());
        }

        [Fact]
        public void TUT2_CardsPageForwardAndBackAndNextOnTheLastPageClosesAndReleasesTheBundle()
        {
            var myPage = Start();
            var dialog = myPage.GetDialog<TutorialPhase1Dialog>();
            // The card lists are replaced before the dialog is shown, so the three pages come from
            // these values instead of the bundle's.
            dialog.sprite_names = new List<string> { "2", "3", "4" };
            dialog.titles = new List<string> { "t2", "t3", "t4" };
            dialog.msgs = new List<string> { "m2", "m3", "m4" };
            int closed = 0;
            dialog.onTutorialClose = () => closed++;

            myPage.ShowDialog<TutorialPhase1Dialog>();
            var bundle = myPage.LoadOrGetAB("sprite_tutorial_phase1");
            Assert.Equal(("2", "t2", "m2"), (dialog.img_main.sprite.name, dialog.txtTitle.text, dialog.txtMsg.text));
            // On the first page Previous is hidden and Next is shown.
            Assert.Equal((false, true), (dialog.btn_previous.gameObject.activeSelf, dialog.btn_next.gameObject.activeSelf));
            dialog.btn_next.onClick.Invoke();
            dialog.btn_next.onClick.Invoke();
            Assert.Equal(("4", "t4"), (dialog.img_main.sprite.name, dialog.txtTitle.text));
            // On the last page Next stays visible, because pressing it there closes the card.
            Assert.Equal((true, true), (dialog.btn_previous.gameObject.activeSelf, dialog.btn_next.gameObject.activeSelf));
            dialog.btn_previous.onClick.Invoke();
            Assert.Equal("3", dialog.img_main.sprite.name);
            dialog.btn_next.onClick.Invoke();
            // These presses go from page 3 back to page 4 and then close the card.
            dialog.btn_next.onClick.Invoke();

            Assert.Equal((false, 1), (dialog.gameObject.activeSelf, closed));
            // After closing, LoadOrGetAB returns a different object, which shows that the old
            // bundle was released when the card closed.
            Assert.NotSame(bundle, myPage.LoadOrGetAB("sprite_tutorial_phase1"));
            myPage.ShowDialog<TutorialPhase1Dialog>();
            // Showing the card again starts it at the first page.
            Assert.Equal("t2", dialog.txtTitle.text);
            // Hiding the object directly does not run onTutorialClose; only Next on the last page
            // does, so closed stays 1.
            dialog.gameObject.SetActive(false);
            Assert.Equal(1, closed);
        }

        [Fact]
        public void TUT10_NoviceWalkthroughGreetsThePlayerByNameAndClosesAfterThreeSteps()
        {
            var myPage = Start();
            var dialog = myPage.ShowNoviceBeginDialog();
            int complete = 0;
            dialog.onComplete = () => complete++;

            Assert.Contains("<color=red>\u201dテストプレイヤー\u201d</color>", dialog.txtMsg.text);
            dialog.btn_next.onClick.Invoke();
            Assert.StartsWith("ぇ？", dialog.txtMsg.text);
            dialog.btn_next.onClick.Invoke();
            Assert.Equal("細かいことは気にせず、ココネ育成始めてこー", dialog.txtMsg.text);
            Assert.Equal(0, complete);
            dialog.btn_next.onClick.Invoke();

            Assert.Equal((false, 1), (dialog.gameObject.activeSelf, complete));
            // Calling the method again returns the same instance and greets the player again.
            Assert.Same(dialog, myPage.ShowNoviceBeginDialog());
            Assert.Contains("テストプレイヤー", dialog.txtMsg.text);
        }

        [Fact]
        public void TUT3_SeedBedTutorialShowsItsCardOnTheFirstStart()
        {
            var myPage = Start(SeedBedPages.Register);

            AssertTutorial(myPage, 0, 1, "育成方法(苗床)", "1");
        }

        [Fact]
        public void TUT4_HomeTutorialShowsThreeCardsOnTheFirstVisit()
        {
            // Only the seedbed tutorial is marked seen, so the home set of three cards is expected
            // with mode 2.
            var myPage = Start(MyPageRoot.Home, () => Seen(c => c.TutorialNaedoko(true)));

            var card = AssertTutorial(myPage, 0, 2, "Pretty Plantって?", "2", "3", "4");
            card.btn_next.onClick.Invoke();
            Assert.Equal("育成方法(プランター)", card.txtTitle.text);
        }

        [Fact]
        public void TUT5_IllnessTutorialShowsWhenTheCurrentPlantIsIll()
        {
            // The current plant is set to id 2 in server state before MyPage starts, so the loaded
            // player info carries it.
            Server.State["player_info"]["CurrentPlantID"] = 2;
            var myPage = Start(MyPageRoot.Home, () => Seen(c => c.TutorialNaedoko(true), c => c.TutorialMypage()));

            AssertTutorial(myPage, 0, 3, "病気になっちゃった?!", "9");
        }

        [Fact]
        public void TUT6_DepotTutorialLocksInputUntilItsCardShows()
        {
            var myPage = Start(MyPageRoot.Home, DepotPages.Register);
            float opened = Time.time;

            myPage.ShowPage<DepotTop>();

            // Input is locked right after the page opens, before the card shows.
            Assert.False(myPage.GetComponentInChildren<GraphicRaycaster>().enabled);
            AssertTutorial(myPage, opened, 4, "保管庫って?", "7");
        }

        [Fact]
        public void TUT7_CoconetTutorialShowsOnTheFirstVisitOnly()
        {
            var myPage = Start(AccountPages.Register);
            float opened = Time.time;

            var page = myPage.ShowPage<Coconet>();

            AssertTutorial(myPage, opened, 6, "ココネットって?", "8").gameObject.SetActive(false);
            page.gameObject.SetActive(false);
            page.gameObject.SetActive(true);
            // Waiting longer than the one-second lock after the page is shown again still leaves a
            // single tutorial request, so the card does not come back once seen.
            StandIn.RunSeconds(1.5f);
            Assert.Single(Sent("player/tutorial"));
        }

        [Fact]
        public void TUT8_MemorialTutorialShowsItsCard()
        {
            var myPage = Start(MyPageRoot.Home, DepotPages.Register);
            float opened = Time.time;

            myPage.ShowPage<Memorial>();

            AssertTutorial(myPage, opened, 7, "メモリアルって?", "6");
        }

        [Fact]
        public void TUT9_HeartShareTutorialClosedByItsCloseButtonStartsTheRun()
        {
            Server.State["planter_list"][0]["target_type"] = 3;
            var myPage = Start(CommunicationPage.Register, MyPageRoot.Home);
            // Queues values for the page's random draws, so the run that starts after the card
            // closes does not vary between runs.
            MyPageRoot.NextRandom(3, 0, 1);
            float opened = Time.time;

            var page = myPage.ShowPage<Communication>();

            var card = AssertTutorial(myPage, opened, 8, "ハートシェアって？", "5");
            StandIn.RunSeconds(2);
            // With the card still open after two more seconds, no effect has started yet.
            Assert.Empty(page.GetComponentsInChildren<CommunicationEffect>());
            card.btnClose.onClick.Invoke();
            RunUntil(() => page.GetComponentsInChildren<CommunicationEffect>().Any());
        }

        [Fact]
        public void TUT10_HomeWalkthroughLocksTheSwitchButtonAndGivesItBackWhenItCloses()
        {
            var myPage = Start(MyPageRoot.Home);
            var switchButton = myPage.GetPage<HomeMyPage>().switchButton;
            var walkthrough = Live<MyPageBeginDialog>("MyPageBeginDlg");

            walkthrough.gameObject.SetActive(true);
            Assert.False(switchButton.GetComponent<Button>().enabled);
            // While the walkthrough is shown, the switch button is disabled and tinted grey at
            // 200/255 on each channel; hiding the walkthrough restores both.
            Assert.Equal(new Color(200f / 255f, 200f / 255f, 200f / 255f), switchButton.GetComponent<Image>().color);
            walkthrough.gameObject.SetActive(false);

            Assert.True(switchButton.GetComponent<Button>().enabled);
            Assert.Equal(Color.white, switchButton.GetComponent<Image>().color);
        }

        [Fact]
        public void DebugGuiDrawsNothingAndDoesNotThrowWhileMyPageLoads()
        {
            // MyPage is added to a bare GameObject without Start, so OnGUI runs before anything is
            // loaded.
            var myPage = new GameObject("MyPage").AddComponent<FenteLio.MyPage>();
            StandIn.Logs.Clear();

            // SendMessage calls OnGUI directly; the check is that it logs no ERROR line.
            myPage.SendMessage("OnGUI");

            Assert.DoesNotContain(StandIn.Logs, l => l.StartsWith("ERROR"));
        }

        [Fact]
        public void CutInShowsTheIllustrationThenRunsItsActionAndHidesWhenItsTweenCompletes()
        {
            var myPage = Start();
            var cutIn = SingleMonoBehaviour<GameInitialization>.GetInstance().cutIn;
            int done = 0;

            // Action type 8 is cast from an int; the cut-in shows the same illustration sprite
            // that DLG10 checks.
            myPage.PlayIllustration((CharacterAcitonType)8, () => done++);
            Assert.True(cutIn.gameObject.activeSelf);
            Assert.Equal("ilseed_1_1", cutIn.img_cutin.sprite.name);

            // The action runs once when the cut-in's tween completes, and the cut-in is hidden by
            // then.
            RunUntil(() => done == 1);
            Assert.False(cutIn.gameObject.activeSelf);
        }
    }
}
