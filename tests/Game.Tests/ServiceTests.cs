/*
 * Exercises the game's services against Server, whose State JSON each test edits first so that the
 * next reply carries those values. Time helpers are checked with fixed timestamps, the ad cooldown
 * through PlayerPrefs, and the timer and weighted picks by running frames or many draws. The
 * event-candidate tests share EventCandidates. It sets the two pro parameters and the held-event
 * list, signs in so Model is filled from that state, then loads MasterData and creates 40 slots,
 * in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenteLio;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ServiceTests : GameTest
    {
        /// <summary>Signs in against the server stand-in, which fills Model from its state.</summary>
        private void SignIn()
        {
            // The complete callback flips done, and RunUntil pumps frames until then, so SignIn
            // returns only after the reply has been applied.
            bool done = false;
            var logic = new GameObject("signin").AddComponent<SigninLogic>();
            logic.complete = () => done = true;
            logic.SendAPI();
            RunUntil(() => done);
        }

        /// <summary>Event candidates of 40 in-game slots, with both pro rolls as given.</summary>
        private List<NotificationData> EventCandidates(int ccnetPro, int doujiPro, params int[] ownedEvents)
        {
            Server.State["parameters"]["event_ccnet_pro"] = ccnetPro;
            Server.State["parameters"]["event_douji_pro"] = doujiPro;
            // The held-event list replaces whatever the seed holds, so an empty params array means
            // no event is held.
            Server.State["player_event_illust_list"]["list"] = new Newtonsoft.Json.Linq.JArray(ownedEvents);
            SignIn();
            MasterData.Load();
            // Create(true) asks for in-game slots; the tests below check IsInGame on the friend
            // events it returns.
            return new NotificationChanceCreator(40).Create(true);
        }

        [Fact]
        public void BOOT13_ServerTimeKeepsTheOffsetFixedAtFirstUse()
        {
            int local = TimeUtil.GetCurrentLocalTimeStamp();
            // The server time is set an hour behind local, so after UpdateTimeDifference the
            // server stamp is local minus 3600; the one-second range allows the clock to tick
            // during the test.
            Model.GetInstance.SYSTEM_INFO = new SystemInformation { current_time = local - 3600 };
            TimeUtil.UpdateTimeDifference();
            Assert.InRange(TimeUtil.GetCurrentServerTimeStamp(), local - 3600, local - 3599);

            // A later reply with another server time does not move the offset until it is recomputed.
            Model.GetInstance.SYSTEM_INFO.current_time = local;
            Assert.InRange(TimeUtil.GetCurrentServerTimeStamp(), local - 3600, local - 3599);
            TimeUtil.UpdateTimeDifference();
            // Only this second recompute moves the offset, here to zero.
            Assert.InRange(TimeUtil.GetCurrentServerTimeStamp(), local, local + 1);
        }

        [Theory]
        [InlineData(86399, 0)]
        [InlineData(86400, 1)]
        [InlineData(3 * 86400 + 100, 3)]
        public void BOOT13_GetDaysCountsWholeDays(int secondsLater, int days)
        {
            // GetDays truncates: 86399 seconds is still 0 days, 86400 is 1, and 3 × 86400 + 100
            // gives 3, not a rounded value.
            Assert.Equal(days, TimeUtil.GetDays(1700000000 + secondsLater, 1700000000));
        }

        [Theory]
        [InlineData(100, "01:40")]
        [InlineData(5, "00:05")]
        [InlineData(3599, "59:59")]
        public void BOOT13_TimeToStringShowsMinutesAndSeconds(int seconds, string text)
        {
            // Minutes and seconds are each padded to two digits, so 100 seconds is 1 minute 40,
            // shown as "01:40".
            Assert.Equal(text, TimeUtil.TimeToString(seconds));
        }

        [Fact]
        public void BOOT13_AdCooldownLastsThirtyMinutesPerAd()
        {
            // With nothing saved, ad 1 is available at once.
            Assert.True(TimeUtil.CheckAdInterval(1));

            TimeUtil.SaveCurrentTime(1);
            Assert.False(TimeUtil.CheckAdInterval(1));
            // The left time is reported in whole minutes; 30 or 31 allows for rounding the second
            // just saved.
            Assert.InRange(TimeUtil.GetAdLeftTime(1), 30, 31);
            // Saving a time for ad 1 does not block ad 2.
            Assert.True(TimeUtil.CheckAdInterval(2));

            // Backdating the saved value to 1801 seconds ago puts it one second past 30 minutes
            // (1800 seconds), so ad 1 is free again.
            PlayerPrefs.SetInt("SAVED_CURRENT_TIME", TimeUtil.DateTime2Seconds(DateTime.Now) - 1801);
            Assert.True(TimeUtil.CheckAdInterval(1));
        }

        [Fact]
        public void BOOT13_TimerCallsOkOnceAfterItsTime()
        {
            var timer = new GameObject("timer").AddComponent<TimerManager>();
            int calls = 0;
            timer.Init(2);
            timer.OK = () => calls++;
            timer.StartTime();

            // 1.9 seconds is short of the two the timer was given, so OK has not run; the next 0.2
            // seconds crosses it.
            StandIn.RunSeconds(1.9f);
            Assert.Equal(0, calls);
            StandIn.RunSeconds(0.2f);
            Assert.Equal(1, calls);
            // Five more seconds with no second call show that the timer fires only once.
            StandIn.RunSeconds(5f);
            Assert.Equal(1, calls);
        }

        [Theory]
        [InlineData("0,0,5", new[] { 3 })]
        [InlineData("7,0", new[] { 1 })]
        [InlineData("0,4,0", new[] { 2 })]
        [InlineData("50,30,20", new[] { 1, 2, 3 })]
        public void BOOT13_WeightedPickGivesOnlyWeightedNumbers(string rates, int[] picked)
        {
            // Rates are comma-separated weights for numbers 1, 2, 3 in order, and a zero weight
            // never comes up, so "0,4,0" only yields 2. With 500 draws, it is very unlikely that
            // "50,30,20" misses any of the three.
            RateManager.GetInstance().SetRate(rates);
            var numbers = Enumerable.Range(0, 500).Select(_ => new RateNumberManager().GetNumber());
            Assert.Equal(picked, numbers.Distinct().OrderBy(n => n));
        }

        [Fact]
        public void BOOT13_ScheduledEventListIsSavedAndReadBack()
        {
            // The file is placed in the test's persistent folder so that what Create writes can be
            // read back.
            Serializer.NotificationDataPath = Path.Combine(Persistent, "notificationData");
            Server.State["parameters"]["event_ccnet_pro"] = 100;
            Server.State["parameters"]["event_douji_pro"] = 100;
            SignIn();
            MasterData.Load();

            // Create() also saves the list, which the test reads from the file rather than from
            // this return value.
            var created = new NotificationChanceCreator(3).Create();

            var saved = (List<NotificationData>)Serializer.Deserialize();
            Assert.Equal(3, saved.Count);
            // FlowerIDList is joined into a string, since lists inside tuples would compare by
            // reference.
            Assert.Equal(created.Select(d => (d.Type, d.ID, d.Seconds, d.TriggerTime, string.Join("|", d.FlowerIDList))),
                saved.Select(d => (d.Type, d.ID, d.Seconds, d.TriggerTime, string.Join("|", d.FlowerIDList))));
            Serializer.Dispose();
            // After Dispose, reading gives no list back.
            Assert.Null(Serializer.Deserialize());
        }

        [Fact]
        public void PUSH4_EventCandidatesPairFollowedFriendsFlowersWithOwnFlowers()
        {
            // Seed: followed friend 101 shows flower 1, friend 102 (not followed) flower 3; own flowers 3 and 1.
            // m_illustration: 701 (friend + own) id 52 and 601 (own, same time) id 51, both on flowers 1|3.
            var list = EventCandidates(100, 100);

            // Both pros are 100, so all 40 slots are filled with one of the two kinds.
            Assert.Equal(40, list.Count);
            var friendEvents = list.Where(d => d.Type == 1).Cast<NotificationFriendData>().ToList();
            Assert.NotEmpty(friendEvents);
            Assert.All(friendEvents, d =>
            {
                // Only the followed friend 101 is paired; friend 102's flower never appears.
                // FlowerIDList holds own flower 3, the one that completes illustration 52 with the
                // friend's flower 1.
                Assert.Equal((101, 1, 52), (d.FriendID, d.FriendFlowerID, d.ID));
                Assert.Equal(new[] { 3 }, d.FlowerIDList);
                Assert.True(d.IsInGame);
            });
            var sameTime = list.Where(d => d.Type == 2).ToList();
            Assert.NotEmpty(sameTime);
            Assert.All(sameTime, d =>
            {
                Assert.Equal(51, d.ID);
                Assert.Equal(new[] { 1, 3 }, d.FlowerIDList);
            });
        }

        [Theory]
        [InlineData(52, 2)]
        [InlineData(51, 1)]
        public void PUSH4_EventsAlreadyHeldAreDropped(int owned, int remainingType)
        {
            // Holding 52 removes every friend event so only type 2 stays; holding 51 leaves only
            // type 1.
            var list = EventCandidates(100, 100, owned);

            Assert.Equal(40, list.Count);
            Assert.All(list, d => Assert.Equal(remainingType, d.Type));
        }

        [Theory]
        [InlineData(0, 100, 2)]
        [InlineData(100, 0, 1)]
        public void PUSH4_ProOfZeroKeepsNoneOfItsKind(int ccnetPro, int doujiPro, int keptType)
        {
            // A zero ccnetPro leaves only type 2 and a zero doujiPro only type 1, while the other
            // kind still fills slots.
            var list = EventCandidates(ccnetPro, doujiPro);

            Assert.NotEmpty(list);
            Assert.All(list, d => Assert.Equal(keptType, d.Type));
        }

        [Fact]
        public void SHOP6_NectarStockIsReadByItemId()
        {
            SignIn();

            // The water indexer maps id 1 to water1 through id 5 to water5.
            WaterInfo water = Model.GetInstance.UPDATE_INFO.player_basicwater;
            for (int id = 1; id <= 5; id++)
                Assert.Equal((int)Server.State["player_basicwater"]["water" + id], water[id]);
        }
    }
}
