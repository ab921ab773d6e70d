using System;
using System.Collections.Generic;
using System.Linq;
using FenteLio;
using Prefabs;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using HomeMyPage = common.mypage.mypage.MyPage;

namespace Game.Tests
{
    /// <summary>
    /// Each test builds its own page. The myPage and home fields are set by Open, and every
    /// shortcut below reads them, so none of the shortcuts may be used before Open has run.
    /// </summary>
    public class HomeTests : GameTest
    {
        /// <summary>
        /// Root returned by the start function; dialogs, pages and the pageQueue are looked up on
        /// it.
        /// </summary>
        private FenteLio.MyPage myPage;
        /// <summary>
        /// Home page taken from myPage right after start; the Foot, Status, Header and Chara
        /// shortcuts all read through it.
        /// </summary>
        private HomeMyPage home;

        /// <summary>
        /// Unix seconds, the same unit as the water_time, last_use_ap_at and sleep_time fields
        /// written into the state; the int cast holds such values until 2038.
        /// </summary>
        private static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>
        /// These shortcuts are properties, not cached fields, so they always reach through the
        /// current home.
        /// </summary>
        private Footer Foot => home.footer;
        private PlantStatus Status => home.header.plantStatus;
        private common.mypage.mypage.Header Header => home.header;
        /// <summary>
        /// The index into planter_list matches the current argument of Open, and requests carry id
        /// index + 1: Open(1) sends "id":2 in HOME10, and Open(3) sends "id":4 in HOME24.
        /// </summary>
        private JObject Planter(int index) => (JObject)Server.State["planter_list"][index];

        /// <summary>
        /// Live JObject inside the server state, so assignments here change what the next sign-in
        /// or request answer delivers.
        /// </summary>
        private JObject PlayerInfo => (JObject)Server.State["player_info"];

        // "mm:ss" in seconds; server and device clocks may differ a little
        private static int Seconds(string shown) => int.Parse(shown.Split(':')[0]) * 60 + int.Parse(shown.Split(':')[1]);

        /// <summary>
        /// Counts log lines holding the name wrapped in &gt; and &lt;, so "SE_001" matches
        /// "&gt;SE_001&lt;" but not a longer name; HOME10 takes the count before and after to see
        /// only new plays.
        /// </summary>
        private int SE(string name) => StandIn.Logs.Count(l => l.Contains(">" + name + "<"));

        /// <summary>
        /// Resets statics, picks the shown planter, starts the page and runs two frames; all state
        /// edits meant for the first draw must come before this call.
        /// </summary>
        private HomeMyPage Open(int current = 0, Func<FenteLio.MyPage> start = null)
        {
            // CurrentPlantID chooses which planter the home shows; tests pass 0 to 3 and edit
            // Planter(current) to match.
            PlayerInfo["CurrentPlantID"] = current;
            // These statics outlive a single page, so they are reset here to keep one test's
            // clock, stamina recovery, sleep or countdown flags from leaking into the next.
            TimeBase.CurrentRear = -1;
            Ap.currentRecovery = 0;
            Sleep.isWakingUp = Sleep.isFirstSleep = NotificationChecker.isCountDown = false;
            // Set before the page starts so its notification checker reads and writes the same
            // file HOME29 serializes into.
            Serializer.NotificationDataPath = Application.persistentDataPath + "/notificationData";
            // Dialogs are registered before Start so that GetDialog calls on myPage can find them.
            Dialogs.RegisterAll();
            MyPageRoot.Home();
            // Defaults to MyPageRoot.Start; tests that need more pages pass MyPageRoot.Shop,
            // StartWithPages or a lambda that registers SeedBedPages first.
            myPage = (start ?? MyPageRoot.Start)();
            home = myPage.GetPage<HomeMyPage>();
            // Two frames let the page's first updates run before any assert reads its widgets.
            StandIn.RunFrames(2);
            return home;
        }

        /// <summary>
        /// Used when the state is changed after Open: SignIn loads the edited state, then
        /// UpdateData redraws the home from it.
        /// </summary>
        private void Refresh()
        {
            MyPageRoot.SignIn();
            home.UpdateData();
        }

        [Fact]
        public void HOME1_OpeningHomeShowsTheUpdateNotice()
        {
            // The notice text is the signin answer, set before Open so that the page started by
            // Open shows it.
            Server.SetApiInfo("signin", JObject.Parse("{\"notice_info\":[{\"text\":\"メンテナンスのお知らせ\"}]}"));
            Open();

            Assert.True(home.gameObject.activeInHierarchy);
            Assert.Null(home.worm.parent);
            // 5000 is the sol held by the default state; HOME24 and HOME26 change it from that
            // value.
            Assert.Equal("5000", Header.coinButton.sol.text);
            var notice = myPage.GetDialog<UpdateMsgDialog>();
            Assert.True(notice.gameObject.activeSelf);
            Assert.Equal("メンテナンスのお知らせ", notice.grid.GetComponentsInChildren<Text>(true).Single().text);
        }

        [Fact]
        public void HOME2_HeaderShowsThePlantersStatus()
        {
            // Stamina last used 100 s ago, and the planter was watered just now, so the water
            // gauge shows its full 50 (HOME3's first row).
            PlayerInfo["last_use_ap_at"] = Now - 100;
            Planter(0)["water_time"] = Now;
            Open();
            // A little over one second, so that at least one of the second-by-second updates seen
            // in HOME22 has run.
            StandIn.RunSeconds(1.2f);

            PlantStatus status = Header.plantStatus;
            Assert.Equal("3", Status.timeBase.day.text);
            Assert.Equal("20%", Status.heart.text.text);
            Assert.Equal("50", Status.water.textField.text);
            Assert.Equal(5, Header.ap.greenList.Count(g => g.white.gameObject.activeSelf));
            Assert.StartsWith("08:", Header.ap.time.text);
            Assert.Equal("history_icon1", Header.logButton.transform.FindChild("Icon").GetComponent<Image>().sprite.name);
        }

        [Theory]
        [InlineData(100, 50)]
        [InlineData(4000, 40)]
        [InlineData(100000, 10)]
        public void HOME3_WaterDropsFivePerHalfHourDownToTen(int secondsSinceWatering, int shown)
        {
            // Worked rows: 100 s has no whole half hour, so 50 is shown. 4000 s holds two 1800 s
            // periods, giving 50 - 2 × 5 = 40. 100000 s would run far below zero, so the gauge
            // stops at 10.
            Planter(0)["water_time"] = Now - secondsSinceWatering;
            Open();
            StandIn.RunSeconds(1.2f);

            Assert.Equal(shown.ToString(), Status.water.textField.text);
            // The footer water slider must match the header figure, not just the text.
            Assert.Equal(shown, Foot.waterTextScrollSlider.GetValue());
        }

        [Theory]
        [InlineData(1, 0, true)]
        [InlineData(4, 1, true)]
        [InlineData(7, 2, false)]
        [InlineData(10, 3, false)]
        [InlineData(12, 0, true)]
        public void HOME4_DayClockTurnsAndTheSceneryFollowsTheTimeOfDay(int rearNum, int scenery, bool sun)
        {
            // The dial angle is 360 - 30 × (rear_num mod 12, with 0 taken as 12): rear 1 gives
            // 330, rear 4 gives 240, rear 12 gives 0. Scenery runs 0, 1, 2, 3 for rears 1, 4, 7,
            // 10 and wraps back to 0 at 12, with the sun for 1, 4 and 12.
            PlayerInfo["rear_num"] = rearNum;
            Open();

            TimeBase timeBase = Status.timeBase;
            Assert.Equal(360 - 30 * (rearNum % 12 == 0 ? 12 : rearNum % 12), timeBase.timeTrans.eulerAngles.z, 2);
            Assert.Equal(sun, timeBase.sun.activeSelf);
            Assert.Equal(!sun, timeBase.moon.activeSelf);
            var backgrounds = home.GetComponentInChildren<MyPageBg>(true).bgList;
            // Exactly one of the four backgrounds may be active, and it must be the one for this
            // rear.
            Assert.Equal(new[] { scenery }, Enumerable.Range(0, 4).Where(i => backgrounds[i].gameObject.activeSelf));
            var tips = home.GetComponentInChildren<MyPageBgTips>(true);
            // hiru and ban are checked as an exact pair, split between scenery 0-2 and scenery 3.
            Assert.Equal(scenery <= 2, tips.hiru.activeSelf);
            Assert.Equal(scenery > 2, tips.ban.activeSelf);
        }

        [Fact]
        public void F54_BackgroundShowsAtOnceOnOpeningAndCrossFadesOnALaterChange()
        {
            // Opening at rear 1 must show background 0 at full alpha straight away, with no fade.
            PlayerInfo["rear_num"] = 1;
            Open();
            var backgrounds = home.GetComponentInChildren<MyPageBg>(true).bgList;
            Assert.Equal(1f, backgrounds[0].color.a);

            // The change is made after Open, so Refresh is needed for the page to see rear 10.
            PlayerInfo["rear_num"] = 10;
            Refresh();
            StandIn.RunFrames(2);
            // Two frames into the change, background 3 is still fading in while background 0 stays
            // active under it.
            Assert.True(backgrounds[3].color.a < 1f);
            Assert.True(backgrounds[0].gameObject.activeSelf);

            // After 1.5 s the cross-fade has finished: 3 is opaque and 0 has been switched off.
            StandIn.RunSeconds(1.5f);
            Assert.Equal(1f, backgrounds[3].color.a);
            Assert.Equal(new[] { 3 }, Enumerable.Range(0, 4).Where(i => backgrounds[i].gameObject.activeSelf));
        }

        [Theory]
        [InlineData(0, false, false)]
        [InlineData(2, false, true)]
        [InlineData(3, true, false)]
        public void HOME5_SleepShowsTheSleepViewIllnessTheIllOverlay(int current, bool sleeping, bool ill)
        {
            // Rows: planter 0 is healthy, 2 is ill and 3 is asleep. Illness also shows the heart's
            // black overlay, and sleep does not.
            Open(current);

            Assert.Equal(sleeping, home.sleep.gameObject.activeSelf);
            Assert.Equal(ill, home.illContainer.activeSelf);
            Assert.Equal(ill, Status.heart.black.activeSelf);
        }

        // the care result; the memorial saves that follow the care answer it too, and the result is read after them
        private void SetRearResult(int type, int heartFrom, int heartTo, int from, int to)
        {
            // The anonymous object serializes to the snake_case fields of rear_result. target_from
            // and target_to become the level shown in RearResultDialog: HOME16 passes 20→25,
            // 75→80, and 1→2 for soil.
            var info = JObject.FromObject(new { rear_result = new { result_type = type, heart_from = heartFrom, heart_to = heartTo, target_from = from, target_to = to } });
            Server.SetApiInfo("planter/rear", info);
            Server.SetApiInfo("memorial/save", info);
        }

        /// <summary>
        /// Still picture in the pot, shown in place of the animation for illness, long idle and the
        /// menu look, and hidden again otherwise.
        /// </summary>
        private Image Chara => home.pot.container.FindChild("chara").GetComponent<Image>();

        // a tap on the animated character as the EventSystem sends it: down, up and click on its body, where touches land
        private void TapCharacter()
        {
            // The events go to the animation body image in the order down, up, click; two calls in
            // a row make the double tap that HOME10 and TUT10 need.
            Image body = home.pot.animationController.img_body;
            MyPageRoot.Pointer(body, ExecuteEvents.pointerDownHandler);
            MyPageRoot.Pointer(body, ExecuteEvents.pointerUpHandler);
            MyPageRoot.Pointer(body, ExecuteEvents.pointerClickHandler);
        }

        [Theory]
        [InlineData(0, true, "PlayVoice:1|1")]
        [InlineData(1, true, null)]
        [InlineData(2, false, "PlayVoice:35|13")]
        public void HOME6_PotShowsThePlantAnimatedOrIllWithItsVoice(int current, bool animated, string voice)
        {
            // Planters 0 and 1 animate and 2 is ill. Row 1 gives no voice, so its log is not
            // checked.
            Open(current);

            Assert.Equal(animated, home.pot.animationController.gameObject.activeSelf);
            Assert.Equal(animated, home.pot.animationController.IsPlaying());
            Assert.Equal(!animated, Chara.gameObject.activeSelf);
            if (voice != null) Assert.Contains(StandIn.Logs, l => l.Contains(voice));
            if (!animated)
            {
                // An ill planter shows its fixed ill picture and must send a memorial save whose
                // body holds m_id 34; RunUntil keeps the game running until that body appears.
                Assert.Equal("ilflower_2_3", Chara.sprite.name);
                RunUntil(() => Sent("memorial/save").Any(b => b.Contains("\"m_id\":34")));
            }
            // Passes if either the soil or the pot image has a sprite.
            Assert.NotNull(home.pot.soil.sprite ?? home.pot.pot.sprite);
        }

        // A flower picks IdleLongTime (16) for a draw of 0-4 out of 10 and IdleLongTime1 (17) for 5-9;
        // a seedling has the one picture. The pick is the only draw while the plant stands idle.
        [Theory]
        [InlineData(1, 0, "ilseeding_3_2", 19, "PlayVoice:23|16")]
        [InlineData(2, 4, "ilflower_3_3", 35, "PlayVoice:37|16")]
        [InlineData(2, 5, "ilflower_5_3", 39, "PlayVoice:38|17")]
        public void HOME7_LongIdleShowsThePictureUntilATouch(int current, int pick, string picture, int memorial, string voice)
        {
            // Status is set to 0 on the shown planter before Open; HOME25 sets the same field
            // before waking.
            Planter(current)["status"] = 0;
            Open(current);
            // Fixes the next draw out of 10 to pick, so that row 2 (pick 4) and row 3 (pick 5)
            // fall on either side of the split described above.
            MyPageRoot.NextRandom(10, pick);
            // Runs long enough with no touch for the long-idle picture, its memorial save and its
            // voice to come up.
            StandIn.RunSeconds(32);
            Assert.True(Chara.gameObject.activeSelf);
            Assert.Equal(picture, Chara.sprite.name);
            RunUntil(() => Sent("memorial/save").Any(b => b.Contains("\"m_id\":" + memorial)));
            Assert.Contains(StandIn.Logs, l => l.Contains(voice));

            // One Touch present for one frame counts as the touch that ends the idle; the list is
            // cleared so later frames see none, and one second lets the animation return.
            StandIn.Touches.Add(new Touch());
            StandIn.RunFrame();
            StandIn.Touches.Clear();
            StandIn.RunSeconds(1);
            Assert.False(Chara.gameObject.activeSelf);
            Assert.True(home.pot.animationController.gameObject.activeSelf);
        }

        [Fact]
        public void HOME8_LookingAtTheMenuFadesToTheMenuPictureAndBack()
        {
            Open(1);
            // PlayLookMenu swaps in the seedling's menu picture within 0.6 s, and PlayUnLookMenu
            // swaps back to the animation in the same time.
            home.pot.PlayLookMenu();
            StandIn.RunSeconds(0.6f);
            Assert.True(Chara.gameObject.activeSelf);
            Assert.Equal("ilseeding_1_2", Chara.sprite.name);
            Assert.False(home.pot.animationController.gameObject.activeSelf);

            home.pot.PlayUnLookMenu();
            StandIn.RunSeconds(0.6f);
            Assert.False(Chara.gameObject.activeSelf);
            Assert.True(home.pot.animationController.gameObject.activeSelf);
        }

        [Fact]
        public void HOME9_UnhandledPlantGreetsOnce()
        {
            // Twelve unrelated handle ids are stored first, so the handle list is not empty.
            // Opening planter 1 must still greet it once, sending m_id 9 and adding its id 2.
            var cache = MyPageRoot.Shared().GetComponent<LocalDataCacheManager>();
            for (int id = 100; id < 112; id++) cache.AddHandle(id);
            Open(1);
            StandIn.RunFrames(5);

            RunUntil(() => Sent("memorial/save").Any(b => b.Contains("\"m_id\":9")));
            Assert.Contains(2, cache.GetHandle().ids);
        }

        [Fact]
        public void HOME10_DoubleTapSendsSkinshipAndShowsTheTouchResult()
        {
            // Care result type 3 with the heart going from 60 to 75; the targets are 0 because
            // skinship carries no level.
            SetRearResult(3, 60, 75, 0, 0);
            Open(1);
            int se = SE("SE_001");
            TapCharacter();
            TapCharacter();

            // Two taps give one skinship, so SE_001 plays once and exactly one planter/rear goes
            // out, with mode 4 and value 0.
            Assert.Equal(1, SE("SE_001") - se);
            var touch = myPage.GetDialog<TouchResultDialog>();
            RunUntil(() => touch.gameObject.activeSelf, 1000);
            Assert.Equal(new[] { "{\"id\":2,\"mode\":4,\"value\":0}" }, Sent("planter/rear"));
            Assert.Equal("60%", touch.txt_percent_from.text);
            Assert.Equal("75%", touch.txt_percent_to.text);
            Assert.False(string.IsNullOrEmpty(touch.txt_msg1.text));

            // Confirming starts the power effect. PlayComplete then PlayPower checks that a
            // finished effect can be started again with its Animator on and no ERROR line logged.
            touch.btnYes.onClick.Invoke();
            Assert.True(home.pot.powerEffect.activeSelf);
            home.pot.powerEffect.GetComponent<Power>().PlayComplete();
            home.pot.PlayPower();
            Assert.True(home.pot.powerEffect.GetComponent<Animator>().enabled);
            Assert.DoesNotContain(StandIn.Logs, l => l.StartsWith("ERROR"));
        }

        [Fact]
        public void HOME11_TappingAnIllPlantPutsItToBed()
        {
            // Tapping the ill picture puts planter index 2 to bed: planter/sleep with id 3 and
            // mode 1. After 1.2 s the sleep view is opaque and slid to y 0.
            Open(2);
            Chara.GetComponent<Button>().onClick.Invoke();
            RunUntil(() => home.sleep.gameObject.activeSelf);
            StandIn.RunSeconds(1.2f);

            Assert.Equal(new[] { "{\"id\":3,\"mode\":1}" }, Sent("planter/sleep"));
            Assert.Equal(1f, home.sleep.canvasGroup.alpha);
            Assert.Equal(0f, home.sleep.bg.localPosition.y, 1);
        }

        [Fact]
        public void HOME12_PotZoomsAndWaters()
        {
            Open(1);
            // A 0.25 s zoom is given 0.4 s; afterwards the pot is at scale 2 and y -650, and the
            // background root is scaled to match.
            home.pot.ToLarge(0.25f);
            StandIn.RunSeconds(0.4f);
            Assert.Equal(2f, home.pot.transform.localScale.x);
            Assert.Equal(-650f, home.pot.trans.anchoredPosition.y);
            Assert.Equal(2f, home.transform.FindChild("BgRoot").localScale.x);

            bool watered = false;
            // The callback flag shows that PlayWater finished, and the animation must still be
            // playing afterwards.
            home.pot.PlayWater(() => watered = true);
            RunUntil(() => watered, 1000);
            Assert.True(home.pot.animationController.IsPlaying());
        }

        [Fact]
        public void HOME13_AnimationPlaysTheFramesOfItsBundle()
        {
            Open(1);
            var controller = home.pot.animationController;
            // The Select is lazy: the 90 frames actually run inside seen.Count() below, which
            // enumerates it once; more than one distinct body sprite means frames are being
            // switched.
            var seen = Enumerable.Range(0, 90).Select(i => { StandIn.RunFrame(); return controller.img_body.sprite?.name; }).Distinct();
            Assert.True(seen.Count() > 1);
        }

        [Fact]
        public void HOME14_ScrollButtonSlidesTheCareFooterAndTheShareButton()
        {
            Open(1);
            // The care footer starts pushed out to x 740. Each click slides it, and the share
            // button, in 0.5 s; SE_009 is played on opening.
            var sb = Foot.scrollButton.GetComponent<ScrollButton>();
            StandIn.RunSeconds(0.5f);
            Assert.Equal(740f, sb.footer.anchoredPosition.x);

            Foot.scrollButton.onClick.Invoke();
            StandIn.RunSeconds(0.5f);
            // Open: the footer sits at 0 and the share button has moved down to -150.
            Assert.Equal(0f, sb.footer.anchoredPosition.x);
            Assert.Equal(-150f, sb.shareButton.trans.anchoredPosition.y);
            Assert.Equal(1, SE("SE_009"));

            Foot.scrollButton.onClick.Invoke();
            StandIn.RunSeconds(0.5f);
            Assert.Equal(740f, sb.footer.anchoredPosition.x);
        }

        [Theory]
        [InlineData(0, 0, true)]
        [InlineData(1, 0, false)]
        [InlineData(0, 1, false)]
        public void HOME15_SoilTabAllowsOkOnlyForAnUnsoiledSeed(int soilId, int current, bool ok)
        {
            // Rows: a seed (planter 0) with soil id 0 may press OK on the soil tab, and either a
            // soil already set or planter 1 disables it. Only the first soil toggle is
            // interactable in every row.
            Planter(current)["m_soil_id"] = soilId;
            Open(current);
            // Tab 2 is the soil tab. The water slider must not stay zoomed while it is shown.
            Foot.switchEffect.SwitchObject(2);
            StandIn.RunSeconds(0.5f);

            Assert.Equal(ok, Foot.ok.interactable);
            Assert.True(Foot.soilList.GetComponent<CanvasGroup>().interactable);
            Assert.False(Foot.waterTextScrollSlider.isZoom);
            Assert.Equal(new[] { true, false, false }, Foot.soilList.toggleList.Select(t => t.interactable));

            Foot.switchEffect.SwitchObject(1);
            // Pointer down on the water slider, then a value of 85: OK turns on, and the value
            // bubble shows "85".
            MyPageRoot.Pointer(Foot.waterTextScrollSlider, ExecuteEvents.pointerDownHandler);
            Foot.waterTextScrollSlider.slider.value = 85;
            Assert.True(Foot.ok.interactable);
            Assert.Equal("85", Foot.waterTextScrollSlider.textField.text);
            Assert.True(Foot.waterTextScrollSlider.textField.transform.parent.gameObject.activeSelf);

            // After pointer up the bubble hides, and a value set while not pressed leaves its text
            // at 85.
            MyPageRoot.Pointer(Foot.waterTextScrollSlider, ExecuteEvents.pointerUpHandler);
            Assert.False(Foot.waterTextScrollSlider.textField.transform.parent.gameObject.activeSelf);
            Foot.waterTextScrollSlider.slider.value = 60;
            Assert.Equal("85", Foot.waterTextScrollSlider.textField.text);
        }

        [Theory]
        [InlineData(0, 0, 25, "温度を変更しました。", "25")]
        [InlineData(1, 1, 80, "水をあげました。", "80%")]
        [InlineData(2, 0, 2, "肥料をあげました。土が良質な土になりました。", "土2")]
        public void HOME16_CareSendsRearShowsTheResultAndUnlocksTheFooter(int tab, int current, int value, string message, string levelTo)
        {
            // Tab t sends mode t + 1 for id current + 1: row 0 posts {"id":1,"mode":1,"value":25},
            // row 2 posts {"id":1,"mode":3,"value":2}. The soil row turns on toggleList[1] with
            // open_soil_id at 2 and planter 0 unsoiled.
            Planter(0)["m_soil_id"] = 0;
            Server.State["open_soil_id"] = 2;
            Open(current);
            // The answer is set after Open. The temperature and water rows report value - 5 →
            // value, and the soil row reports 1 → 2, shown as "土2".
            SetRearResult(3, 60, 75, tab == 2 ? 1 : value - 5, value);
            // Set after Open, so the six full stamina points checked later can only come from the
            // state read after the care request.
            PlayerInfo["ap"] = 6;
            PlayerInfo["last_use_ap_at"] = Now;
            Foot.switchEffect.SwitchObject(tab);
            if (tab == 2) Foot.soilList.toggleList[1].isOn = true;
            else ((TextScrollSlider)(tab == 0 ? Foot.temperatureTextScrollSlider : Foot.waterTextScrollSlider)).slider.value = value;
            // OK sends the request; the footer is dimmed to 0.5 while the result dialog is up.
            Foot.ok.onClick.Invoke();

            var result = myPage.GetDialog<RearResultDialog>();
            RunUntil(() => result.gameObject.activeSelf, 1000);
            Assert.Equal(new[] { "{\"id\":" + (current + 1) + ",\"mode\":" + (tab + 1) + ",\"value\":" + value + "}" }, Sent("planter/rear"));
            Assert.Equal(message, result.txtMsg.text);
            Assert.Equal("60%", result.txt_percent_from.text);
            Assert.Equal("75%", result.txt_percent_to.text);
            Assert.Equal(levelTo, result.txt_level_to.text);
            Assert.Equal(6, Header.ap.greenList.Count(g => g.white.gameObject.activeSelf && g.white.fillAmount == 1));
            Assert.Equal(0.5f, Foot.container.alpha);

            // Confirming brings the footer back to full alpha within 2.5 s and starts the power
            // effect.
            result.btnYes.onClick.Invoke();
            StandIn.RunSeconds(2.5f);
            Assert.Equal(1f, Foot.container.alpha);
            Assert.True(home.pot.powerEffect.activeSelf);
        }

        [Fact]
        public void F23_CareResultShowsWhenTheStaminaShownDoesNotDrop()
        {
            // Stamina is left at its default. The dialog must appear for a water care answer of
            // type 1, 50→80.
            Open(1);
            SetRearResult(1, 60, 70, 50, 80);
            Foot.switchEffect.SwitchObject(1);
            Foot.ok.onClick.Invoke();

            var result = myPage.GetDialog<RearResultDialog>();
            RunUntil(() => result.gameObject.activeSelf, 1000);
            Assert.Equal("水をあげました。", result.txtMsg.text);
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(2, false)]
        [InlineData(3, false)]
        [InlineData(-1, false)]
        public void HOME17_FooterIsLockedForIllSleepingAndFullPlants(int current, bool open)
        {
            // The row with -1 stands for planter 0 at a full heart of 100. The assignment inside
            // the index resets current to 0 before Open. A locked footer stops raycasts and sits
            // at alpha 0.5.
            if (current < 0) Planter(current = 0)["heart"] = 100;
            Open(current);

            Assert.Equal(open, Foot.canvasGroup.blocksRaycasts);
            Assert.Equal(open ? 1f : 0.5f, Foot.container.alpha);
        }

        [Fact]
        public void HOME18_RainShowsWhileWateringAndFadesWhenItStops()
        {
            Open(1);
            var rain = Foot.rainEffect;
            // PlayAnimation shows the rain and starts its Animation. StopAnimation stops it and
            // fades its CanvasGroup to 0 within 1.2 s.
            rain.PlayAnimation();
            Assert.True(rain.gameObject.activeSelf);
            Assert.True(rain.GetComponent<Animation>().isPlaying);

            rain.StopAnimation();
            StandIn.RunSeconds(1.2f);
            Assert.False(rain.GetComponent<Animation>().isPlaying);
            Assert.Equal(0f, rain.GetComponent<CanvasGroup>().alpha);
        }

        [Fact]
        public void F60_RainLinesFadeInOverTheirDuration()
        {
            Open(1);
            var rain = Foot.rainEffect;
            // With a duration of 2, the first line is almost fully faded in after 2.2 s. The done
            // callback fires once the effect is over, and the rain object is hidden.
            rain.duration = 2;
            bool done = false;
            rain.Play(() => done = true);
            StandIn.RunSeconds(2.2f);
            Assert.True(rain.lines[0].GetComponent<CanvasGroup>().alpha > 0.9f);

            RunUntil(() => done);
            Assert.False(rain.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(0, "80%", "種1: 水分 結果1")]
        [InlineData(2, null, null)]
        public void HOME19_HistoryListsTheShownPlantersCare(int current, string title, string content)
        {
            // The single history row belongs to pl_id 1, which is planter index 0. Opening planter
            // 2 (id 3) finds no row and shows the empty message.
            Server.State["planter_history_list"] = JArray.Parse("[{\"pl_id\":1,\"t_type\":1,\"t_id\":1,\"a_type\":2,\"a_value\":80,\"r_type\":1}]");
            Open(current);
            Header.logButton.onClick.Invoke();

            var history = myPage.GetDialog<HistoryDialog>();
            Assert.True(history.gameObject.activeSelf);
            Assert.Equal(title == null, history.txtMsg.gameObject.activeSelf);
            // The empty-message text is set in both rows, even when the message object is hidden.
            Assert.Equal("育成が行われていません。", history.txtMsg.text);
            var rows = history.items.Where(i => i.activeSelf).ToArray();
            Assert.Equal(title == null ? 0 : 1, rows.Length);
            if (title == null) return;
            // Row 0's a_type 2 with a_value 80 gives the title "80%" and the content line checked
            // next.
            Assert.Equal(title, rows[0].transform.FindChild("Item/txt_title").GetComponent<Text>().text);
            Assert.Equal(content, rows[0].transform.FindChild("Item/txt_content").GetComponent<Text>().text);
        }

        [Theory]
        [InlineData(3, 0, "history_soil1")]
        [InlineData(3, 9, "history_soil3")]
        [InlineData(12, 1, "history_icon8")]
        public void F45_HistoryIconIndexIsClampedToItsSprites(int action, int value, string icon)
        {
            // The log button icon comes from the latest entry: action 3 with value 0 gives
            // history_soil1, value 9 stops at history_soil3, and action 12 gives history_icon8.
            Server.State["planter_history_list"] = JArray.Parse("[{\"pl_id\":1,\"t_type\":1,\"t_id\":1,\"a_type\":" + action + ",\"a_value\":" + value + ",\"r_type\":1}]");
            Open(0);

            Assert.Equal(icon, Header.logButton.transform.FindChild("Icon").GetComponent<Image>().sprite.name);
        }

        [Theory]
        [InlineData(60, false, null)]
        [InlineData(100, true, "PlayVoice:26|110")]
        public void HOME20_HeartGaugeShowsPercentAndFullStars(int heart, bool full, string voice)
        {
            // A heart of 60 shows "60%" with no stars; 100 shows the stars and plays a voice.
            Planter(1)["heart"] = heart;
            Open(1);
            StandIn.RunFrames(2);
            var gauge = Status.heart;
            Assert.Equal(heart + "%", gauge.text.text);
            Assert.Equal(full, gauge.starts.gameObject.activeSelf);
            if (voice != null) Assert.Contains(StandIn.Logs, l => l.Contains(voice));

            // PlayValue(30) animates downward. After 0.5 s the number must lie strictly between 30
            // and the start value, for example 31 to 59 from 60.
            gauge.PlayValue(30);
            StandIn.RunSeconds(0.5f);
            Assert.InRange(int.Parse(gauge.text.text.TrimEnd('%')), 31, heart - 1);
        }

        [Fact]
        public void HOME21_HeartTapOffersTheHeartItem()
        {
            Open(1);
            // Tapping the heart offers the heart item with three owned. Confirming posts
            // planter/recoverheart for planter index 1, and that id is sent as the string "2".
            Status.heart.GetComponent<Button>().onClick.Invoke();
            var item = myPage.GetDialog<ItemUseDialog>();
            Assert.True(item.gameObject.activeSelf);
            Assert.Equal("ハート回復使用", item.txtTitle.text);
            Assert.Equal("X3", item.txt_item_num.text);

            item.btnYes.onClick.Invoke();
            RunUntil(() => Sent("planter/recoverheart").Length == 1);
            Assert.Equal("{\"id\":\"2\"}", Sent("planter/recoverheart")[0]);
        }

        [Fact]
        public void F50_HeartItemIsNotOfferedAboveAFullHeart()
        {
            // A heart of 120 is above full, so the tap must not open the item dialog.
            Planter(1)["heart"] = 120;
            Open(1);
            Status.heart.GetComponent<Button>().onClick.Invoke();

            Assert.False(myPage.GetDialog<ItemUseDialog>().gameObject.activeSelf);
        }

        [Fact]
        public void HOME21_LongPressAtFullHeartEvolvesTheSeedWithTheNewFormsVoice()
        {
            Planter(0)["heart"] = 100;
            Open(0);
            // Holds the pointer down on a full heart. target_type is changed after the press
            // starts and before the evolution answer, so the new form's voice is played.
            MyPageRoot.Pointer(Status.heart, ExecuteEvents.pointerDownHandler);
            Planter(0)["target_type"] = 2;
            StandIn.RunSeconds(1.1f);
            // The 1.1 s hold sends one evolution for planter index 0, with id 1, and plays SE_019
            // once. SE_020 follows the new form's voice.
            RunUntil(() => Sent("planter/evolution").Length == 1);
            Assert.Equal("{\"id\":1}", Sent("planter/evolution")[0]);
            Assert.Equal(1, SE("SE_019"));

            RunUntil(() => StandIn.Logs.Any(l => l.Contains("PlayVoice:16|7")), 1000);
            Assert.Equal(1, SE("SE_020"));
        }

        [Theory]
        [InlineData(1, 1200)]
        [InlineData(2, 1080)]
        [InlineData(3, 900)]
        [InlineData(4, 600)]
        public void HOME22_StaminaCountsDownToTheNextPointByPlanterLevel(int level, int period)
        {
            // Levels 1 to 4 recover a point every 1200, 1080, 900 and 600 s. With ap 3 and the
            // last use two periods plus 100 s ago, two points are back, so five are lit and about
            // period - 100 s is left; at level 1 that is 1100 s, shown as 18:20.
            PlayerInfo["planter_lv"] = level;
            PlayerInfo["ap"] = 3;
            PlayerInfo["last_use_ap_at"] = Now - 2 * period - 100;
            Open();
            var ap = Header.ap;

            Assert.Equal(5, ap.greenList.Count(g => g.white.gameObject.activeSelf));
            int shown = Seconds(ap.time.text);
            // A margin of ±3 s covers time spent starting the page and small clock differences.
            Assert.InRange(shown, period - 103, period - 97);
            StandIn.RunSeconds(2.1f);
            // 2.1 s of run time must lower the countdown by exactly two seconds.
            Assert.Equal(shown - 2, Seconds(ap.time.text));
        }

        [Theory]
        [InlineData(1, "X1")]
        [InlineData(0, null)]
        public void HOME22_StaminaTapOffersTheRefillItem(int owned, string count)
        {
            // Item slot 9 holds the stamina refill item. With one owned the dialog shows "X1";
            // with none it shows the no-item text and stops there.
            PlayerInfo["ap"] = 2;
            PlayerInfo["last_use_ap_at"] = Now;
            Server.State["player_items"][9]["num"] = owned;
            Open();
            Header.ap.GetComponent<Button>().onClick.Invoke();

            var item = myPage.GetDialog<ItemUseDialog>();
            Assert.True(item.gameObject.activeSelf);
            Assert.Equal(owned > 0, item.container_hasitem.activeSelf);
            if (count == null)
            {
                Assert.Equal("プレイ回復を所持していません", item.txt_noitem.text);
                return;
            }
            Assert.Equal(count, item.txt_item_num.text);
            // Set before confirming so that the state read after player/recover lights every
            // point.
            PlayerInfo["ap"] = 7;
            item.btnYes.onClick.Invoke();
            RunUntil(() => Header.ap.greenList.All(g => g.white.gameObject.activeSelf));
            Assert.Equal(new[] { "{\"mode\":1}" }, Sent("player/recover"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void HOME22_WithoutStaminaCareOffersTheRefillItem(bool footer)
        {
            // With no stamina, neither the footer OK nor a double tap on the plant sends
            // planter/rear; both open the refill item dialog instead.
            PlayerInfo["ap"] = 0;
            PlayerInfo["last_use_ap_at"] = Now;
            Open(1);
            if (footer) Foot.ok.onClick.Invoke();
            else
            {
                TapCharacter();
                TapCharacter();
            }
            StandIn.RunFrames(5);

            Assert.True(myPage.GetDialog<ItemUseDialog>().gameObject.activeSelf);
            Assert.Equal("プレイ回復使用", myPage.GetDialog<ItemUseDialog>().txtTitle.text);
            Assert.Empty(Sent("planter/rear"));
        }

        // The home walkthrough, led on by the footer, the care result, the stamina item and one flick (a second one
        // leaves it on its step), closes after its last step.
        [Fact]
        public void TUT10_HomeWalkthroughTakesOneFlickAndClosesAfterItsLastStep()
        {
            // Registered so the walkthrough prefab's dialog type is known. One refill item and
            // five stamina points let the stamina step work.
            Dialogs.Register<MyPageBeginDialog>("MyPageBeginDlg");
            Server.State["player_items"][9]["num"] = 1;
            PlayerInfo["ap"] = 5;
            PlayerInfo["last_use_ap_at"] = Now;
            Open(1);
            SetRearResult(3, 60, 75, 20, 25);
            // The walkthrough is created straight from its resource, apart from Open. onComplete
            // counts how many times it reports done.
            var walkthrough = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("MyPageBeginDlg")).GetComponent<MyPageBeginDialog>();
            int complete = 0;
            walkthrough.onComplete = () => complete++;
            // Presses the walkthrough's next button the given number of times; the counts below
            // step through the messages between actions.
            void Next(int times)
            {
                for (int i = 0; i < times; i++) walkthrough.btn_next.onClick.Invoke();
            }
            // Double-taps the plant and confirms the touch result, which is the flick step.
            void FlickAndClose()
            {
                TapCharacter();
                TapCharacter();
                var touch = myPage.GetDialog<TouchResultDialog>();
                RunUntil(() => touch.gameObject.activeSelf, 1000);
                touch.btnYes.onClick.Invoke();
            }

            Next(3);
            Foot.scrollButton.onClick.Invoke();
            Next(5);
            Foot.ok.onClick.Invoke();
            var result = myPage.GetDialog<RearResultDialog>();
            RunUntil(() => result.gameObject.activeSelf, 1000);
            result.btnYes.onClick.Invoke();
            StandIn.RunSeconds(2.5f);
            Next(5);
            Header.ap.GetComponent<Button>().onClick.Invoke();
            myPage.GetDialog<ItemUseDialog>().btnYes.onClick.Invoke();
            RunUntil(() => Sent("player/recover").Any());
            StandIn.RunSeconds(1);
            FlickAndClose();
            FlickAndClose();
            // The second flick must leave the walkthrough on its message rather than closing or
            // skipping it.
            Assert.True(walkthrough.gameObject.activeSelf && walkthrough.container_msg_panel.activeSelf);
            Next(1);

            // One more Next closes it, and onComplete has fired exactly once.
            Assert.Equal((false, 1), (walkthrough.gameObject.activeSelf, complete));
        }

        [Fact]
        public void HOME23_SleepCountsDownThenAllowsWakingUp()
        {
            // A wake time 125 s ahead shows 122 to 128 s left. Waking is blocked and the injection
            // is offered.
            Planter(3)["sleep_time"] = Now + 125;
            Open(3);
            Assert.InRange(Seconds(home.sleep.sleepTime.TimeText.text), 122, 128);
            Assert.False(home.sleep.wakeUp.interactable);
            Assert.True(home.sleep.inject.interactable);
            // Seeds the event countdown with planter 3's data; LeftTime.remainTime must then
            // follow the same sleep time.
            home.notificationChecker.eventTimeCreator.Init(new NotificationPlantData(new List<int> { 3 }) { TriggerTime = DateTime.Now });
            StandIn.RunSeconds(1.2f);
            Assert.InRange(LeftTime.remainTime, 120, 128);

            // Moving sleep_time into the past and signing in again lets the countdown reach
            // "00:00". Waking is then allowed and the injection is withdrawn.
            Planter(3)["sleep_time"] = Now - 5;
            MyPageRoot.SignIn();
            StandIn.RunSeconds(1.5f);
            Assert.Equal("00:00", home.sleep.sleepTime.TimeText.text);
            Assert.True(home.sleep.wakeUp.interactable);
            Assert.False(home.sleep.inject.interactable);
        }

        [Fact]
        public void F25_SleepViewShownAgainRestartsItsCountdown()
        {
            // In the default state planter 3's sleep is already over, so the wake button works as
            // soon as it opens.
            Open(3);
            Assert.True(home.sleep.wakeUp.interactable);
            home.sleep.wakeUp.onClick.Invoke();
            RunUntil(() => !home.sleep.gameObject.activeSelf);

            // Asleep again with 600 s to go: after Refresh the countdown must start again from
            // about 600 s, not stay at 00:00.
            Planter(3)["sleep_time"] = Now + 600;
            Refresh();
            Assert.True(home.sleep.gameObject.activeSelf);
            Assert.False(home.sleep.wakeUp.interactable);
            Assert.True(home.sleep.inject.interactable);
            Assert.InRange(Seconds(home.sleep.sleepTime.TimeText.text), 595, 603);
        }

        [Theory]
        [InlineData(5000, true)]
        [InlineData(5, false)]
        public void HOME24_DLG11_InjectionCostsSolAndEndsTheSleep(int sol, bool affordable)
        {
            // At 5000 sol the injection leaves 4990, so it costs 10. At 5 sol the dialog shows 5
            // owned and 10 needed with no yes button.
            Server.State["player"]["sol"] = sol;
            Planter(3)["sleep_time"] = Now + 600;
            Open(3);
            home.sleep.inject.onClick.Invoke();

            var inject = myPage.GetDialog<InjectDialog>();
            Assert.True(inject.gameObject.activeSelf);
            Assert.Equal(affordable, inject.container_has.activeSelf);
            Assert.Equal(!affordable, inject.container_no.activeSelf);
            Assert.Equal(affordable, inject.btnYes.gameObject.activeInHierarchy);
            if (!affordable)
            {
                Assert.Equal("5", inject.txt_sol_num2.text);
                Assert.Equal("10", inject.txt_sol_num3.text);
                return;
            }
            Assert.Equal("4990", inject.txt_sol_num1.text);
            // Confirming posts planter/injection with id 4 for index 3; the sleep ends with waking
            // allowed and the injection withdrawn.
            inject.btnYes.onClick.Invoke();
            RunUntil(() => home.sleep.wakeUp.interactable);
            Assert.Equal(new[] { "{\"id\":4}" }, Sent("planter/injection"));
            Assert.False(home.sleep.inject.interactable);
        }

        [Fact]
        public void HOME25_WakeUpSendsSleepModeTwo()
        {
            // Waking sends planter/sleep with mode 2, plays the wake voice and clears
            // Sleep.isWakingUp again.
            Open(3);
            Planter(3)["status"] = 0;
            home.sleep.wakeUp.onClick.Invoke();
            RunUntil(() => !home.sleep.gameObject.activeSelf);

            Assert.Equal("{\"id\":4,\"mode\":2}", Sent("planter/sleep")[0]);
            Assert.Contains(StandIn.Logs, l => l.Contains("PlayVoice:36|14"));
            Assert.False(Sleep.isWakingUp);
        }

        [Fact]
        public void HOME25_SleepViewsSwitchOpensTheCarousel()
        {
            // SeedBedPages are registered before Start so the sleep view's switch has a carousel
            // to open.
            Open(3, () => { SeedBedPages.Register(); return MyPageRoot.Start(); });
            Assert.True(home.sleep.gameObject.activeSelf);

            home.sleep.bg.FindChild("Switch").GetComponent<Button>().onClick.Invoke();
            Assert.True(myPage.GetPage<CarouselUI>().gameObject.activeSelf);
        }

        [Fact]
        public void HOME26_WormsComeAndGoAndATapEarnsSol()
        {
            // worm1 appears at 3 s and stays for 2 s: hidden at 2.5 s, shown at 3.5 s, gone at 5.5
            // s. The 1000 s setting keeps worm2 away for the whole test.
            var parameters = (JObject)Server.State["parameters"];
            parameters["helpful1_showtime"] = 3;
            parameters["helpful1_time"] = 2;
            parameters["helpful2_showtime"] = 1000;
            parameters["helpful_solpro"] = "0,1,0";
            Open();
            var worms = home.worm.GetComponent<WormContainer>();
            StandIn.RunSeconds(2.5f);
            Assert.False(worms._worm1.gameObject.activeSelf);
            StandIn.RunSeconds(1);
            Assert.True(worms._worm1.gameObject.activeSelf);
            StandIn.RunSeconds(2);
            Assert.False(worms._worm1.gameObject.activeSelf);

            // The new sol is put in the state before the tap so the header can show 5002 once the
            // helpful request is answered.
            Server.State["player"]["sol"] = 5002;
            RunUntil(() => worms._worm1.gameObject.activeSelf);
            worms._worm1.GetComponent<Button>().onClick.Invoke();
            Assert.False(worms._worm1.gameObject.activeSelf);
            RunUntil(() => Header.coinButton.sol.text == "5002");
            // The tap hides the worm and posts player/helpful with num 2, and a "+2" coin text
            // appears over the worms.
            Assert.Equal(new[] { "{\"mode\":1,\"num\":2}" }, Sent("player/helpful"));
            Assert.Contains(worms.GetComponentsInChildren<CoinText>(), c => c.text.text == "+2");
        }

        [Fact]
        public void HOME27_SolButtonOpensTheShopOnItsFirstTab()
        {
            // Started through MyPageRoot.Shop so the shop page exists. The sol add button must
            // open it on its first tab.
            Open(0, MyPageRoot.Shop);
            Header.coinButton.addButton.onClick.Invoke();

            var shop = myPage.GetPage<Shop>();
            Assert.True(shop.gameObject.activeSelf);
            Assert.True(shop.shopToggleList[0].GetComponent<Toggle>().isOn);
        }

        [Fact]
        public void HOME28_BannersShowThreeAtATime()
        {
            Open();
            // Five unreceived achievements and one new illust are added after Open, so Refresh is
            // needed. Three achievement banners show first.
            Server.State["achievement_list"] = JArray.FromObject(Enumerable.Range(1, 5).Select(i => new { mission_id = i, get_at = 0, status = 0 }));
            ((JArray)Server.State["player_illust_list"]).Add(JObject.Parse("{\"id\":2,\"get_at\":0}"));
            Refresh();
            StandIn.RunSeconds(2);

            var container = home.noticeAchievement.container;
            var texts = container.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
            Assert.Equal(3, texts.Length);
            Assert.All(texts, t => Assert.Equal("新しいアチーブメントを達成したよ！", t));

            // After 7 more seconds only the single banner for the added illust remains.
            StandIn.RunSeconds(7);
            texts = container.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
            Assert.Equal(new[] { "新しいメモリアルを獲得したよ！" }, texts);
        }

        [Fact]
        public void HOME29_SavedEventCountsDownAndATapPlaysIt()
        {
            // The saved event must be on file before Open. Its trigger time one minute ago makes
            // the countdown show at once, in colour, starting with 0.
            Serializer.NotificationDataPath = Application.persistentDataPath + "/notificationData";
            Serializer.Serialize(new List<NotificationData>
            {
                new NotificationPlantData(new List<int> { 3 }) { ID = 51, TriggerTime = DateTime.Now.AddMinutes(-1) },
            });
            Open();
            var eventTime = home.notificationChecker.eventTimeCreator.eventTime;
            Assert.True(eventTime.gameObject.activeSelf);
            Assert.True(eventTime.sameTimeIcon.activeSelf);
            Assert.StartsWith("<color=#ef9913>0", eventTime.TimeText.text);

            // Tapping posts planter/event with the saved ID 51 as m_illust_id, hides the countdown
            // and removes the saved data, so Deserialize gives null.
            eventTime.GetComponent<Button>().onClick.Invoke();
            RunUntil(() => Sent("planter/event").Length == 1);
            Assert.Equal("{\"m_illust_id\":51,\"friend_flower_id\":0}", Sent("planter/event")[0]);
            Assert.False(eventTime.gameObject.activeSelf);
            Assert.Null(Serializer.Deserialize());
        }

        /// <summary>
        /// The last-hour mark is a private static field, so it is written by reflection with a null
        /// target.
        /// </summary>
        private static void SetLastHourCheck(DateTime when) =>
            typeof(TimeUtil).GetField("mLastHourCheck", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, when);

        [Fact]
        public void F53_NewHourIsReportedOnceHoweverLateThePollComes()
        {
            // A mark 61 minutes old counts as a new hour once; the first call moves the mark, so
            // the next call reports false.
            SetLastHourCheck(DateTime.Now.AddMinutes(-61));
            Assert.True(TimeUtil.IsNewHour());
            Assert.False(TimeUtil.IsNewHour());
        }

        [Fact]
        public void HOME30_NewHourOnTheHomePageStartsTheInGameEventCountdown()
        {
            // Both event parameters are set to 100 before Open; the hour mark is set after Open so
            // the home page itself meets the new hour.
            var parameters = (JObject)Server.State["parameters"];
            parameters["event_douji_pro"] = 100;
            parameters["event_ccnet_pro"] = 100;
            Open();
            SetLastHourCheck(DateTime.Now.AddMinutes(-61));
            StandIn.RunSeconds(1.2f);

            var eventTime = home.notificationChecker.eventTimeCreator.eventTime;
            Assert.True(eventTime.gameObject.activeSelf);
            eventTime.GetComponent<Button>().onClick.Invoke();
            RunUntil(() => Sent("planter/event").Length == 1);
        }

        [Fact]
        public void HOME31_MenuOpensWithTheLookMenuVoice()
        {
            // Opening the menu plays SE_009 and the look-menu voice, fades the page content to 0,
            // shows the seedling's menu picture and moves the pot to x -240.
            Open(1);
            var menuButton = home.pot.menuButton;
            menuButton.GetComponent<Button>().onClick.Invoke();
            StandIn.RunSeconds(0.6f);
            Assert.True(menuButton.isShow);
            Assert.True(menuButton.back.gameObject.activeSelf);
            Assert.Equal(1, SE("SE_009"));
            Assert.Contains(StandIn.Logs, l => l.Contains("PlayVoice:17|8"));
            Assert.Equal(0f, home.GetComponentInChildren<MyPageContent>().canvasGroup.alpha);
            Assert.Equal("ilseeding_1_2", Chara.sprite.name);
            Assert.Equal(-240f, home.pot.trans.anchoredPosition.x);

            // A second click reverses every change within 0.6 s.
            menuButton.GetComponent<Button>().onClick.Invoke();
            StandIn.RunSeconds(0.6f);
            Assert.False(menuButton.isShow);
            Assert.False(menuButton.back.gameObject.activeSelf);
            Assert.Equal(1f, home.GetComponentInChildren<MyPageContent>().canvasGroup.alpha);
            Assert.False(Chara.gameObject.activeSelf);
        }

        /// <summary>
        /// Registers the account and depot pages, then starts through MyPageRoot.Shop, so that
        /// every page a menu item can push exists.
        /// </summary>
        private FenteLio.MyPage StartWithPages()
        {
            AccountPages.Register();
            DepotPages.Register();
            return MyPageRoot.Shop();
        }

        [Theory]
        [InlineData(0, typeof(HomeMyPage))]
        [InlineData(1, typeof(DepotTop))]
        [InlineData(2, typeof(Memorial))]
        [InlineData(3, typeof(Coconet))]
        [InlineData(4, typeof(Shop))]
        public void HOME32_MenuItemsOpenTheirPages(int id, Type page)
        {
            // Each of the five menu buttons must push exactly one page of the listed type and show
            // it; button 0 pushes another home.
            Open(0, StartWithPages);
            int open = myPage.pageQueue.Count;
            home.GetComponentInChildren<Menu>().GetComponentsInChildren<Button>()[id].onClick.Invoke();

            Assert.Equal(open + 1, myPage.pageQueue.Count);
            Assert.IsType(page, myPage.pageQueue.Last());
            Assert.True(myPage.pageQueue.Last().gameObject.activeSelf);
        }

        [Theory]
        [InlineData(0, "Profile")]
        [InlineData(1, "Achievement")]
        [InlineData(2, "SubMenu")]
        [InlineData(3, "Setting")]
        public void HOME33_MenuTogglesOpenTheirPanelsAndAchievementsClearsTheBadge(int id, string shown)
        {
            // A mission mark of 3 shows the menu's new badge.
            Server.Mark["mission"] = 3;
            Open(0, StartWithPages);
            var toggles = home.GetComponentInChildren<MenuToggles>();
            var container = home.GetComponentInChildren<MenuContainer>();
            Assert.True(toggles.newFlag.activeSelf);
            // The toggle is chosen before the menu button is clicked. Ids 0 and 1 push the Profile
            // or Achievement page, and only Achievement clears the badge.
            toggles.togglelist[id].isOn = true;
            home.pot.menuButton.GetComponent<Button>().onClick.Invoke();

            Assert.Equal(id != 1, toggles.newFlag.activeSelf);
            if (id < 2) Assert.Equal(shown, myPage.pageQueue.Last().GetType().Name);
            else
            {
                // Ids 2 and 3 open a panel inside the menu instead, and exactly that panel is
                // active. Its Back button returns to the menu and turns the toggle off.
                Assert.Equal(new[] { shown }, new Component[] { container.menu, container.subMenu, container.setting }.Where(c => c.gameObject.activeSelf).Select(c => c.name));
                (id == 3 ? container.setting.transform : container.subMenu.transform).Find("Back").GetComponent<Button>().onClick.Invoke();
                Assert.True(container.menu.gameObject.activeSelf);
                Assert.False(toggles.togglelist[id].isOn);
            }
        }

        [Theory]
        [InlineData(false, 0, typeof(HomeMyPage))]
        [InlineData(false, 1, typeof(Notice))]
        [InlineData(false, 2, typeof(Qa))]
        [InlineData(true, 0, typeof(Rule))]
        [InlineData(true, 1, typeof(Sct))]
        [InlineData(true, 2, typeof(Settlement))]
        [InlineData(true, 3, typeof(Credit))]
        [InlineData(true, 4, typeof(Privacypolicy))]
        public void HOME34_SubMenusOpenTheirPages(bool next, int id, Type page)
        {
            // The sub menu is switched on directly. Button 4 swaps it for the next menu, whose
            // buttons 0 to 4 push the pages listed in rows 4 to 8.
            Open(0, StartWithPages);
            var sub = home.GetComponentInChildren<MenuContainer>(true).subMenu;
            sub.gameObject.SetActive(true);
            int open = myPage.pageQueue.Count;
            if (next)
            {
                sub.buttonList[4].onClick.Invoke();
                Assert.True(sub.subNextMenu.gameObject.activeSelf);
                Assert.False(sub.gameObject.activeSelf);
                sub.subNextMenu.buttonList[id].onClick.Invoke();
            }
            else sub.buttonList[id].onClick.Invoke();

            Assert.Equal(open + 1, myPage.pageQueue.Count);
            Assert.IsType(page, myPage.pageQueue.Last());
        }

        [Fact]
        public void HOME34_MailCarriesThePlayersNameIdAndVersion()
        {
            Open();
            // Sub-menu button 3 opens a mailto URL. The logged URL is unescaped before checking
            // that the body carries the player name, user id and app version lines.
            home.GetComponentInChildren<MenuContainer>(true).subMenu.buttonList[3].onClick.Invoke();

            string mail = Uri.UnescapeDataString(StandIn.Logs.Single(l => l.Contains("OpenURL: mailto:")));
            Assert.Contains("ユーザー名:テストプレイヤー\r\n・ユーザーID:12345678\r\n・アプリバージョン:ver 1.0.1", mail);
        }

        [Fact]
        public void HOME35_SwitchOpensTheCarouselAndClearsTheBadge()
        {
            // A mypage_change mark of 2 shows the switch badge. Pressing the switch opens the
            // carousel, stores 2 under MYPAGE_CHANGE, and UpdateData must not bring the badge
            // back.
            Server.Mark["mypage_change"] = 2;
            Open(0, () => { SeedBedPages.Register(); return MyPageRoot.Start(); });
            var badge = home.switchButton.newFlag;
            Assert.True(badge.activeSelf);

            home.switchButton.GetComponent<Button>().onClick.Invoke();
            Assert.True(myPage.GetPage<CarouselUI>().gameObject.activeSelf);
            Assert.False(badge.activeSelf);
            Assert.Equal(2, PlayerPrefs.GetInt("MYPAGE_CHANGE"));
            home.UpdateData();
            Assert.False(badge.activeSelf);
        }
    }
}
