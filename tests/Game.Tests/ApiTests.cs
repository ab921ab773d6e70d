/*
 * Checks each API logic component against the test server. A logic is built on its own GameObject,
 * given its fields, sent with SendAPI, and frames run until its complete callback fires.
 * AssertSends records what Model held at that moment. It then checks that exactly one request went
 * out with the expected path and JSON body, and that the reply's player, API and system
 * information were already in Model. Other tests cover the network error dialog that replaces
 * complete, the exchange logic's own error callback, identity at sign-up, sign-in and migration,
 * and the message update logics send upward before complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteLio;
using Prefabs;
using GameServer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tables hold Func factories, so each logic's GameObject is created when the test runs, not
    /// when xUnit gathers the data.
    /// </summary>
    public class ApiTests : GameTest
    {
        [Fact]
        public void API20_SignupStoresTheNewIdentityBeforeComplete()
        {
            // The body must carry this name, and p_code is read inside complete to show the
            // reply's identity is stored before complete runs.
            GameConstant.userName = "Hana";
            var logic = new GameObject("logic").AddComponent<SignupLogic>();
            string pcodeAtComplete = null;
            logic.complete = () => pcodeAtComplete = Model.GetInstance.UPDATE_INFO.player.p_code;
            logic.SendAPI();
            RunUntil(() => pcodeAtComplete != null);

            var request = Server.Requests.Single(r => r.Path == "signup");
            Assert.Contains("\"name\":\"Hana\"", request.Body);
            Assert.Equal((string)Server.State["player"]["p_code"], pcodeAtComplete);
            // The reply's device_id must also end up in SystemConstant.DeviceID.
            Assert.Equal((string)Server.State["player"]["device_id"], SystemConstant.DeviceID);
        }

        [Fact]
        public void API1_MemorialSaveSendsThePendingListThoughTheCallerClearsItRightAfterSendAPI()
        {
            // FMyPage.PreparedMemorialToServer hands its own list over and clears it after SendAPI (F-30).
            var pending = new List<MemorialSaveData> { new MemorialSaveData { m_id = 2, mode = 1 }, new MemorialSaveData { m_id = 3, mode = 3 } };
            // pending.Clear runs right after SendAPI, before any frame, yet the body must still
            // list both entries. The logic therefore must not read the list after SendAPI returns.
            AssertSends(New<MemorialSaveLogic>(l => l.data = pending), "memorial/save",
                "{\"data\":[{\"m_id\":2,\"mode\":1},{\"m_id\":3,\"mode\":3}]}", pending.Clear);
        }

        [Fact]
        public void API2_TutorialSendsItsMode()
        {
            AssertSends(New<TutorialLogic>(l => l.data = new TutorialData { mode = 3 }), "player/tutorial", "{\"mode\":3}");
        }

        /// <summary>
        /// Bodies are compared as exact strings, so field order and types count. The recoverheart
        /// id is a string, so it is quoted, and sale ids go as one comma-separated string.
        /// </summary>
        public static TheoryData<Func<APILogic>, string, string> PlanterLogics => new TheoryData<Func<APILogic>, string, string>
        {
            { () => New<PlanterRearLogic>(l => l.planterRear = new PlanterRear { id = 2, mode = 2, value = 30 }), "planter/rear", "{\"id\":2,\"mode\":2,\"value\":30}" },
            { () => New<PlanterRecoverHearLogic>(l => l.planterRecoverHear = new PlanterRecoverHear { id = "4" }), "planter/recoverheart", "{\"id\":\"4\"}" },
            { () => New<PlanterEvolutionLogic>(l => l.planterEvolution = new PlanterEvolution { id = 3 }), "planter/evolution", "{\"id\":3}" },
            { () => New<PlanterCommunicationItemLogic>(l => l.planterCommunicationItem = new PlanterCommunicationItem { id = 1 }), "planter/communication/item", "{\"id\":1}" },
            { () => New<PlanterSleepLogic>(l => l.planterSleep = new PlanterSleep { id = 4, mode = 2 }), "planter/sleep", "{\"id\":4,\"mode\":2}" },
            { () => New<InjectLogic>(l => l.inject = new InjectData { id = 2 }), "planter/injection", "{\"id\":2}" },
            { () => New<PlanterSaleLogic>(l => l.planterSale = new PlanterSale { ids = "3,4" }), "planter/sale", "{\"ids\":\"3,4\"}" },
            { () => New<PlanterToDepotLogic>(l => l.data = new PlanterToDepotData { id = 3 }), "planter/todepot", "{\"id\":3}" },
            { () => New<PlanterColorLogic>(l => l.planterColor = new PlanterColor { id = 1, colorid = 2 }), "planter/colorchange", "{\"id\":1,\"colorid\":2}" },
            { () => New<PlanterEventLogic>(l => l.planterEvent = new PlanterEvent { m_illust_id = 5, friend_flower_id = 7 }), "planter/event", "{\"m_illust_id\":5,\"friend_flower_id\":7}" },
        };

        [Theory]
        [MemberData(nameof(PlanterLogics))]
        public void API3to11_PlanterLogicsPostTheirBodyToTheirPath(Func<APILogic> logic, string path, string body)
        {
            AssertSends(logic(), path, body);
        }

        /// <summary>
        /// Fields are plain assignments made before SendAPI; the body must show them as set.
        /// </summary>
        public static TheoryData<Func<APILogic>, string, string> PlayerLogics => new TheoryData<Func<APILogic>, string, string>
        {
            { () => New<PlayerHelpfulLogic>(l => { l.mode = 2; l.num = 3; }), "player/helpful", "{\"mode\":2,\"num\":3}" },
            { () => New<PlayerRecoverLogic>(l => l.mode = 2), "player/recover", "{\"mode\":2}" },
        };

        [Theory]
        [MemberData(nameof(PlayerLogics))]
        public void API5and12_PlayerLogicsSendTheFieldsAsTheyStoodAtSendAPI(Func<APILogic> logic, string path, string body)
        {
            AssertSends(logic(), path, body);
        }

        public static TheoryData<Func<APILogic>, string, string> SeedBedLogics => new TheoryData<Func<APILogic>, string, string>
        {
            { () => New<SeedBedPlantLogic>(l => l.data = new SeedBedPlant { id = 3, item = "1" }), "seedbed/plant", "{\"id\":3,\"item\":\"1\"}" },
            { () => New<SeedBedEvolutionLogic>(l => l.data = new SeedBedEvolution { id = 1 }), "seedbed/evolution", "{\"id\":1}" },
            { () => New<SeedBedItemUseLogic>(l => l.data = new SeedBedItemUse { id = 1, mode = 2 }), "seedbed/item", "{\"id\":1,\"mode\":2}" },
            { () => New<SeedBedTransPlantLogic>(l => l.data = new SeedBedTransPlant { id = 2 }), "seedbed/transplant", "{\"id\":2}" },
            { () => New<SeedBedSellLogic>(l => l.seedBedSell = new SeedBedSell { ids = "1,2" }), "seedbed/sale", "{\"ids\":\"1,2\"}" },
        };

        [Theory]
        [MemberData(nameof(SeedBedLogics))]
        public void API13_SeedBedLogicsPostTheirBodyToTheirPath(Func<APILogic> logic, string path, string body)
        {
            AssertSends(logic(), path, body);
        }

        public static TheoryData<Func<APILogic>, string, string> DepotLogics => new TheoryData<Func<APILogic>, string, string>
        {
            { () => New<DepotSaleLogic>(l => l.data = new DepotSaleData { id = 2 }), "depot/sale", "{\"id\":2}" },
            { () => New<DepotToPlanterLogic>(l => l.data = new DepotToPlanterData { id = 1 }), "depot/toplanter", "{\"id\":1}" },
            { () => New<DepotCombineLogic>(l => l.data = new DepotCombineData { ids = "1,2,3" }), "depot/combine", "{\"ids\":\"1,2,3\"}" },
        };

        [Theory]
        [MemberData(nameof(DepotLogics))]
        public void API14_DepotLogicsPostTheirBodyToTheirPath(Func<APILogic> logic, string path, string body)
        {
            AssertSends(logic(), path, body);
        }

        public static TheoryData<Func<APILogic>, string, string> ShopLogics => new TheoryData<Func<APILogic>, string, string>
        {
            { () => New<ShopItemExchangeLogic>(l => l.id = 5), "shop/item_exchange", "{\"id\":5}" },
            { () => New<ShopOpenLogic>(l => l.id = 2), "shop/open", "{\"id\":2}" },
        };

        [Theory]
        [MemberData(nameof(ShopLogics))]
        public void API15_ShopLogicsPostTheirIdToTheirPath(Func<APILogic> logic, string path, string body)
        {
            AssertSends(logic(), path, body);
        }

        [Fact]
        public void API16_LimitAsksChargeLimitAndTheReplysCanChargeReplacesTheOldAnswer()
        {
            // The reply's api info says can_charge false while Model starts with true. The false
            // seen at complete can only come from this reply.
            Server.SetApiInfo("charge/limit", new JObject { ["can_charge"] = false });
            Model.GetInstance.API_INFO = new ApiInformation { can_charge = true };
            AssertSends(New<LimitLogic>(l => { l.price = 480; l.age_range = 2; }), "charge/limit", "{\"price\":480,\"age_range\":2}");
            Assert.False(apiAtComplete.can_charge);
        }

        [Fact]
        public void API17_MissionReceiveSendsMissionAndMode()
        {
            AssertSends(New<MissionReceiveLogic>(l => { l.mission_id = 2; l.mode = 1; }), "mission/receive", "{\"mission_id\":2,\"mode\":1}");
        }

        [Fact]
        public void API18_FriendFollowSendsFriendAndMode()
        {
            AssertSends(New<FriendFollowLogic>(l => l.data = new FriendFollowData { friend_id = 9, mode = 2 }), "friend/follow", "{\"friend_id\":9,\"mode\":2}");
        }

        // The name dialog hides its own object (base.OnButtonYesClick) before it sends.
        public static TheoryData<Func<APILogic>, string, string> ProfileLogics => new TheoryData<Func<APILogic>, string, string>
        {
            { () => New<PlayerChangeNameLogic>(l => l.data = new PlayerChangeNameData { name = "Mika" }), "player/updatename", "{\"name\":\"Mika\"}" },
            { () => New<IssueMigrationLogic>(l => { }), "player/issue_migration", "{}" },
        };

        [Theory]
        [MemberData(nameof(ProfileLogics))]
        public void API19_ProfileLogicsSentFromAHiddenObjectStillComplete(Func<APILogic> create, string path, string body)
        {
            var logic = create();
            // The logic's own object is inactive when SendAPI is called, so sending and completing
            // must not depend on that object being active.
            logic.gameObject.SetActive(false);
            AssertSends(logic, path, body);
        }

        [Fact]
        public void API19_MigrationWipesPlayerPrefsAndTakesTheNewIdentityFromTheReply()
        {
            // The old identity and a stored preference are set locally, while the server holds a
            // different device id and p_code. After the reply, every PlayerPrefs key is gone and
            // both identity values are the server's.
            SystemConstant.DeviceID = "old-device";
            SystemConstant.P_CODE = "11111111";
            PlayerPrefs.SetInt("SoundVolume", 3);
            Server.State["player"]["device_id"] = "moved-device";
            Server.State["player"]["p_code"] = "87654321";

            AssertSends(New<MigrationLogic>(l => l.data = new MigrationData { code = "MIGRATE01" }), "player/migration", "{\"code\":\"MIGRATE01\"}");

            Assert.False(PlayerPrefs.HasKey("SoundVolume"));
            Assert.Equal("moved-device", SystemConstant.DeviceID);
            Assert.Equal("87654321", SystemConstant.P_CODE);
        }

        [Fact]
        public void API20_SigninSendsTheStoredIdentityAndKeepsTheReplysPlayerCode()
        {
            // The stored identity must go out in headers, and the reply's p_code must replace the
            // stored one afterward.
            SystemConstant.DeviceID = "device-1";
            SystemConstant.P_CODE = "11111111";
            Server.State["player"]["p_code"] = "87654321";

            // AssertSends returns the request so its headers can be checked.
            var request = AssertSends(New<SigninLogic>(l => { }), "signin", "{}");

            Assert.Equal("device-1", request.Headers["X-Device-Id"]);
            Assert.Equal("11111111", request.Headers["X-P-Code"]);
            Assert.Equal("87654321", SystemConstant.P_CODE);
        }

        /// <summary>
        /// Same exact path and body check as the tables above.
        /// </summary>
        public static TheoryData<Func<APILogic>, string, string> UnreachedLogics => new TheoryData<Func<APILogic>, string, string>
        {
            { () => New<SystemInfoLogic>(l => { }), "player/systeminfo", "{}" },
            { () => New<PurchaseLogic>(l => { l.currency = "JPY"; l.signed_data = "d"; l.signature = "s"; l.receipt = "r"; l.product_id = "p1"; }), "charge/update_coin",
                "{\"currency\":\"JPY\",\"signed_data\":\"d\",\"signature\":\"s\",\"receipt\":\"r\",\"product_id\":\"p1\"}" },
            { () => New<PlanterItemLogic>(l => l.planterItem = new PlanterItem { id = 2, mode = 1 }), "planter/item", "{\"id\":2,\"mode\":1}" },
            { () => New<ExchangeLogic>(l => l.m_exchange_id = 4), "charge/exchange", "{\"m_exchange_id\":4}" },
        };

        [Theory]
        [MemberData(nameof(UnreachedLogics))]
        public void API20_OtherLogicsPostTheirBodyToTheirPath(Func<APILogic> logic, string path, string body)
        {
            AssertSends(logic(), path, body);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ErrorReplyShowsTheNetworkErrorDialogAndSkipsComplete(bool serverDown)
        {
            // SharedObject supplies the loading indicator and common dialog that the error path
            // uses.
            var init = SharedObject();
            bool completed = false;
            var logic = New<TutorialLogic>(l => { l.data = new TutorialData { mode = 1 }; l.complete = () => completed = true; });
            // Two ways to fail: the server is stopped, or it answers this path with error status
            // 1001.
            if (serverDown) Server.Stop();
            else Server.FailNext("player/tutorial", "1001");

            logic.SendAPI();
            // The loading indicator shows as soon as SendAPI returns, before any frame runs.
            Assert.True(init.shortLoadingMediator.gameObject.activeSelf);
            RunUntil(() => init.commonDialog.gameObject.activeSelf);

            Assert.Equal(LanguageJP.NET_ERROR_TITLE, init.commonDialog.txtTitle.text);
            Assert.Equal(LanguageJP.NET_ERROR_CONTENT, init.commonDialog.txtMsg.text);
            // Afterwards loading is hidden, complete never ran, and UPDATE_INFO is still null.
            Assert.False(init.shortLoadingMediator.gameObject.activeSelf);
            Assert.False(completed);
            Assert.Null(Model.GetInstance.UPDATE_INFO);
        }

        [Theory]
        [InlineData("1003", "1003")]
        [InlineData("1001", null)]
        public void API20_ExchangePassesOnOnlyError1003(string status, string passedOn)
        {
            var init = SharedObject();
            string error = null;
            bool completed = false;
            var logic = New<ExchangeLogic>(l => { l.m_exchange_id = 4; l.error = s => error = s; l.complete = () => completed = true; });
            // Only status 1003 reaches the error callback; 1001 produces no callback at all. In
            // neither case is the common dialog shown or complete called.
            Server.FailNext("charge/exchange", status);

            logic.SendAPI();
            // Neither complete nor a dialog marks the end here, so the test waits for the loading
            // indicator to hide.
            RunUntil(() => !init.shortLoadingMediator.gameObject.activeSelf);

            Assert.Equal(passedOn, error);
            Assert.False(completed);
            Assert.False(init.commonDialog.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(typeof(TutorialLogic), 1)]
        [InlineData(typeof(SystemInfoLogic), 0)] // an APILogic, not an UpdateLogic: no broadcast
        public void API21_UpdateLogicReplyReachesUpdateNoticeManagerOnAParentBeforeComplete(Type logicType, int expected)
        {
            // The receiver sits on the parent of the logic's object, so the reply message must
            // travel up the hierarchy.
            var page = new GameObject("page");
            var receiver = page.AddComponent<NoticeReceiver>();
            var child = new GameObject("logic");
            child.transform.SetParent(page.transform);
            var logic = (APILogic)child.AddComponent(logicType);
            int receivedAtComplete = -1;
            // Counting at complete shows whether the message arrived before it: 1 for
            // TutorialLogic, 0 for SystemInfoLogic.
            logic.complete = () => receivedAtComplete = receiver.Received.Count;

            logic.SendAPI();
            RunUntil(() => receivedAtComplete >= 0);

            Assert.Equal(expected, receivedAtComplete);
            // Every message received carries the value 0.
            Assert.All(receiver.Received, value => Assert.Equal(0, value));
        }

        // Stands where a page holding a logic would receive the after-reply message (no such receiver exists, F-2).
        public class NoticeReceiver : MonoBehaviour
        {
            public readonly List<int> Received = new List<int>();

            /// <summary>
            /// Private and never called in this file, so it can only be reached by a message sent
            /// by method name.
            /// </summary>
            private void UpdateNoticeManager(int value)
            {
                Received.Add(value);
            }
        }

        // What Model held when complete ran.
        private UpdateInformation updateAtComplete;
        private ApiInformation apiAtComplete;
        private SystemInformation systemAtComplete;

        /// <summary>
        /// Creates a fresh GameObject named after the type and applies set before returning;
        /// nothing is sent yet.
        /// </summary>
        private static T New<T>(Action<T> set) where T : APILogic
        {
            var logic = new GameObject(typeof(T).Name).AddComponent<T>();
            set(logic);
            return logic;
        }

        // Sends through the logic's own SendAPI and runs frames until complete; checks what the server received
        // and that the reply was in Model when complete ran.
        private ReceivedRequest AssertSends(APILogic logic, string path, string body, Action afterSendAPI = null)
        {
            bool done = false;
            // Replaces any complete the caller set. It captures Model at that moment, so the
            // asserts below see what complete saw rather than later state.
            logic.complete = () =>
            {
                updateAtComplete = Model.GetInstance.UPDATE_INFO;
                apiAtComplete = Model.GetInstance.API_INFO;
                systemAtComplete = Model.GetInstance.SYSTEM_INFO;
                done = true;
            };
            logic.SendAPI();
            // afterSendAPI runs before any frame, so it can change caller data while the request
            // is in flight.
            if (afterSendAPI != null) afterSendAPI();
            RunUntil(() => done);

            // Single means the logic sent exactly one request in the whole test.
            var request = Server.Requests.Single();
            Assert.Equal(path, request.Path);
            Assert.Equal(body, request.Body);
            // A p_code equal to the server's shows UPDATE_INFO came from this reply. Every logic
            // checked here must fill all three parts of Model before complete.
            Assert.Equal((string)Server.State["player"]["p_code"], updateAtComplete.player.p_code);
            Assert.NotNull(apiAtComplete);
            Assert.True(systemAtComplete.current_time > 0);
            return request;
        }

        // The shared object as every scene gets it: SceneInitializer instantiates the Coroutine prefab (with the short
        // loading MyPage's scene adds to it) and calls Init, which links its APIManager.
        private static GameInitialization SharedObject()
        {
            // The prefab is registered before SceneInitializer is added. One frame lets the
            // initializer run, and then the created GameInitialization is looked up.
            Scenes.RegisterCoroutinePrefab();
            new GameObject("SceneInitializer").AddComponent<SceneInitializer>();
            StandIn.RunFrame();
            return UnityEngine.Object.FindObjectOfType<GameInitialization>();
        }
    }
}
