/*
 * Drives the seed-bed page (Naedoko) and the planter carousel (CarouselUI) through their UI
 * against a scripted server whose JSON lives in Server.State. Helpers edit that JSON before a page
 * opens to shape its first render. Edits made just before a Send stand for what the server holds
 * once the call is handled, and the test then checks the page against them. Send also pins which
 * request body went out. Buttons are fired with Press or MyPageRoot.Click, and time is advanced
 * with RunUntil or StandIn so animations and timers can settle before the assertions.
 */
using System;
using System.Linq;
using FenteLio;
using Prefabs;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Bed and planter arrays are indexed from zero here, while the ids the page sends are one
    /// higher, as the asserted bodies show: bed index 3 goes out as "id":4.
    /// </summary>
    public class SeedBedTests : GameTest
    {
        /// <summary>
        /// Bed "time" fields hold an absolute Unix second, so Now + 125 means 125 seconds remain.
        /// </summary>
        private static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        // calls still out come back before the server stops
        private FenteLio.MyPage Start(bool bedTutorialSeen = true, bool shop = false, bool home = false)
        {
            SeedBedPages.Register();
            MyPageRoot.SignIn();
            if (home) MyPageRoot.Home();
            else if (bedTutorialSeen) MyPageRoot.Shared().GetComponent<LocalDataCacheManager>().TutorialNaedoko(true);
            return shop ? MyPageRoot.Shop() : MyPageRoot.Start();
        }

        /// <summary>
        /// Uses the defaults: tutorial seen, start page, then the bed page shown on top.
        /// </summary>
        private Naedoko OpenBed() => Start().ShowPage<Naedoko>();

        /// <summary>
        /// Returns the live token inside Server.State, so assignments through it change what the
        /// server holds. An index past the array end throws from the JArray indexer.
        /// </summary>
        private JToken Bed(int i) => Server.State["seedbed_list"][i];

        private JToken Planter(int i) => Server.State["planter_list"][i];

        /// <summary>
        /// Writes the same value to bed and bed_seed. Status values the tests rely on: -1 shows
        /// notOpen, 0 empty, 1 a corm, 2 a seedling. BED11 and BED6 show these.
        /// </summary>
        private void SetBed(int i, int status, int bed, long time = 0)
        {
            Bed(i)["status"] = status;
            Bed(i)["bed"] = bed;
            Bed(i)["bed_seed"] = bed;
            Bed(i)["time"] = time;
        }

        /// <summary>
        /// Needs at least five values, mapped in order to water1..water5. Fewer throw
        /// IndexOutOfRangeException, and extras are ignored.
        /// </summary>
        private static JObject Water(params int[] w) => JObject.FromObject(new { water1 = w[0], water2 = w[1], water3 = w[2], water4 = w[3], water5 = w[4] });

        /// <summary>
        /// Replaces the whole stock object. These counts feed the nectar buttons' "Left" labels and
        /// cap their sliders.
        /// </summary>
        private void Stock(params int[] w) => Server.State["player_basicwater"] = Water(w);

        // acts, then runs frames until the reply on path has been handled
        private void Send(string path, Action act)
        {
            // Counted before acting, so a call already logged on this path cannot end the wait
            // early.
            int before = Sent(path).Length;
            act();
            var loading = SingleMonoBehaviour<GameInitialization>.GetInstance().shortLoadingMediator.gameObject;
            // Waits for both a new request on the path and the short-loading overlay to be hidden,
            // so the reply has been applied before the caller asserts.
            RunUntil(() => Sent(path).Length > before && !On(loading));
        }

        /// <summary>
        /// activeSelf ignores the parents, so a child can read as on while its hierarchy is hidden.
        /// Next checks activeInHierarchy for that reason.
        /// </summary>
        private static bool On(Component c) => c.gameObject.activeSelf;

        private static bool On(GameObject g) => g.activeSelf;

        /// <summary>
        /// Button.onClick.Invoke fires the listeners even when the button is not interactable, so
        /// tests check a button's enabled flag rather than pressing it to prove it is locked.
        /// </summary>
        private static void Press(Component c) => c.GetComponent<Button>().onClick.Invoke();

        private static bool Playing(Component c) => c.GetComponent<Animation>().isPlaying;

        /// <summary>
        /// FindChild accepts a slash path, as in "Item/txt_content" used on sale results.
        /// </summary>
        private static Text Label(Component parent, string child) => parent.transform.FindChild(child).GetComponent<Text>();

        [Fact]
        public void BED1_FirstStartOpensTheBedWithLevelSolStockAndBeds()
        {
            var myPage = Start(bedTutorialSeen: false);
            var page = myPage.GetPage<Naedoko>();

            Assert.True(page.gameObject.activeInHierarchy);
            Assert.Equal("苗床レベル\r\n<size=54>1</size>", page.txt_level.text);
            Assert.Equal("5000", page.txt_coin.text);
            Assert.Equal(new[] { "10", "5", "3", "2", "1" }, page.ccnektls.Select(b => Label(b, "Left").text));
            Assert.Equal("50", page.txt_maxCCNEKTL.text);
            // Default beds: index 0 holds a corm, 1 a seedling, 2 is empty.
            Assert.True(On(page.items[0].corm) && On(page.items[1].seed) && On(page.items[2].empty));
            // Reads the first AudioSource on the page object, which carries the background music.
            Assert.Equal("BGM_001", myPage.GetComponents<AudioSource>()[0].clip.name);
        }

        [Fact]
        public void BED2_TimersCountDownToARedZero()
        {
            SetBed(2, 1, 2, Now + 125);
            var page = OpenBed();
            // One frame lets the timer text refresh. 125 seconds shows as 02:05, and the pattern
            // accepts 02:00 to 02:19 so a slow frame still passes.
            StandIn.RunFrame();

            Assert.Matches("^02:[01][0-9]$", page.items[2].txt_time.text);
            // Bed 0 keeps its stored time, which the page shows as run out: 00:00 in the red
            // colour with the timeover image.
            Assert.Equal("00:00", page.items[0].txt_time.text);
            Assert.True(On(page.items[0].img_timeover));
            Assert.Equal(new Color(1f, 94 / 255f, 94 / 255f), page.items[0].txt_time.color);
            Assert.Equal("4", page.txt_item_count.text);
        }

        /// <summary>
        /// Clicking a nectar button opens its sub slider. The value may be clamped to the stock,
        /// and pressing the mask commits the amount and closes it.
        /// </summary>
        private static void Mix(Naedoko page, int id, float drag)
        {
            MyPageRoot.Click(page.ccnektls[id].gameObject);
            page.subSlider.value = drag;
            Press(page.img_mask);
        }

        [Fact]
        public void BED3_SliderIsCappedByStockAndConfirmWaitsForTheMinimum()
        {
            Stock(20, 10, 0, 0, 0);
            var page = OpenBed();

            MyPageRoot.Click(page.ccnektls[0].gameObject);
            Assert.True(On(page.subSlider) && On(page.img_mask));
            // While the slider is open, the tapped button is reparented under the mask.
            Assert.Same(page.img_mask.transform, page.ccnektls[0].transform.parent);
            Assert.Equal("nectar_1", page.img_subslider.sprite.name);
            page.subSlider.value = 25;
            // 25 is asked for but the stock is 20, so the slider clamps to 20.
            Assert.Equal(20f, page.subSlider.value);
            // The "Left" label shows stock minus the slider value, 20 - 20 = 0, while the slider
            // is open.
            Assert.Equal("0", Label(page.ccnektls[0], "Left").text);
            page.subSlider.value = 12;
            Press(page.img_mask);

            Assert.False(On(page.img_mask));
            // 12 of a 30 scale gives a fill of 0.4. The mask width follows as 800 × 0.4 = 320.
            Assert.Equal(12 / 30f, page.slider.img_colors[0].fillAmount, 3);
            Assert.Equal(800 * 12 / 30f, page.slider.rect_mask.sizeDelta.x, 1);
            Assert.False(page.btn_confirm.enabled);
            Mix(page, 1, 3);
            // Fills stack: colour 1's bar ends at the running total 12 + 3 = 15, so 15 / 30 = 0.5.
            // Confirm turns on at this total but was off at 12.
            Assert.Equal(15 / 30f, page.slider.img_colors[1].fillAmount, 3);
            Assert.True(page.btn_confirm.enabled);
        }

        [Theory]
        [InlineData(new[] { 0, 0, 0, 0, 0 }, "", false)]
        [InlineData(new[] { 7, 0, 0, 0, 0 }, "10", false)]
        [InlineData(new[] { 7, 0, 4, 0, 0 }, "30", true)]
        [InlineData(new[] { 7, 1, 4, 0, 0 }, "30", true)]
        [InlineData(new[] { 7, 1, 4, 2, 0 }, "40", true)]
        [InlineData(new[] { 7, 1, 4, 2, 9 }, "50", true)]
        public void BED3_ColoursHeldSetTheCap(int[] stock, string cap, bool tappable)
        {
            Stock(stock);
            var page = OpenBed();

            Assert.Equal(cap, page.txt_maxCCNEKTL.text);
            for (int i = 0; i < 5; i++)
            {
                // A button is enabled only when its colour is held and the row is tappable.
                // Holding only the first colour, or none, leaves every button off.
                Assert.Equal(tappable && stock[i] > 0, page.ccnektls[i].enabled);
                // A held colour's right label reads "/200", an unheld one "0".
                Assert.Equal(stock[i] > 0 ? "/200" : "0", Label(page.ccnektls[i], "Right").text);
            }
        }

        [Fact]
        public void BED3_NoEmptyBedNoNectar()
        {
            // Turns the only empty bed into a seedling, so no bed can take nectar and every button
            // stays off.
            SetBed(2, 2, 3);
            var page = OpenBed();

            Assert.All(page.ccnektls, b => Assert.False(b.enabled));
        }

        [Fact]
        public void BED4_TapMovesTheEmptyBedSelection()
        {
            SetBed(3, 0, 0);
            var page = OpenBed();
            // The first empty bed, index 2, starts selected.
            Assert.True(On(page.items[2].img_emptyselect));

            Press(page.items[3].btn_empty);

            Assert.False(On(page.items[2].img_emptyselect));
            Assert.True(On(page.items[3].img_emptyselect));
        }

        [Fact]
        public void BED5_ConfirmPlantsTheMixWithACloud()
        {
            Stock(20, 10, 0, 0, 0);
            SetBed(3, 0, 0);
            var page = OpenBed();
            Press(page.items[3].btn_empty);
            Mix(page, 0, 12);
            Mix(page, 1, 4);
            // This state and the stock below come after the mix, so they stand for what the server
            // holds once the plant call is handled.
            SetBed(3, 1, 2, Now + 600);
            Stock(8, 6, 0, 0, 0);

            Send("seedbed/plant", () => Press(page.btn_confirm));

            // Bed index 3 goes out as id 4, and item lists the five colour amounts in order,
            // joined by commas.
            Assert.Equal("{\"id\":4,\"item\":\"12,4,0,0,0\"}", Sent("seedbed/plant").Single());
            Assert.True(On(page.items[3].corm));
            Assert.Equal("8", Label(page.ccnektls[0], "Left").text);
            var cell = page.items[3].transform;
            // The cloud is added as the cell's last child.
            Assert.Equal("cloud", cell.GetChild(cell.childCount - 1).name);
            Assert.True(Playing(page.items[3]));
        }

        [Fact]
        public void BED5_ErrorReplyLeavesTheBedEmpty()
        {
            Stock(20, 10, 0, 0, 0);
            var page = OpenBed();
            // Without a SetBed, the selected empty bed is index 2, hence id 3 in the body below.
            Mix(page, 0, 15);
            // The next plant call answers with error code "1003" instead of a reply.
            Server.FailNext("seedbed/plant", "1003");

            Send("seedbed/plant", () => Press(page.btn_confirm));

            Assert.Equal("{\"id\":3,\"item\":\"15,0,0,0,0\"}", Sent("seedbed/plant").Single());
            var common = SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog;
            Assert.True(On(common) && common.txtTitle.text == LanguageJP.NET_ERROR_TITLE);
            // After the failed call, the bed keeps its empty cell and the SE_006 sound is not
            // logged.
            Assert.True(On(page.items[2].empty));
            Assert.False(Logged("SE_006"));
        }

        // presses the walkthrough's Next button times times, each once it shows; then it waits on the bed
        private static void Next(NaedokoBeginDialog walkthrough, int times)
        {
            for (int i = 0; i < times; i++)
            {
                RunUntil(() => walkthrough.btn_next.gameObject.activeInHierarchy);
                Press(walkthrough.btn_next);
            }
            // After the last press the button must be gone, meaning the walkthrough now waits on
            // the bed itself.
            Assert.False(walkthrough.btn_next.gameObject.activeInHierarchy);
        }

        // The seed-bed walkthrough on a first bed: its Next button, then the bed's own taps and dialogs lead it on.
        [Fact]
        public void TUT10_SeedBedWalkthroughRunsFromItsFirstStepToItsEnd()
        {
            SetBed(0, 0, 0);
            Stock(20, 10, 0, 0, 0);
            // Planter 0 with target_type 0 is the free planter the transplant step needs, as in
            // BED7.
            Planter(0)["target_type"] = 0;
            // Registers the home page so the walkthrough's closing menu tap can land on the
            // my-page.
            HomePage.Register();
            var page = OpenBed();
            var walkthrough = Game.ShowNaedokoBeginDialog();
            var steps = Novice.GetInstance().steps;
            // Local wrapper binds this walkthrough, so each call below only gives the count.
            void Next(int times) => SeedBedTests.Next(walkthrough, times);

            Assert.True(On(walkthrough));
            Next(6);
            MyPageRoot.Click(page.ccnektls[0].gameObject);
            page.subSlider.value = 10;
            RunUntil(() => On(walkthrough.frame5));
            Press(walkthrough.frame5.GetComponentInChildren<Button>());
            // Stands for the reply state: bed 0 now grows a corm.
            SetBed(0, 1, 2, Now + 600);
            Send("seedbed/plant", () => Press(page.btn_confirm));
            // The body carries 10 of the second colour too, although the test only moved the first
            // slider.
            Assert.Equal("{\"id\":1,\"item\":\"10,10,0,0,0\"}", Sent("seedbed/plant").Single());

            Next(6);
            Press(page.items[0].img_cormback);
            // A past end time before the item call makes the reply show the corm as ready.
            Bed(0)["time"] = Now - 60;
            Send("seedbed/item", () => Press(Game.GetDialog<ItemUseDialog>().btnYes));
            // Status 2 lets the corm icon's tap send the evolution call.
            SetBed(0, 2, 1);
            Send("seedbed/evolution", () => Press(page.items[0].img_cormicon));
            Next(2);
            Press(page.items[0].img_seed);
            SetBed(0, 0, 0);
            Send("seedbed/transplant", () => Press(Game.GetDialog<PlantMoveDialog>().btnYes));
            Press(page.GetComponentInChildren<MenuButton>(true));
            Assert.True(page.GetComponentInChildren<MenuButton>(true).isShow);
            // The final menu tap waits until frame11's mask is shown.
            RunUntil(() => On(walkthrough.frame11.transform.FindChild("img_mask")));
            Press(page.GetComponentInChildren<Menu>(true).GetComponentsInChildren<Button>(true)[0]);

            Assert.True(On(Game.GetPage<common.mypage.mypage.MyPage>()));
            Assert.False(On(walkthrough));
            // Novice's steps array must read exactly 0,1,1,1 after the walkthrough ends.
            Assert.Equal(new[] { 0, 1, 1, 1 }, steps);
            // The item dialog's No button is enabled again once the walkthrough is over.
            Assert.True(Game.GetDialog<ItemUseDialog>().btnNo.enabled);
        }

        // Closed while it waits on the bed and opened again, the walkthrough moves one step per tap, and at step 20 its
        // frame blocks taps again though step 18 came twice.
        [Fact]
        public void TUT10_SeedBedWalkthroughOpenedAgainMovesOneStepPerTap()
        {
            SetBed(0, 0, 0);
            Stock(20, 10, 0, 0, 0);
            var page = OpenBed();
            var walkthrough = Game.ShowNaedokoBeginDialog();
            void ToStep9()
            {
                Next(walkthrough, 6);
                MyPageRoot.Click(page.ccnektls[0].gameObject);
                page.subSlider.value = 10;
                RunUntil(() => On(walkthrough.frame5));
                Press(walkthrough.frame5.GetComponentInChildren<Button>());
            }
            ToStep9();
            // Rewinds to step 2 before closing, so the reopened walkthrough starts from there.
            walkthrough.SetStep(2);
            Press(walkthrough.btnClose);

            // Reopening returns the same dialog object rather than a new one.
            Assert.Same(walkthrough, Game.ShowNaedokoBeginDialog());
            ToStep9();
            Assert.True(On(walkthrough.frame6));
            SetBed(0, 1, 2, Now + 600);
            Send("seedbed/plant", () => Press(page.btn_confirm));
            RunUntil(() => On(walkthrough.container_msg_panel));
            Assert.StartsWith("それじゃ、まずは「赤」の", walkthrough.txtMsg.text);
            walkthrough.SetStep(2);
            Next(walkthrough, 2);
            // Every CanvasGroup on frame9 must block raycasts.
            Assert.All(walkthrough.frame9.GetComponents<CanvasGroup>(), g => Assert.True(g.blocksRaycasts));
        }

        [Fact]
        public void BED6_ReadyCormEvolves()
        {
            var page = OpenBed();
            // Set after the page opened, so the page still shows its default cell and this state
            // only feeds the reply.
            SetBed(0, 2, 1);

            Send("seedbed/evolution", () => Press(page.items[0].img_cormicon));

            Assert.Equal("{\"id\":1}", Sent("seedbed/evolution").Single());
            Assert.True(On(page.items[0].seed) && Playing(page.items[0]));
        }

        [Fact]
        public void BED6_GrowingCormTakesKokoyu()
        {
            SetBed(2, 1, 2, Now + 600);
            var page = OpenBed();

            Press(page.items[2].img_cormback);
            var dialog = Game.GetDialog<ItemUseDialog>();
            Assert.Equal("ココユ使用", dialog.txtTitle.text);
            // Four of the item are held, the same count BED2 reads from the page.
            Assert.Equal("X4", dialog.txt_item_num.text);
            // Past end time before the call, so the handled reply shows the corm as done without
            // an evolution call.
            Bed(2)["time"] = Now - 60;
            Send("seedbed/item", () => Press(dialog.btnYes));

            // mode 1 marks the item use. The shower in BED9 sends mode 2 with id 0.
            Assert.Equal("{\"id\":3,\"mode\":1}", Sent("seedbed/item").Single());
            Assert.Empty(Sent("seedbed/evolution"));
            Assert.Equal("00:00", page.items[2].txt_time.text);
        }

        [Fact]
        public void BED7_SeedlingMovesToAFreePlanter()
        {
            Planter(0)["target_type"] = 0;
            var page = OpenBed();

            Press(page.items[1].img_seed);
            var dialog = Game.GetDialog<PlantMoveDialog>();
            Assert.True(On(dialog));
            Assert.Equal("このタネコをプランターにうつします。よろしいですか？", dialog.txtMsg.text);
            Assert.Equal("common_seed_2_icon", dialog.img_head.sprite.name);
            // Reply state: bed index 1 becomes empty after the transplant.
            SetBed(1, 0, 0);
            Send("seedbed/transplant", () => Press(dialog.btnYes));

            Assert.Equal("{\"id\":2}", Sent("seedbed/transplant").Single());
            Assert.True(On(page.items[1].empty));
        }

        [Theory]
        [InlineData(1)]
        [InlineData(-1)]
        public void BED7_F27_UnopenedPlanterIsNotFree(int lastType)
        {
            // Changing only the last planter's type to 1 or -1 leaves no free planter. The
            // seedling tap then plays the cell's animation instead of opening the move dialog.
            Planter(3)["target_type"] = lastType;
            var page = OpenBed();

            Press(page.items[1].img_seed);

            Assert.False(On(Game.GetDialog<PlantMoveDialog>()));
            Assert.True(Playing(page.items[1]));
        }

        private static void Tap(NaedokoItem item) => Press(item.img_seed);

        [Fact]
        public void BED8_SellsTheChosenSeedling()
        {
            SetBed(2, 2, 3);
            var page = OpenBed();

            // The first press enters sell mode. After choosing, the second press opens the confirm
            // dialog.
            Press(page.btn_sell);
            Assert.True(On(page.img_mask) && On(page.txt_sale));
            Tap(page.items[1]);
            Assert.True(On(page.items[1].img_seedselect) && On(page.sell));
            Press(page.btn_sell);
            var dialog = Game.GetDialog<PlantSaleDialog>();
            Assert.StartsWith("タネコを出荷します。", dialog.txtMsg.text);
            SetBed(1, 0, 0);
            // The sale reply carries this stock. Its water1 value of 3 is what the first result
            // row shows.
            Server.SetApiInfo("seedbed/sale", new JObject { ["player_basicwater"] = Water(3, 0, 2, 0, 0) });
            Send("seedbed/sale", () => Press(dialog.btnYes));

            Assert.Equal("{\"ids\":\"2\"}", Sent("seedbed/sale").Single());
            var result = Game.GetDialog<SaleResultDialog>();
            Assert.Equal("<color=#FF5E5E>3ml</color> 獲得しました。", Label(result.items[0], "Item/txt_content").text);
            Assert.False(On(page.img_mask));
            Assert.True(On(page.items[1].empty));
        }

        [Fact]
        public void BED8_TwoSeedlingsSellInOneCall()
        {
            SetBed(2, 2, 3);
            var page = OpenBed();

            Press(page.btn_sell);
            Tap(page.items[1]);
            Tap(page.items[2]);
            Press(page.btn_sell);
            Send("seedbed/sale", () => Press(Game.GetDialog<PlantSaleDialog>().btnYes));

            // ids are joined in the order the seedlings were tapped.
            Assert.Equal("{\"ids\":\"2,3\"}", Sent("seedbed/sale").Single());
            Assert.True(On(Game.GetDialog<SaleResultDialog>()));
        }

        [Fact]
        public void BED8_NothingChosenOrMaskClosedSellsNothing()
        {
            SetBed(2, 2, 3);
            var page = OpenBed();
            var sellParent = page.btn_sell.transform.parent;

            Press(page.btn_sell);
            Tap(page.items[1]);
            Tap(page.items[2]);
            // Tapping a chosen seedling again unchooses it. Unchoosing the last one hides the sell
            // panel and puts the sell button back under its first parent.
            Tap(page.items[2]);
            Assert.True(On(page.sell));
            Tap(page.items[1]);
            Assert.False(On(page.sell));
            Assert.Same(sellParent, page.btn_sell.transform.parent);
            // With nothing chosen, the sell button opens no dialog.
            Press(page.btn_sell);
            Assert.False(On(Game.GetDialog<PlantSaleDialog>()));
            Tap(page.items[1]);
            // Closing the mask clears the choice and leaves sell mode without any sale call.
            Press(page.btn_closemask);

            Assert.False(On(page.img_mask) || On(page.txt_sale) || On(page.items[1].img_seedselect));
            Assert.Empty(Sent("seedbed/sale"));
        }

        [Fact]
        public void BED9_ADS5_ShowerVideoRainsAndStartsTheWait()
        {
            SetBed(2, 1, 2, Now + 600);
            var page = OpenBed();
            // Ad handling is initialised before the shower button is pressed.
            ThirdManager.Ins.Init();

            Press(page.btn_jyoro);
            var dialog = Game.GetDialog<AdvertDialog>();
            Assert.Equal("ココ湯シャワー", dialog.txtTitle.text);
            Assert.Equal("本日の残り再生回数は1回です。", dialog.txt_msg2.text);
            Send("seedbed/item", () => Press(dialog.btnYes));

            Assert.Equal("{\"id\":0,\"mode\":2}", Sent("seedbed/item").Single());
            Assert.True(On(page.rain));
            // Right after a shower the ad interval check for kind 2 fails. Within 1.6 seconds the
            // rain object goes away.
            Assert.False(TimeUtil.CheckAdInterval(2));
            StandIn.RunSeconds(1.6f);
            Assert.False(On(page.rain));
        }

        [Fact]
        public void BED9_NoShowerWithoutAGrowingCorm()
        {
            var page = OpenBed();

            Press(page.btn_jyoro);

            // With only the default beds, the shower button opens no ad dialog.
            Assert.False(On(Game.GetDialog<AdvertDialog>()));
        }

        [Theory]
        [InlineData(false, 0)]
        [InlineData(true, 2)]
        public void BED10_ShopLinks(bool lockedBed, int tab)
        {
            // Locks bed 2. Its btn_notopen leads to shop tab 2, while the coin button leads to tab
            // 0.
            SetBed(2, -1, 0);
            var page = Start(shop: true).ShowPage<Naedoko>();

            Press(lockedBed ? page.items[2].notOpen.transform.FindChild("btn_notopen") : page.btn_coin.transform);

            var shop = Game.GetPage<Shop>();
            Assert.True(On(shop) && !On(page));
            Assert.True(shop.shopToggleList[tab].toggle.isOn);
        }

        [Fact]
        public void BED11_BedCellStates()
        {
            SetBed(2, -1, 0);
            SetBed(3, 0, 0);
            var page = OpenBed();

            // Single throws unless exactly one of the four state children is on.
            string State(NaedokoItem i) => new[] { i.seed, i.corm, i.empty, i.notOpen }.Single(On).name;
            Assert.Equal(new[] { "corm", "seed", "btn_notOpen", "empty" }, page.items.Select(State));
            Assert.False(Playing(page.items[1]));

            // With the default planters no seedling can move, so the tap only plays the animation.
            Tap(page.items[1]);

            Assert.True(Playing(page.items[1]));
        }

        [Fact]
        public void BED12_NumberBubble()
        {
            var page = OpenBed();
            var bubble = page.subSlider.GetComponent<NaedokoSlider>();
            MyPageRoot.Click(page.ccnektls[0].gameObject);

            // The number bubble shows on pointer down and hides on pointer up.
            MyPageRoot.Pointer(page.subSlider, ExecuteEvents.pointerDownHandler);
            Assert.True(On(bubble.sliderObj));
            MyPageRoot.Pointer(page.subSlider, ExecuteEvents.pointerUpHandler);
            Assert.False(On(bubble.sliderObj));
        }

        private CarouselUI OpenCarousel(int current, bool shop = false)
        {
            // Sets the front planter before signing in. The home path skips the bed tutorial flag.
            Server.State["player_info"]["CurrentPlantID"] = current;
            return Start(shop: shop, home: true).ShowPage<CarouselUI>();
        }

        private static FenteLio.MyPage Game => FenteLio.MyPage.GetInstance();

        private static CarouselItem Slot(CarouselUI page, int i) => page.carousels[i].GetComponent<CarouselItem>();

        /// <summary>
        /// 1.1 seconds lets the turn finish. CAR2 shows the arrows and back button disabled until
        /// then.
        /// </summary>
        private static void Turn(CarouselUI page, Button button)
        {
            Press(button);
            StandIn.RunSeconds(1.1f);
        }

        [Fact]
        public void CAR1_CurrentPlanterInFrontWithItsPanel()
        {
            ((JArray)Server.State["planter_list"]).RemoveAt(3);
            var page = OpenCarousel(1);
            var info = page.carouselInformation;

            // The front planter sits at (0, -300, 0) with scale 0.8.
            Assert.Equal(new Vector3(0, -300, 0), page.carousels[1].localPosition);
            Assert.Equal(Vector3.one * 0.8f, page.carousels[1].localScale);
            Assert.Equal(new[] { "22", "70", "元気", "プランターレベル", "4", "60%" },
                new[] { info.temperature, info.water, info.status, info.txt_soiltitle, info.soil, info.heart.text }.Select(t => t.text));
            Assert.Equal("解放", Slot(page, 3).txt_open.text);
        }

        [Fact]
        public void CAR2_TurnAndIllVoice()
        {
            var page = OpenCarousel(0);

            // Left from index 0 wraps to index 3. A second left brings index 2 to the front.
            Press(page.left);
            Assert.True(Logged("SE_005"));
            Assert.False(page.left.enabled || page.right.enabled || page.btn_back.enabled);
            StandIn.RunSeconds(1.1f);
            Assert.True(page.left.enabled && page.right.enabled && page.btn_back.enabled);
            Assert.Equal("睡眠中", page.carouselInformation.status.text);
            // The illness voice is logged only once the ill planter reaches the front.
            Assert.False(Logged("PlayVoice:35|13"));

            Turn(page, page.left);

            Assert.Equal(new Vector3(0, -300, 0), page.carousels[2].localPosition);
            Assert.Equal("病気中", page.carouselInformation.status.text);
            Assert.True(Logged("PlayVoice:35|13"));
        }

        [Fact]
        public void CAR3_F8_SlotStates()
        {
            // Each planter gets one state, matching the names below: type 0 empty, status 1 ill,
            // status 2 sleeping, type -1 unopened.
            Planter(0)["target_type"] = 0;
            Planter(2)["status"] = 2;
            Planter(3)["target_type"] = -1;
            Planter(1)["status"] = 1;
            var page = OpenCarousel(1);
            CarouselItem empty = Slot(page, 0), ill = Slot(page, 1), sleeping = Slot(page, 2), unopened = Slot(page, 3);

            Assert.Equal(("苗床", "このプランターには\nココネがいません"), (empty.txt_open.text, empty.txt_open_desc.text));
            Assert.False(On(empty.btn_character));
            Assert.True(On(ill.img_ill) && On(ill.btn_character) && !On(ill.sleep));
            Assert.Equal("planter_color_2", ill.btn_base.GetComponent<Image>().sprite.name);
            Assert.True(On(sleeping.sleep) && !On(sleeping.btn_character) && !On(sleeping.img_shadow) && !On(sleeping.img_ill));
            Assert.Equal(("解放", "このプランターは\nまだ未開放です"), (unopened.txt_open.text, unopened.txt_open_desc.text));
            Assert.True(On(unopened.btn_open) && !On(unopened.sleep));
            Assert.Equal("planter_color_0", unopened.btn_base.GetComponent<Image>().sprite.name);
        }

        [Theory]
        [InlineData(0, "Naedoko")]
        [InlineData(-1, "Shop")]
        [InlineData(null, "Shop")]
        public void CAR4_F27_OpenLeadsToBedOrShop(int? type, string shown)
        {
            // null removes the planter instead of setting a type. Both null and -1 send the open
            // button to shop tab 2, while 0 opens the bed page.
            if (type == null) ((JArray)Server.State["planter_list"]).RemoveAt(3);
            else Planter(3)["target_type"] = type.Value;
            var page = OpenCarousel(0, shop: true);

            Press(Slot(page, 3).btn_open);

            Assert.Equal(shown == "Naedoko", On(Game.GetPage<Naedoko>()));
            Assert.Equal(shown == "Shop", On(Game.GetPage<Shop>()));
            if (shown == "Shop") Assert.True(Game.GetPage<Shop>().shopToggleList[2].toggle.isOn);
        }

        [Fact]
        public void CAR4_CharacterBecomesCurrent()
        {
            var page = OpenCarousel(0);
            Turn(page, page.right);

            Press(Slot(page, 1).btn_character);

            // After one right turn slot 1 is in front. Its character becomes current and the
            // my-page is queued last.
            Assert.Equal(1, Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID);
            Assert.IsType<common.mypage.mypage.MyPage>(Game.pageQueue.Last());
        }

        [Theory]
        [InlineData(3, 0, false, true, true)]
        [InlineData(1, 0, false, true, false)]
        [InlineData(3, 1, false, false, false)]
        [InlineData(3, 0, true, false, false)]
        public void CAR5_PanelLocks(int type, int status, bool favourite, bool sell, bool keep)
        {
            Planter(3)["target_type"] = type;
            Planter(3)["status"] = status;
            // Favourites are stored as a JSON array by planter position. The 1 at index 3 marks
            // the front planter.
            if (favourite) PlayerPrefs.SetString("favorite", "{\"data\":[0,0,0,1]}");
            var info = OpenCarousel(3).carouselInformation;

            Assert.Equal(sell, info.output.enabled);
            Assert.Equal(keep, info.keep.enabled);
            Assert.Equal(favourite ? "favorite_on" : "favorite_off", info.btn_favorite.transform.FindChild("btn_icon").GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void CAR6_FavouriteToggles()
        {
            Planter(3)["status"] = 0;
            var info = OpenCarousel(3).carouselInformation;

            // Each press flips index 3 in the stored array and locks or unlocks sell and keep to
            // match.
            Press(info.btn_favorite);
            Assert.Equal("{\"data\":[0,0,0,1]}", PlayerPrefs.GetString("favorite"));
            Assert.False(info.output.enabled || info.keep.enabled);
            Press(info.btn_favorite);

            Assert.Equal("{\"data\":[0,0,0,0]}", PlayerPrefs.GetString("favorite"));
            Assert.True(info.output.enabled && info.keep.enabled);
        }

        [Fact]
        public void CAR7_SellFrontPlanter()
        {
            Planter(3)["status"] = 0;
            var page = OpenCarousel(3);

            Press(page.carouselInformation.output);
            var dialog = Game.GetDialog<PlantSaleDialog>();
            Assert.StartsWith("オハナを出荷します。", dialog.txtMsg.text);
            Assert.Equal("common_flower_1_icon", dialog.img_head.sprite.name);
            Planter(3)["target_type"] = 0;
            // The reply's water2 value of 4 is what the second result row shows.
            Server.SetApiInfo("planter/sale", new JObject { ["player_basicwater"] = Water(0, 4, 0, 0, 0) });
            Send("planter/sale", () => Press(dialog.btnYes));

            Assert.Equal("{\"ids\":\"4\"}", Sent("planter/sale").Single());
            var result = Game.GetDialog<SaleResultDialog>();
            Assert.Equal("<color=#FF5E5E>4ml</color> 獲得しました。", Label(result.items[1], "Item/txt_content").text);
            // With target_type now 0, slot 3 shows the bed text for an empty planter.
            Assert.Equal("苗床", Slot(page, 3).txt_open.text);
        }

        [Fact]
        public void CAR8_KeepToDepot()
        {
            Planter(3)["status"] = 0;
            var page = OpenCarousel(3);

            Press(page.carouselInformation.keep);
            var dialog = Game.GetDialog<PlantMoveToDepotDialog>();
            Assert.Equal("保管庫", dialog.txtTitle.text);
            Assert.Equal("common_flower_1_icon", dialog.img_head.sprite.name);
            Planter(3)["target_type"] = 0;
            Send("planter/todepot", () => Press(dialog.btnYes));

            Assert.Equal("{\"id\":4}", Sent("planter/todepot").Single());
            Assert.Equal("苗床", Slot(page, 3).txt_open.text);
        }

        [Fact]
        public void CAR9_ColourChange()
        {
            var page = OpenCarousel(0);

            Press(page.carouselInformation.color);
            var dialog = Game.GetDialog<ColorChangeDialog>();
            Assert.Equal("プランター色変え", dialog.txtTitle.text);
            // The dialog opens with item 1 selected. Clicking item 3's icon moves the selection
            // there.
            Assert.True(On(dialog.items[1].transform.FindChild("img_select")));
            MyPageRoot.Click(dialog.items[3].transform.FindChild("img_icon").gameObject);
            Assert.False(On(dialog.items[1].transform.FindChild("img_select")));
            Assert.True(On(dialog.items[3].transform.FindChild("img_rang")));
            Planter(0)["color"] = 3;
            Send("planter/colorchange", () => Press(dialog.btnYes));

            Assert.Equal("{\"id\":1,\"colorid\":3}", Sent("planter/colorchange").Single());
            // The new colour id is sent, and the slot's sprite name follows it.
            Assert.Equal("planter_color_3", Slot(page, 0).btn_base.GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void CAR10_QueriesFollowTheFront()
        {
            var page = OpenCarousel(2);
            // Index 2 holds the planter with id 3. After a right turn, index 3 holds id 4.
            Assert.Equal((2, 3), (page.GetCurrentPlanterIndex(), page.GetCurrentPlanter().id));

            Turn(page, page.right);

            Assert.Equal((3, 4), (page.GetCurrentPlanterIndex(), page.GetCurrentPlanter().id));
        }

        [Fact]
        public void CAR5_F51_FullHeartPlaysNoOtherVoice()
        {
            var page = OpenCarousel(0);
            // Log count taken before the turn so only new lines are searched.
            int from = StandIn.Logs.Count;

            Turn(page, page.left);

            var heart = page.carouselInformation.heart;
            Assert.Equal("100%", heart.text.text);
            Assert.True(On(heart.starts));
            StandIn.RunFrames(2);
            // No new line may start with "ERROR" or contain the "|110</color>" voice entry.
            Assert.DoesNotContain(StandIn.Logs.Skip(from), l => l.StartsWith("ERROR") || l.Contains("|110</color>"));
        }
    }
}
