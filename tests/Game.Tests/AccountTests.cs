/*
 * Drives the account pages against the test server: the friend list (Coconet), the profile with
 * name change and transfer codes, achievements, news, help and the legal text pages. Each test
 * edits Server.State, opens pages through Open and ShowPage, presses buttons by invoking their
 * onClick events, and runs frames until the expected text appears. It then checks the widgets and
 * the request bodies returned by Sent. Edits to Server.State made before Open shape the first
 * load. Edits made after Open only shape the replies to later requests, which is how tests choose
 * what a reply will say.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteLio;
using Prefabs;
using Newtonsoft.Json.Linq;
using Scripts.ThirdParty;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Helpers below only read widgets, except ShowAchievement and ShowProfile, which may also
    /// switch tabs.
    /// </summary>
    public class AccountTests : GameTest
    {
        /// <summary>
        /// Text colour of the selected achievement tab, written as 0–255 channel values scaled to
        /// Unity's 0–1 range.
        /// </summary>
        private static readonly Color Orange = new Color(234 / 255f, 147 / 255f, 10 / 255f, 1f);
        /// <summary>
        /// Row names in the order the page shows them for the fixture's mission states, not sorted
        /// by name. ACH2 shows the first daily row is the one claimable entry.
        /// </summary>
        private static readonly string[] Daily = { "デイリー実績1", "デイリー実績3", "デイリー実績2" };
        private static readonly string[] Total = { "実績2", "実績3", "実績1" };

        /// <summary>
        /// Unix seconds at call time. created_at, get_at and code_end_at are placed relative to it,
        /// so results do not depend on the run date.
        /// </summary>
        private static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>
        /// Error and result popups of every page appear in this one dialog, so tests read titles
        /// and messages here.
        /// </summary>
        private static CommonDialog Common => SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog;

        /// <summary>
        /// Pages are registered before Start builds MyPage. TutorialCoconet is called only after
        /// Start has returned.
        /// </summary>
        private FenteLio.MyPage Open()
        {
            AccountPages.Register();
            MyPageRoot.SignIn();
            var myPage = MyPageRoot.Start();
            LocalDataCacheManager.GetInstance().TutorialCoconet();
            return myPage;
        }

        /// <summary>
        /// Reads T from each child in child order. A child lacking T yields null rather than being
        /// skipped.
        /// </summary>
        private static IEnumerable<T> Children<T>(Transform t) => Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<T>());

        /// <summary>
        /// Only active items count, so hidden leftover rows cannot match. First throws if no active
        /// row has that friend_id, which fails the test. Callers fetch the row again after a reply.
        /// </summary>
        private static CoconetItem Row(Coconet page, int friendId) =>
            page.items.Where(i => i.activeSelf).Select(i => i.GetComponent<CoconetItem>()).First(r => r.friendData.friend_id == friendId);

        /// <summary>
        /// The followed/total label. With one of two friends followed it reads "1/2"; unfollowing
        /// 101 makes it "0/2", following 102 makes it "2/2".
        /// </summary>
        private static string Count(Coconet page) => page.transform.Find("Top/Image/Num").GetComponent<Text>().text;

        private static AchievementItem[] Rows(Achievement page) => Children<AchievementItem>(page.container).ToArray();

        private static string[] Names(Achievement page) => Rows(page).Select(r => r.nameField.text).ToArray();

        /// <summary>
        /// One frame after ShowPage lets the page build its rows. With tab 1 the second toggle is
        /// turned on, and the second frame lets the page rebuild for that tab. Any other tab value
        /// keeps the page's default.
        /// </summary>
        private static Achievement ShowAchievement(FenteLio.MyPage myPage, int tab = 0)
        {
            var page = myPage.ShowPage<Achievement>();
            StandIn.RunFrame();
            if (tab == 1) page.shopToggleList[1].toggle.isOn = true;
            StandIn.RunFrame();
            return page;
        }

        /// <summary>
        /// No frame follows the tab switch, since PRO1 shows the profile swaps its halves within
        /// the setter call.
        /// </summary>
        private static Profile ShowProfile(FenteLio.MyPage myPage, bool right = false)
        {
            var page = myPage.ShowPage<Profile>();
            StandIn.RunFrame();
            if (right) page.shopToggleList[1].toggle.isOn = true;
            return page;
        }

        [Fact]
        public void NET1_CoconetListsFollowedPlayersFirstWithDaysIconsAndTheCount()
        {
            var friends = (JArray)Server.State["friend_list"];
            // Reversing the fixture's first two friends checks that the followed player comes
            // first whatever order the server sends.
            Server.State["friend_list"] = new JArray(friends[1], friends[0]);
            var page = Open().ShowPage<Coconet>();

            var rows = page.items.Select(i => i.GetComponent<CoconetItem>()).ToArray();
            Assert.Equal(new[] { "フレンドA", "フレンドB" }, rows.Select(r => r.txt_name.text));
            Assert.Equal(new[] { "10日", "3日" }, rows.Select(r => r.txt_time.text));
            // Each row shows exactly one of its two buttons: unfollow for the followed friend,
            // follow for the other.
            Assert.Equal(new[] { true, false }, rows.Select(r => r.unfollow.gameObject.activeSelf));
            Assert.Equal(new[] { false, true }, rows.Select(r => r.follow.gameObject.activeSelf));
            // Sprites and tints of the first row's icons are checked as the fixture sets them. A
            // hidden icon3 keeps the background sprite named empty.
            Assert.Equal("common_flower_1_icon", rows[0].icon0.sprite.name);
            Assert.Equal(Color.white, rows[0].icon0.color);
            Assert.Equal("common_seeding_2_icon", rows[0].icon1.sprite.name);
            Assert.Equal(Color.gray, rows[0].icon1.color);
            Assert.False(rows[0].icon3.gameObject.activeSelf);
            Assert.Equal("empty", rows[0].iconback3.sprite.name);
            Assert.Equal("1/2", Count(page));
        }

        // 101 is followed (unfollow, mode 2), 102 is not (follow, mode 1); the server answers the changed list.
        [Theory]
        [InlineData(101, 2, "0/2")]
        [InlineData(102, 1, "2/2")]
        public void NET2_FollowButtonSendsTheModeAndTheRowShowsTheServersAnswer(int friendId, int mode, string count)
        {
            var page = Open().ShowPage<Coconet>();
            // The row is captured first. The next statement sets is_follow to what the server
            // holds after the action (1 after a follow, 0 after an unfollow), so the reply lists
            // the change.
            var row = Row(page, friendId);
            ((JArray)Server.State["friend_list"]).First(f => (int)f["friend_id"] == friendId)["is_follow"] = mode == 1 ? 1 : 0;

            (mode == 1 ? row.follow : row.unfollow).GetComponent<Button>().onClick.Invoke();
            // The reply arrives over several frames, so the test waits for the count label rather
            // than checking at once.
            RunUntil(() => Count(page) == count);

            // Single also fails if one click sends the request twice.
            Assert.Equal("{\"friend_id\":" + friendId + ",\"mode\":" + mode + "}", Sent("friend/follow").Single());
            // Fetched again because the page may have rebuilt its rows from the reply.
            row = Row(page, friendId);
            Assert.Equal(mode == 1, row.unfollow.gameObject.activeSelf);
            Assert.Equal(mode == 2, row.follow.gameObject.activeSelf);
        }

        [Fact]
        public void NET2_FailedFollowLeavesTheRowAsItWas()
        {
            var page = Open().ShowPage<Coconet>();
            var row = Row(page, 102);
            // The next friend/follow request is answered with error status 1003 instead of a
            // normal reply.
            Server.FailNext("friend/follow", "1003");

            row.follow.GetComponent<Button>().onClick.Invoke();
            // The shared dialog opening marks that the error has reached the page.
            RunUntil(() => Common.gameObject.activeSelf);

            Assert.Equal(LanguageJP.NET_ERROR_TITLE, Common.txtTitle.text);
            // friendData, the follow button and the count all keep their pre-click values: 0,
            // shown and "1/2".
            Assert.Equal(0, row.friendData.is_follow);
            Assert.True(row.follow.gameObject.activeSelf);
            Assert.Equal("1/2", Count(page));
        }

        [Fact]
        public void NET3_FriendListLogicAsksForTheListAndTheReplyRefillsModel()
        {
            var page = Open().ShowPage<Coconet>();
            ((JArray)Server.State["friend_list"]).RemoveAt(1);
            // The second friend was removed from the server after the page loaded. A Model holding
            // only 101 therefore proves it was refilled from this request's reply.
            var logic = page.GetComponent<FriendListLogic>();
            bool done = false;
            logic.complete = () => done = true;

            // complete was set before SendAPI, since done flips only through it.
            logic.SendAPI();
            RunUntil(() => done);

            Assert.Single(Sent("friend/list"));
            Assert.Equal(new[] { 101 }, Model.GetInstance.UPDATE_INFO.friend_list.Select(f => f.friend_id));
        }

        [Fact]
        public void PRO1_ProfileShowsNameCodeDaysPlantersCollectionAndSwitchesTabs()
        {
            // Three days and one minute before now. The extra minute keeps the age past the third
            // day boundary, so the label reads 3日.
            Server.State["player"]["created_at"] = Now - 3 * 86400 - 60;
            // The fourth planter gets target_type 0. The checks below expect its icon hidden and
            // its slot's background Image enabled instead.
            Server.State["planter_list"][3]["target_type"] = 0;
            var myPage = Open();
            var json = JsonManager.GetInstance();
            // The total is counted before a voice entry with is_se 1 is appended. The label still
            // shows this count, so sound-effect entries are left out of the total.
            int memorials = json.voiceJson.data.Length + json.illustrationJson.data.Length + json.animationJson.data.Length;
            json.voiceJson.data = json.voiceJson.data.Append(new VoiceJson.VoiceData { id = 99, is_se = 1 }).ToArray();

            var page = ShowProfile(myPage);

            Assert.Equal("テストプレイヤー", page.nameText.text);
            Assert.Equal("12345678", page.idText.text);
            Assert.Equal("3日", page.dayText.text);
            Assert.Equal(new[] { true, true, true, false }, page.iconList.Select(i => i.gameObject.activeSelf));
            Assert.Equal(new[] { false, false, false, true }, page.iconList.Select(i => i.transform.parent.GetComponent<Image>().enabled));
            Assert.Equal("common_seed_1_icon", page.imageList[0].sprite.name);
            Assert.Equal("common_flower_3_icon", page.imageList[2].sprite.name);
            Assert.Equal("タネコ    1/3種類", page.type1.text);
            Assert.Equal("コナエ    1/3種類", page.type2.text);
            Assert.Equal("オハナ    1/3種類", page.type3.text);
            Assert.Equal("4/" + memorials + "種類", page.type.text);

            // Setting isOn swaps the halves without running a frame.
            page.shopToggleList[1].toggle.isOn = true;

            Assert.True(page.right.activeSelf);
            Assert.False(page.left.activeSelf);
            // The selected tab's text turns (255, 179, 59)/255 and the other turns white.
            Assert.Equal(new Color(1f, 179 / 255f, 59 / 255f), page.tabTextList[1].color);
            Assert.Equal(Color.white, page.tabTextList[0].color);
        }

        [Theory]
        [InlineData(" Taro ")]
        [InlineData("abc")]
        [InlineData("123")]
        [InlineData("!")]
        [InlineData("ハナコ")]
        public void PRO2_ChangeNameSendsAnOrdinaryNameAndShowsTheServersName(string typed)
        {
            var myPage = Open();
            var page = ShowProfile(myPage);
            page.btn_changename.onClick.Invoke();
            var dialog = myPage.GetDialog<ChangeNameDialog>();
            Assert.True(dialog.gameObject.activeSelf);
            // The server is set to echo the trimmed name, e.g. " Taro " becomes "Taro". The test
            // waits for that reply to reach the label.
            string name = typed.Trim();
            Server.State["player"]["name"] = name;

            dialog.input.text = typed;
            dialog.btnYes.onClick.Invoke();
            RunUntil(() => page.nameText.text == name);

            Assert.False(dialog.gameObject.activeSelf);
            Assert.Equal(name, GameConstant.userName);
            // The body must hold the trimmed name, not what was typed.
            Assert.Equal(name, (string)JObject.Parse(Sent("player/updatename").Single())["name"]);
        }

        /// <summary>
        /// Cases are a blank name, nine characters (over the limit), a listed word, two symbols,
        /// and escaped characters beyond the Basic Multilingual Plane or with a combining mark. All
        /// of them must be rejected before any request.
        /// </summary>
        [Theory]
        [InlineData(" ", "入力を確認できません")]
        [InlineData("123456789", "制限文字数を超過しています")]
        [InlineData("NGワード1", "禁止語句が含まれています")]
        [InlineData("©", "禁止語句が含まれています")]
        [InlineData("☀", "禁止語句が含まれています")]
        [InlineData("ハナ\U0001F601", "禁止語句が含まれています")]
        [InlineData("\U0001F1EF\U0001F1F5", "禁止語句が含まれています")]
        [InlineData("#\u20E3", "禁止語句が含まれています")]
        public void PRO2_NameCheckRejectsEmptyLongNgNamesAndListedSymbols(string typed, string title)
        {
            var myPage = Open();
            ShowProfile(myPage).btn_changename.onClick.Invoke();
            var dialog = myPage.GetDialog<ChangeNameDialog>();

            dialog.input.text = typed;
            dialog.btnYes.onClick.Invoke();
            // Ten frames give a wrongly accepted name time to be sent, so the empty Sent below
            // means nothing was sent, not merely nothing yet.
            StandIn.RunFrames(10);

            Assert.True(Common.gameObject.activeSelf);
            Assert.Equal(title, Common.txtTitle.text);
            // The name dialog stays open for another try.
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Empty(Sent("player/updatename"));
        }

        // The first-start name dialog rejects what the name change rejects (F-38).
        [Fact]
        public void PRO7_FirstStartNameRejectsTheSymbolsTheNameChangeRejects()
        {
            Open();
            // The first-start dialog is built under a fresh Main object and shown by hand.
            var dialog = Scenes.EnterUserNameDialog(new GameObject("Main").transform);
            dialog.gameObject.SetActive(true);
            bool? accepted = null;
            // accepted stays null if the dialog never reports; Assert.False fails on null too.
            dialog.unityAction = (ok, name) => accepted = ok;

            dialog.input.text = "ハナ\U0001F601";
            // No frames run before the checks, so the rejection and its dialog must happen within
            // the click.
            dialog.btnYes.onClick.Invoke();

            Assert.False(accepted);
            Assert.Equal("禁止語句が含まれています", Common.txtTitle.text);
            Assert.True(dialog.gameObject.activeSelf);
        }

        // A second visit must not add a second handler (F-57).
        [Fact]
        public void PRO3_TransferCodeSendsOnceAfterTwoVisitsAndRestartsThroughSplash()
        {
            Scenes.SceneCombineManager();
            var myPage = Open();
            // Opening, leaving and reopening the profile gives two visits. A handler added on each
            // visit would send the code twice and make Single below fail.
            ShowProfile(myPage).btn_back.onClick.Invoke();
            var page = ShowProfile(myPage, true);

            // The spaces around the code must be trimmed before sending.
            page.input_migration.text = " MIGRATE01 ";
            page.btn_migration.onClick.Invoke();
            RunUntil(() => Common.gameObject.activeSelf);
            // Extra frames let a second request, if any, arrive before Single counts them.
            StandIn.RunFrames(5);

            Assert.Equal("{\"code\":\"MIGRATE01\"}", Sent("player/migration").Single());
            Assert.Equal("IDを認証しました", Common.txtTitle.text);
            Common.btnYes.onClick.Invoke();
            // Confirming the result dialog must end with the Splash scene loaded.
            RunUntil(() => StandIn.LoadedScenes.Contains("Splash"));
        }

        [Fact]
        public void PRO3_BlankTransferCodeAsksForInputAndSendsNothing()
        {
            var page = ShowProfile(Open(), true);

            // Whitespace only counts as empty. The input title shows and no migration request goes
            // out within ten frames.
            page.input_migration.text = "  ";
            page.btn_migration.onClick.Invoke();
            StandIn.RunFrames(10);

            Assert.Equal("入力を確認できません", Common.txtTitle.text);
            Assert.Empty(Sent("player/migration"));
        }

        // code_end_at from now (0 = none issued); -3600 is a code that ended within the day (F-55).
        [Theory]
        [InlineData(0, true)]
        [InlineData(-2 * 86400, true)]
        [InlineData(-3600, true)]
        [InlineData(3600, false)]
        public void PRO4_IssueCodeAsksForANewCodeUnlessTheLastIsValidAndCopiesIt(int endFromNow, bool issued)
        {
            // 0 means no code was ever issued; otherwise the expiry is placed relative to now.
            // Never issued, expired two days ago, or expired an hour ago all ask for a new code.
            // Expiring in an hour reuses the fixture's MIGRATE01.
            Server.State["player"]["code_end_at"] = endFromNow == 0 ? 0 : Now + endFromNow;
            var myPage = Open();
            var page = ShowProfile(myPage, true);
            // Set after Open, so only the reply to a new issue request carries NEWCODE.
            Server.State["player"]["migration_code"] = "NEWCODE";
            var dialog = myPage.GetDialog<IssueMigrationDialog>();

            page.btn_issue_migration.onClick.Invoke();
            // The dialog shows in both cases, whether or not a request was sent.
            RunUntil(() => dialog.gameObject.activeSelf);

            string code = issued ? "NEWCODE" : "MIGRATE01";
            Assert.Equal(issued ? 1 : 0, Sent("player/issue_migration").Length);
            Assert.Equal("引き継ぎIDを発行しました", dialog.txtTitle.text);
            Assert.Equal(code, dialog.input.text);
            dialog.btn_copy.onClick.Invoke();
            // Copying must put the shown code into ClipboardUtil.Text.
            Assert.Equal(code, ClipboardUtil.Text);
        }

        [Fact]
        public void ACH1_AchievementOpensOnDailyClaimableFirstAndTheTotalTabSwitches()
        {
            var myPage = Open();
            var page = ShowAchievement(myPage);

            Assert.Equal(Daily, Names(page));
            Assert.Equal(Orange, page.text1.color);
            // Opening the daily tab stores a positive ACHIEVEMENT_DAILY value in PlayerPrefs.
            Assert.True(PlayerPrefs.GetInt("ACHIEVEMENT_DAILY") > 0);

            page.shopToggleList[1].toggle.isOn = true;
            // Switching to total needs a frame before the rows are rebuilt.
            StandIn.RunFrame();

            Assert.Equal(Total, Names(page));
            Assert.Equal(Orange, page.text2.color);
            Assert.Equal(Color.white, page.text1.color);
        }

        // Reopened after leaving on "total" (F-48).
        [Fact]
        public void ACH1_ReopenedPageShowsDailyWithItsTabOnSoTotalStillSwitches()
        {
            var myPage = Open();
            // Leaves on the total tab by opening it there and pressing back.
            ShowAchievement(myPage, 1).btn_back.onClick.Invoke();

            var page = ShowAchievement(myPage);
            Assert.Equal(Daily, Names(page));
            // The daily toggle must be on again. If total had stayed on, setting it on below would
            // be no change, the Toggle would fire nothing, and the rows would stay on daily.
            Assert.True(page.shopToggleList[0].toggle.isOn);
            page.shopToggleList[1].toggle.isOn = true;
            StandIn.RunFrame();

            Assert.Equal(Total, Names(page));
        }

        [Fact]
        public void ACH2_RowShowsRewardCountClaimStateAndNewUntilTheNextVisit()
        {
            // The first daily mission's get_at is ten seconds ago. The checks expect its row to
            // show the new marker.
            Server.State["achievement_daily_list"][0]["get_at"] = Now - 10;
            var myPage = Open();
            var page = ShowAchievement(myPage);

            var rows = Rows(page);
            Assert.Equal("item_1", rows[0].iconField.sprite.name);
            Assert.Equal("x1", rows[0].numField.text);
            Assert.Equal("Daily achievement 1 description", rows[0].descField.text);
            // Only the first row is claimable (button and border), and only the third is darkened.
            Assert.Equal(new[] { true, false, false }, rows.Select(r => r.button.enabled));
            Assert.Equal(new[] { true, false, false }, rows.Select(r => r.borderField.gameObject.activeSelf));
            Assert.Equal(new[] { false, false, true }, rows.Select(r => r.blackField.gameObject.activeSelf));
            Assert.True(rows[0].newField.gameObject.activeSelf);

            page.btn_back.onClick.Invoke();
            // Leaving and reopening counts as the next visit, after which the same row no longer
            // shows new.
            ShowAchievement(myPage);

            Assert.False(Rows(page)[0].newField.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(0, "achievement_daily_list", "デイリー実績3,デイリー実績1,デイリー実績2")]
        [InlineData(1, "achievement_list", "実績3,実績1,実績2")]
        public void ACH3_ClaimSendsTheMissionAndTabModeThenRebuildsThatTab(int tab, string list, string order)
        {
            // Tab 0 works on the daily list and tab 1 on the total list. The mode sent is tab + 1,
            // so 1 or 2.
            var page = ShowAchievement(Open(), tab);
            var mission = Server.State[list].First(a => (int)a["status"] == 0);
            // Marked received on the server only, so the rebuilt tab can reflect the claim only
            // through the reply.
            mission["status"] = 1;

            // Exactly one row per tab is claimable in the fixture; Single fails otherwise.
            Rows(page).Single(r => r.button.enabled).button.onClick.Invoke();
            RunUntil(() => Common.gameObject.activeSelf);
            // One frame after the result dialog lets the tab rebuild.
            StandIn.RunFrame();

            Assert.Equal("{\"mission_id\":" + mission["mission_id"] + ",\"mode\":" + (tab + 1) + "}", Sent("mission/receive").Single());
            Assert.Equal("アチーブメント達成報酬を受け取りました。", Common.txtMsg.text);
            // The expected order differs from Daily and Total, so the tab must have been rebuilt
            // from the reply after the claim.
            Assert.Equal(order.Split(','), Names(page));
        }

        [Fact]
        public void ACH4_MenuBadgeShowsNewMissionsUntilTheAchievementPageIsOpened()
        {
            // The server's mission mark is set to 2 before Home and Open load it.
            Server.Mark["mission"] = 2;
            MyPageRoot.Home();
            var myPage = Open();
            var menu = UnityEngine.Object.FindObjectOfType<MenuToggles>();
            Assert.True(menu.newFlag.activeSelf);

            menu.togglelist[1].isOn = true;
            // CheckNewFlag is called by hand to refresh the badge after the toggle opened the
            // page.
            menu.CheckNewFlag();

            Assert.True(myPage.GetPage<Achievement>().gameObject.activeSelf);
            Assert.False(menu.newFlag.activeSelf);
            // Raising the mark to 3 and signing in again brings the badge back. It reappears for a
            // mark above the one seen when the page was opened.
            Server.Mark["mission"] = 3;
            MyPageRoot.SignIn();
            menu.CheckNewFlag();
            Assert.True(menu.newFlag.activeSelf);
        }

        /// <summary>
        /// News entry with a fixed start_at and an empty link; only id, title and description vary.
        /// </summary>
        private static JObject Info(int id, string title, string description) =>
            new JObject { ["id"] = id, ["title"] = title, ["start_at"] = 1700000000, ["link_url"] = "", ["description"] = description };

        [Fact]
        public void PAGE1_NoticeListsTheServersNewsAndOpensOneInTheLongTextDialog()
        {
            Server.State["information_list"] = new JArray(Info(1, "メンテナンス", "明日メンテナンスを行います。"), Info(2, "イベント", "イベント開催中です。"));
            var myPage = Open();
            var page = myPage.ShowPage<Notice>();
            // One frame lets the page fill its list.
            StandIn.RunFrame();

            var rows = Children<NoticeItem>(page.noticeItem.container).ToArray();
            Assert.Equal(new[] { "メンテナンス", "イベント" }, rows.Select(r => r.nameField.text));
            rows[1].GetComponent<Button>().onClick.Invoke();

            var dialog = myPage.GetDialog<BigTextDialog>();
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal("イベント", dialog.txtTitle.text);
            Assert.Equal("イベント開催中です。", dialog.txtMsg.text);
            // A short text needs no scroll area.
            Assert.False(dialog.scrollObj.activeSelf);
        }

        // F-47: the long text's shift must not stay for the next short one.
        [Fact]
        public void PAGE1_ShortNewsAfterALongOneIsShownUnshiftedWithoutScrolling()
        {
            // Eighty lines are long enough that the dialog shows its scroll area and moves the
            // text down (y below 0).
            string longText = string.Join("\n", Enumerable.Repeat("お知らせの本文", 80));
            Server.State["information_list"] = new JArray(Info(1, "長い", longText), Info(2, "短い", "短い本文"));
            var myPage = Open();
            var page = myPage.ShowPage<Notice>();
            StandIn.RunFrame();
            var rows = Children<NoticeItem>(page.noticeItem.container).ToArray();
            var dialog = myPage.GetDialog<BigTextDialog>();

            rows[0].GetComponent<Button>().onClick.Invoke();
            Assert.True(dialog.scrollObj.activeSelf);
            Assert.True(dialog.txtMsg.rectTransform.anchoredPosition.y < 0);
            rows[1].GetComponent<Button>().onClick.Invoke();

            Assert.False(dialog.scrollObj.activeSelf);
            // The short text must have the scroll area hidden and y back at exactly 0.
            Assert.Equal(0f, dialog.txtMsg.rectTransform.anchoredPosition.y);
        }

        [Fact]
        public void PAGE2_QaListsTheHelpEntriesAndOpensOneInTheLongTextDialog()
        {
            var myPage = Open();
            var page = myPage.ShowPage<Qa>();
            StandIn.RunFrame();

            var rows = Children<QaItem>(page.qaItem.container).ToArray();
            Assert.Equal(new[] { "ヘルプ1", "ヘルプ2", "ヘルプ3" }, rows.Select(r => r.nameField.text));
            // The second entry opens with its own title and answer.
            rows[1].GetComponent<Button>().onClick.Invoke();

            var dialog = myPage.GetDialog<BigTextDialog>();
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal("ヘルプ2", dialog.txtTitle.text);
            Assert.Equal("Help 2 answer", dialog.txtMsg.text);
        }

        /// <summary>
        /// Each entry opens a page through MyPage. All four page types are assignable to Rule, so
        /// one test reads txt_title and txt_msg for each.
        /// </summary>
        public static TheoryData<Func<FenteLio.MyPage, Rule>, string> ConventionPages => new TheoryData<Func<FenteLio.MyPage, Rule>, string>
        {
            { p => p.ShowPage<Rule>(), "利用規約" },
            { p => p.ShowPage<Sct>(), "特定商取引法に基づく表記" },
            { p => p.ShowPage<Settlement>(), "資金決済法に基づく表記" },
            { p => p.ShowPage<Credit>(), "クレジット" },
        };

        [Theory]
        [MemberData(nameof(ConventionPages))]
        public void PAGE3_PAGE4_ConventionPagesShowTheirEntry(Func<FenteLio.MyPage, Rule> show, string title)
        {
            var page = show(Open());

            Assert.True(page.gameObject.activeSelf);
            Assert.Equal(title, page.txt_title.text);
            Assert.Equal(title + "の本文です。", page.txt_msg.text);
            // The message rect's height equals the text's preferred height, so the page sized the
            // box to fit its text.
            Assert.Equal(page.txt_msg.preferredHeight, page.txt_msg.rectTransform.sizeDelta.y);
        }

        [Fact]
        public void PAGE5_PrivacypolicyShowsConventionFiveFittedToItsText()
        {
            // Privacypolicy is checked outside the table with the same title, body and fit rules.
            var page = Open().ShowPage<Privacypolicy>();

            Assert.True(page.gameObject.activeSelf);
            Assert.Equal("プライバシーポリシー", page.txt_title.text);
            Assert.Equal("プライバシーポリシーの本文です。", page.txt_msg.text);
            Assert.Equal(page.txt_msg.preferredHeight, page.txt_msg.rectTransform.sizeDelta.y);
        }
    }
}
