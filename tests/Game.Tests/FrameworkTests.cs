using System.Collections.Generic;
using System.Linq;
using FenteLio;
using Prefabs;
using Tween;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each cache test gets the manager through Cache() and checks persistence by calling
    /// Restart(), so any value it asserts afterwards must have been read back from disk.
    /// </summary>
    public class FrameworkTests : GameTest
    {
        [Fact]
        public void BOOT6_MainSceneStartShowsTheSpinnerWhileItBuildsTheLayersAndLoadsSoundAndSprites()
        {
            // The spinner is up only while MyPageRoot.Start is running, so it is sampled on every
            // frame; `|=` keeps the flag true once any frame has seen it.
            bool spinnerSeen = false;
            System.Action watch = () =>
            {
                var init = Object.FindObjectOfType<GameInitialization>();
                spinnerSeen |= init != null && init.longLoadingMediator.gameObject.activeSelf;
            };
            StandIn.OnFrame += watch;
            FenteLio.MyPage myPage;
            // The finally block unhooks the watcher even if Start throws, so it can't keep firing
            // on frames run by later tests.
            try { myPage = MyPageRoot.Start(); }
            finally { StandIn.OnFrame -= watch; }

            Assert.True(spinnerSeen);
            // Once Start has returned, the spinner must be hidden again.
            Assert.False(SingleMonoBehaviour<GameInitialization>.GetInstance().longLoadingMediator.gameObject.activeSelf);
            // Sibling order is draw order in Unity UI, so UILayer_Top is listed last and draws
            // over every other layer.
            Assert.Equal(new[] { "UILayer_Bottom", "UILayer_MapSceneAbout", "UILayer_Fixed", "UILayer_Common", "UILayer_Movie",
                "UILayer_FontCommon", "UIEffectLayer", "UILayer_Top" }, Children(myPage.container).Select(t => t.name));
            // The mask root sits outside the container; DLG1 shows that dialogs are parented under
            // its UILayer_Mask child.
            Assert.Equal("UILayer_Mask", myPage.mask.GetChild(0).name);
            // One key from each loaded dictionary shows that the sound and sprite loads finished
            // during boot.
            Assert.Contains("SE_002", myPage.voice_se.Keys);
            Assert.Contains("BGM_001", myPage.voice_bgm.Keys);
            Assert.Contains("item_1", myPage.sprite_commons.Keys);
            Assert.Contains("tanetama_1", myPage.sprite_headicons.Keys);
            Assert.NotNull(myPage.GetComponent<SoundManager>());
        }

        [Fact]
        public void BOOT6_StartupAskForTheSeedBedTutorialDoesNotUseItUp()
        {
            // The argument says whether to record the tutorial as seen, and the result says
            // whether it was seen before the call. Asking with false twice changes nothing, the
            // true call still returns false, and only after it does false return true.
            var cache = Cache();

            Assert.False(cache.TutorialNaedoko(false));
            Assert.False(cache.TutorialNaedoko(false));
            Assert.False(cache.TutorialNaedoko(true));
            Assert.True(cache.TutorialNaedoko(false));
        }

        [Fact]
        public void BOOT7_ShowPageStacksPagesAndTheBackButtonReturnsToThePreviousPage()
        {
            // Register makes Rule and Credit available to ShowPage.
            AccountPages.Register();
            var myPage = MyPageRoot.Start();

            // Showing a second page hides the first but keeps it on pageQueue, and both are
            // parented under UILayer_Common.
            var rule = myPage.ShowPage<Rule>();
            var credit = myPage.ShowPage<Credit>();
            Assert.Equal("UILayer_Common", credit.transform.parent.name);
            Assert.False(rule.gameObject.activeSelf);
            Assert.True(credit.gameObject.activeSelf);

            credit.btn_back.onClick.Invoke();

            Assert.False(credit.gameObject.activeSelf);
            Assert.True(rule.gameObject.activeSelf);
            // The back button pops only the top page, so rule is left alone on the queue.
            Assert.Equal(new BasePage[] { rule }, myPage.pageQueue);
            // The popped page stays cached while hidden, so GetPage still returns the same Credit
            // instance.
            Assert.Same(credit, myPage.GetPage<Credit>());
        }

        [Fact]
        public void BOOT7_ShowPageWithWhiteFadeSwapsThePageWhileTheScreenIsWhite()
        {
            AccountPages.Register();
            var myPage = MyPageRoot.Start();
            var rule = myPage.ShowPage<Rule>();
            var white = SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut;

            // Passing true starts the white fade at once but delays the swap. Right after the call
            // the fade is active, the new page is still hidden and the old one is still showing.
            var credit = myPage.ShowPage<Credit>(true);

            Assert.True(white.gameObject.activeSelf);
            Assert.False(credit.gameObject.activeSelf);
            Assert.True(rule.gameObject.activeSelf);
            RunUntil(() => credit.gameObject.activeSelf);
            // The swap happens at full white (alpha 1), which is when the old page is hidden
            // behind it.
            Assert.Equal(1f, white.GetComponent<Image>().color.a);
            Assert.False(rule.gameObject.activeSelf);
            RunUntil(() => !white.gameObject.activeSelf);
            // The fade object deactivates only after its alpha has come back down to 0.
            Assert.Equal(0f, white.GetComponent<Image>().color.a);
        }

        [Fact]
        public void BOOT8_InputLockTogglesTheCanvasRaycaster()
        {
            var myPage = MyPageRoot.Start();
            // DisableUIEvent and EnableUIEvent work by switching the GraphicRaycaster on the
            // canvas scaler's object, which stops and restores clicks on every UI layer.
            var raycaster = myPage.myPageCanvasScaler.GetComponent<GraphicRaycaster>();

            myPage.DisableUIEvent();
            Assert.False(raycaster.enabled);
            myPage.EnableUIEvent();
            Assert.True(raycaster.enabled);
        }

        [Fact]
        public void BOOT9_ShortLoadingShowsWhileAServerCallIsOut()
        {
            var myPage = MyPageRoot.Start();
            var shortLoading = SingleMonoBehaviour<GameInitialization>.GetInstance().shortLoadingMediator.gameObject;

            // While the player/tutorial request is pending, the short loading overlay is shown; it
            // is hidden again once the reply arrives.
            myPage.SendTutorialStatus(1);

            Assert.True(shortLoading.activeSelf);
            RunUntil(() => !shortLoading.activeSelf);
            Assert.Contains(Server.Requests, r => r.Path == "player/tutorial");
        }

        [Fact]
        public void BOOT10_WhiteFadeShowsTheSerifLinesThenRunsItsCallbacksAndFadesBack()
        {
            MyPageRoot.Start();
            var white = SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut;
            var order = new List<string>();
            var serifs = new List<SerifJson.SerifData>
            {
                new SerifJson.SerifData { serif = "おはよう", time = 0.5f },
                new SerifJson.SerifData { serif = "またね", time = 0.5f }
            };

            // The argument order is the whiteOut callback, the whiteIn callback, the text
            // callback, then the lines. The assertions show that the text callback fires first,
            // then whiteOut, then whiteIn.
            white.Play(() => order.Add("whiteOut"), () => order.Add("whiteIn"), () => order.Add("text"), serifs);

            // The lines fill txt_group in list order, and all of them are visible before any
            // callback runs.
            Assert.Equal(new[] { "おはよう", "またね" }, white.txt_group.Select(t => t.text));
            Assert.All(white.txt_group, t => Assert.True(t.gameObject.activeInHierarchy));
            // When the first callback (text) fires, the screen is already fully white.
            RunUntil(() => order.Count == 1);
            Assert.Equal(1f, white.GetComponent<Image>().color.a);
            RunUntil(() => !white.gameObject.activeSelf);
            Assert.Equal(new[] { "text", "whiteOut", "whiteIn" }, order);
            Assert.Equal(0f, white.GetComponent<Image>().color.a);
        }

        [Fact]
        public void DLG1_DialogRegistryBuildsTheRegisteredDialogsHiddenAndShowsThemOnTop()
        {
            // CommonDialog is built without being registered, PlantMoveDialog has to be
            // registered, and ItemUseDialog is never built here, so GetDialog returns null for it.
            Dialogs.Register<PlantMoveDialog>();
            var myPage = MyPageRoot.Start();

            var common = myPage.GetDialog<CommonDialog>();
            Assert.Equal("UILayer_Mask", common.transform.parent.name);
            Assert.False(common.gameObject.activeSelf);
            Assert.Null(myPage.GetDialog<ItemUseDialog>());

            // ShowDialog returns the prebuilt instance rather than a new one, and moves it to the
            // last sibling so it draws above the other dialogs under the mask.
            Assert.Same(common, myPage.ShowDialog<CommonDialog>());
            Assert.True(common.gameObject.activeSelf);
            Assert.Equal(common.transform.parent.childCount - 1, common.transform.GetSiblingIndex());
        }

        [Fact]
        public void DLG2_MessageYesAndCloseRunTheirActionAndHideTheDialog()
        {
            var myPage = MyPageRoot.Start();
            var dialog = myPage.ShowDialog<CommonDialog>();
            int yes = 0, close = 0;

            dialog.ShowMessage("確認", "よろしいですか？", true, true);
            // The actions are set after ShowMessage. The second ShowMessage call below does not
            // clear actionClose, because closing still runs it.
            dialog.actionYes = () => yes++;
            dialog.actionClose = () => close++;
            Assert.Equal("確認", dialog.txtTitle.text);
            Assert.Equal("よろしいですか？", dialog.txtMsg.text);
            dialog.btnYes.onClick.Invoke();
            // Each button runs only its own action and hides the dialog; the yes count stays at 1
            // after the close.
            Assert.Equal((1, 0), (yes, close));
            Assert.False(dialog.gameObject.activeSelf);

            dialog.ShowMessage("確認", "よろしいですか？", true, true);
            dialog.btnClose.onClick.Invoke();
            Assert.Equal((1, 1), (yes, close));
            Assert.False(dialog.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void DLG2_MessageShowsTheButtonsAskedForAndPlacesTheTextByTheYesButton(bool showClose, bool showYes)
        {
            var myPage = MyPageRoot.Start();
            var dialog = myPage.ShowDialog<CommonDialog>();

            dialog.ShowMessage("お知らせ", "本文", showClose, showYes);

            Assert.Equal(showClose, dialog.btnClose.gameObject.activeSelf);
            Assert.Equal(showYes, dialog.btnYes.gameObject.activeSelf);
            // The message sits 40 above centre when the yes button is shown and 40 below it when
            // it is not. For example, (true, false) gives -40.
            Assert.Equal(showYes ? 40f : -40f, dialog.txtMsg.rectTransform.anchoredPosition.y);
        }

        [Fact]
        public void DLG3_ConfirmNoRunsActionNoOnceAndHidesTheDialog()
        {
            Dialogs.Register<PlantMoveDialog>();
            var myPage = MyPageRoot.Start();
            var dialog = myPage.ShowDialog<PlantMoveDialog>();
            int no = 0;

            // A null yes action is accepted. Only the no action is exercised here.
            dialog.ShowConfirmDialog("移動", "植え替えますか？", null, () => no++);
            Assert.Equal("植え替えますか？", dialog.txtMsg.text);
            dialog.btnNo.onClick.Invoke();
            Assert.Equal(1, no);
            Assert.False(dialog.gameObject.activeSelf);

            // Reopening the dialog without calling ShowConfirmDialog again and pressing no leaves
            // the count at 1, so the no action runs once per ShowConfirmDialog and is dropped
            // after it runs.
            dialog.gameObject.SetActive(true);
            dialog.btnNo.onClick.Invoke();
            Assert.Equal(1, no);
            Assert.False(dialog.gameObject.activeSelf);
        }

        [Fact]
        public void BOOT13_TweenReachesItsEndValueThenFiresOnTweenDoneAndCompleteOnce()
        {
            var go = new GameObject("Fade");
            // The object is inactive while the tween is set up, so the tween starts from the set
            // values only when the object is activated.
            go.SetActive(false);
            var image = go.AddComponent<Image>();
            var tween = go.AddComponent<TweenImageColor>();
            tween.duration = 0.5f;
            tween.from = new Color(1f, 1f, 1f, 0f);
            tween.to = Color.white;
            int done = 0, complete = 0;
            tween.onTweenDone = () => done++;
            tween.complete = () => complete++;

            go.SetActive(true);
            StandIn.RunSeconds(0.25f);
            // At 0.25 s of a 0.5 s tween, alpha is about halfway. The 0.3 to 0.7 range allows for
            // easing as well as a linear curve.
            Assert.InRange(image.color.a, 0.3f, 0.7f);
            Assert.Equal((0, 0), (done, complete));
            StandIn.RunSeconds(0.5f);

            Assert.Equal(Color.white, image.color);
            // After 0.75 s in total, the colour has settled on `to`, both callbacks have fired
            // exactly once, and the tween has disabled itself so it does not run again.
            Assert.Equal((1, 1), (done, complete));
            Assert.False(tween.enabled);
        }

        [Fact]
        public void TUT4_TutorialIsDueOnceAndItsVisitSurvivesARestart()
        {
            var cache = Cache();
            // Unlike TutorialNaedoko, TutorialMypage records the visit on the first ask: it
            // returns false once and true from then on.
            Assert.False(cache.TutorialMypage());
            Assert.True(cache.TutorialMypage());

            cache = Restart();

            Assert.True(cache.TutorialMypage());
            // Each tutorial has its own flag, so the home page visit does not count for the depot.
            Assert.False(cache.TutorialDepot());
        }

        [Fact]
        public void DLG7_DontAskAgainIsKeptPerDialogAndSurvivesARestart()
        {
            var cache = Cache();
            Assert.False(cache.IsDialogChecked(DialogCheckedType.MoveNaedokoToPlanter));
            cache.AddDialogChecked(DialogCheckedType.MoveNaedokoToPlanter);

            cache = Restart();

            Assert.True(cache.IsDialogChecked(DialogCheckedType.MoveNaedokoToPlanter));
            // Flags are kept per DialogCheckedType, so checking one type leaves the others
            // unchecked.
            Assert.False(cache.IsDialogChecked(DialogCheckedType.MovePlanterToDepot));
        }

        [Fact]
        public void HOME28_BannerQueueAddsAndRemovesMessagesAcrossARestart()
        {
            var cache = Cache();
            cache.AddMessage(1);
            cache.AddMessage(2);
            // The two messages get ids 1 and 2, and the first one returned (id 1) is removed.
            cache.RemoveMessage(cache.GetMessages()[0]);

            cache = Restart();
            Assert.Equal(new[] { (2, 2) }, cache.GetMessages().Select(m => (m.id, m.msgId)));
            cache.AddMessage(1);
            // The id counter survives the restart and is not reused, so the new message gets id 3
            // and not 1.
            Assert.Equal(new[] { (2, 2), (3, 1) }, cache.GetMessages().Select(m => (m.id, m.msgId)));

            cache.RemoveAllMessages();
            // RemoveAllMessages also clears the saved list, so a fresh restart finds no messages.
            Assert.Empty(Restart().GetMessages());
        }

        [Fact]
        public void HOME6_NewSeedIsNewOncePerTransplantTimeAcrossARestart()
        {
            var cache = Cache();
            // A given transplant time counts as new only on the first ask; the answer is saved,
            // and a different time is new again.
            Assert.True(cache.IsNewSeed(1000));
            Assert.False(cache.IsNewSeed(1000));

            cache = Restart();

            Assert.False(cache.IsNewSeed(1000));
            Assert.True(cache.IsNewSeed(2000));
        }

        [Fact]
        public void HOME9_HandledPlantersKeepTheLatestTwelveAcrossARestart()
        {
            var cache = Cache();
            // Thirteen ids are added to a list that keeps twelve, so the oldest (1) is dropped and
            // ids 2 to 13 remain.
            for (int id = 1; id <= 13; id++) cache.AddHandle(id);

            Assert.Equal(Enumerable.Range(2, 12), Restart().GetHandle().ids);
        }

        [Fact]
        public void COL3_MemorialIsNewUntilViewedPerKindAcrossARestart()
        {
            var cache = Cache();
            // With a last argument of 0 the memorial is never new; a non-zero value makes it new
            // until AddLocalMemorial records it. The record is keyed by both of the first two
            // arguments, so (6, 7) is still new after (4, 7) has been viewed.
            Assert.False(cache.IsFirstViewMemorial(4, 7, 0));
            Assert.True(cache.IsFirstViewMemorial(4, 7, 1500000000));
            cache.AddLocalMemorial(4, 7);

            cache = Restart();

            Assert.False(cache.IsFirstViewMemorial(4, 7, 1500000000));
            Assert.True(cache.IsFirstViewMemorial(6, 7, 1500000000));
        }

        [Fact]
        public void SingleMonoBehaviourFindsTheLiveInstanceOrNone()
        {
            // GetInstance returns null when there is no instance and does not create a GameObject.
            Assert.Null(SingleMonoBehaviour<LocalDataCacheManager>.GetInstance());
            Assert.Null(GameObject.Find("LocalDataCacheManager"));

            var inScene = new GameObject("Cache").AddComponent<LocalDataCacheManager>();
            Assert.Same(inScene, SingleMonoBehaviour<LocalDataCacheManager>.GetInstance());

            Object.DestroyImmediate(inScene.gameObject);
            // This compares with Unity's `==` rather than using Assert.Null, because a destroyed
            // component is still a non-null C# reference and only Unity's overloaded equality
            // reports it as null.
            Assert.True(SingleMonoBehaviour<LocalDataCacheManager>.GetInstance() == null);
        }

        // The app restarting: the engine starts afresh on the same persistent folder.
        private static LocalDataCacheManager Restart()
        {
            // Reset clears the live scene but keeps the persistent folder, so the next Cache()
            // builds a new manager that loads whatever was saved.
            StandIn.Reset();
            return Cache();
        }

        // the local cache on the shared object
        private static LocalDataCacheManager Cache()
        {
            // Shared() must run first so that the manager exists; without it, GetInstance returns
            // null, as the SingleMonoBehaviour test shows.
            MyPageRoot.Shared();
            return SingleMonoBehaviour<LocalDataCacheManager>.GetInstance();
        }

    }
}
