/*
 * Drives the shop UI as a player would: opening a tab, tapping rows and dialog buttons, stepping
 * frames, then reading texts, colours and the request bodies that reached Server. Each test edits
 * Server.State first, so the values expected after a request are the ones its reply carries. Open
 * creates the MyPage once per test and switches tabs, and Rows collects the rows currently built
 * in the shop's container. Message waits for whichever result dialog appears. Sol purchases pass a
 * charge/limit request carrying price and age bracket, then StandInStore, whose
 * NextPurchaseSucceeds decides whether payment is reported, then charge/update_coin.
 */
using System.Linq;
using FenteLio;
using Prefabs;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : GameTest
    {
        /// <summary>
        /// The text colour of the chosen tab; the other tabs' texts turn white.
        /// </summary>
        private static readonly Color Orange = new Color(1, 0.7019608f, 0.23137255f);
        /// <summary>
        /// Built on the first Open and reused. xUnit makes a fresh class instance for each test, so
        /// each test starts without one.
        /// </summary>
        private FenteLio.MyPage myPage;

        private Shop Open(int tab)
        {
            myPage ??= MyPageRoot.Shop();
            var shop = myPage.ShowPage<Shop>();
            shop.Goto(tab);
            // Goto switches the tab; one frame lets the shop build its rows before they are read.
            StandIn.RunFrame();
            return shop;
        }

        private static T[] Rows<T>(Shop shop) where T : Component
        {
            // Rows come back in child order, which is the order the tests index by.
            return shop.container.GetComponentsInChildren<T>();
        }

        private string Body(string path)
        {
            // Last means a path sent twice yields its newer body; a path never sent throws.
            return Server.Requests.Last(r => r.Path == path).Body;
        }

        private void Age(int bracket)
        {
            var eag = myPage.GetDialog<EagDialog>();
            Assert.True(eag.gameObject.activeSelf);
            // Brackets 1 to 3 map to btn1 to btn3. The dialog must be open before the answer and
            // closed after it.
            new[] { eag.btn1, eag.btn2, eag.btn3 }[bracket - 1].onClick.Invoke();
            Assert.False(eag.gameObject.activeSelf);
        }

        // the message shown: MyPage's result dialog or the shared one (limit, network errors)
        private CommonDialog Message()
        {
            var dialogs = new[] { myPage.GetDialog<CommonDialog>(), SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog };
            // Frames run until either dialog is active; when both are, First returns MyPage's
            // dialog.
            RunUntil(() => dialogs.Any(d => d.gameObject.activeSelf));
            return dialogs.First(d => d.gameObject.activeSelf);
        }

        [Fact]
        public void SHOP1_TabTogglesRebuildTheListAndHighlightTheChosenTab()
        {
            var shop = Open(1);
            // The seeded sol is 5000, and tab 1 builds 10 exchange rows.
            Assert.Equal("5000", shop.solField.text);
            Assert.Equal(10, Rows<ExchangeItem>(shop).Length);
            Assert.Equal(Orange, shop.tabTextList[1].color);

            // Turning another toggle on switches the list. The exchange rows are destroyed, the
            // three upgrade rows are built, and toggle 1 goes off.
            shop.shopToggleList[2].toggle.isOn = true;
            StandIn.RunFrame();

            Assert.Empty(Rows<ExchangeItem>(shop));
            Assert.Equal(3, Rows<OtherItem>(shop).Length);
            Assert.False(shop.shopToggleList[1].toggle.isOn);
            Assert.Equal(Orange, shop.tabTextList[2].color);
            Assert.Equal(Color.white, shop.tabTextList[1].color);
            // The chosen tab's image is made fully transparent.
            Assert.Equal(0f, shop.tabImageList[2].color.a);
        }

        [Fact]
        public void SHOP2_StartupRegistersTheStorePacksAndALatePurchaseIsCreditedWithNoShopOpen()
        {
            // Only the MyPage is built and no shop page is shown, so Purchaser alone must handle
            // the credit.
            myPage = MyPageRoot.Shop();
            // The sol the server reports after crediting; the model must take it from the
            // update_coin reply.
            Server.State["player"]["sol"] = 5330;
            StandInStore.NextPurchaseSucceeds = true;

            SingleMonoBehaviour<Purchaser>.GetInstance().BuyProduct("SOL300");

            var result = Message();
            Assert.Equal(("購入成功", "購入成功しました。"), (result.txtTitle.text, result.txtMsg.text));
            var body = JObject.Parse(Body("charge/update_coin"));
            // Store product SOL300 is sent under the server id sol_300 with its currency, and the
            // signed data carries that id too.
            Assert.Equal(("sol_300", "JPY"), ((string)body["product_id"], (string)body["currency"]));
            Assert.Contains("sol_300", (string)body["signed_data"]);
            Assert.Equal(5330, Model.GetInstance.UPDATE_INFO.player.sol);
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(3, false)]
        public void SHOP3_OnlyTheThirdAgeBracketIsRemembered(int bracket, bool asksAgain)
        {
            // Tab 0 lists the sol packs and asks for the age bracket first.
            var shop = Open(0);
            Age(bracket);
            shop.btn_back.onClick.Invoke();

            // Reopening the page shows whether the answer was kept: bracket 1 is asked again,
            // bracket 3 is not.
            myPage.ShowPage<Shop>().Goto(0);

            Assert.Equal(asksAgain, myPage.GetDialog<EagDialog>().gameObject.activeSelf);
        }

        [Fact]
        public void SHOP4_SolPacksListTheStoresProductsWithTheirYenPrice()
        {
            var shop = Open(0);

            var rows = Rows<ProductItem>(shop);
            Assert.Equal(new[] { "SOL100", "SOL300", "SOL1000" }, rows.Select(r => r.nameField.text));
            Assert.Equal(new[] { "120円", "360円", "1200円" }, rows.Select(r => r.solField.text));
            Assert.Equal("SOL 300 pack", rows[1].descriptionField.text);
        }

        [Fact]
        public void SHOP5_BuySolAsksTheLimitThenTheStoreAndShowsTheCreditedSol()
        {
            var shop = Open(0);
            Age(2);
            var row = Rows<ProductItem>(shop)[0];
            row.GetComponent<Button>().onClick.Invoke();
            var dialog = myPage.GetDialog<SOLPurechaseDialog>();
            Assert.True(dialog.gameObject.activeSelf);
            // The held sol, 5000, and the sum after buying, 5110, are shown before any request is
            // made.
            Assert.Equal(("SOL100", "SOL 100 pack", "5000", "5110"),
                (dialog.txt_sol_title.text, dialog.txt_sol_desc.text, dialog.txt_has_pre.text, dialog.txt_has_current.text));
            // Set before Yes so the update_coin reply reports the credited sum.
            Server.State["player"]["sol"] = 5110;
            StandInStore.NextPurchaseSucceeds = true;

            dialog.btnYes.onClick.Invoke();
            StandIn.RunFrame();
            // Unity's == reports a destroyed object as null, so the list was rebuilt, and three
            // fresh rows replace it.
            Assert.True(row == null);
            Assert.Equal(3, Rows<ProductItem>(shop).Length);

            Assert.Equal("購入成功", Message().txtTitle.text);
            Assert.Equal("5110", shop.solField.text);
            // The limit check carries the pack's price, 120, and the bracket answered, 2.
            Assert.Equal("{\"price\":120,\"age_range\":2}", Body("charge/limit"));
            Assert.Equal(new[] { "SOL100" }, StandInStore.Purchases);
            Assert.Equal("sol_100", (string)JObject.Parse(Body("charge/update_coin"))["product_id"]);
        }

        [Theory]
        [InlineData(false, "限度額超過")]
        [InlineData(true, "購入失敗")]
        public void SHOP5_OverTheLimitOrUnpaidNothingIsCredited(bool canCharge, string title)
        {
            // can_charge false stops before the store. True reaches the store, but
            // NextPurchaseSucceeds is left unset, so the store fails the payment.
            Server.SetApiInfo("charge/limit", new JObject { ["can_charge"] = canCharge });
            var shop = Open(0);
            Age(1);
            // Row 2 is SOL1000, so the limit request carries 1200.
            Rows<ProductItem>(shop)[2].GetComponent<Button>().onClick.Invoke();

            myPage.GetDialog<SOLPurechaseDialog>().btnYes.onClick.Invoke();

            Assert.Equal(title, Message().txtTitle.text);
            Assert.Equal("{\"price\":1200,\"age_range\":1}", Body("charge/limit"));
            // The store records an attempt only when the limit allowed it. In neither case is
            // update_coin sent, so the shown sol stays 5000.
            Assert.Equal(canCharge ? new[] { "SOL1000" } : new string[0], StandInStore.Purchases);
            Assert.DoesNotContain(Server.Requests, r => r.Path == "charge/update_coin");
            Assert.Equal("5000", shop.solField.text);
        }

        [Fact]
        public void SHOP6_ExchangeListShowsItemsPricesAndStockButNotAKitsStock()
        {
            var shop = Open(1);

            var rows = Rows<ExchangeItem>(shop);
            // Row 0 is the first water, with 10 held and a price of 50.
            Assert.Equal(("水1", "所持数 10個", "50"), (rows[0].nameField.text, rows[0].numField.text, rows[0].solField.text));
            Assert.Equal(("ココユ", "所持数 4個"), (rows[5].nameField.text, rows[5].numField.text));
            Assert.Equal("キット", rows[8].nameField.text);
            // A kit row hides its stock field instead of showing a count.
            Assert.False(rows[8].numField.gameObject.activeSelf);
            // Row 5's icon is the common sprite item_6, matching id 6, which this row's exchange
            // sends.
            Assert.Same(myPage.sprite_commons["item_6"], rows[5].iconField.sprite);
        }

        [Theory]
        [InlineData(2, 0, new[] { "黒い水", "キット" })]
        [InlineData(1, 0, new[] { "白い水" })]
        [InlineData(0, 1, new[] { "キット" })]
        public void SHOP6_WatersNeedTheirMissionAndAKitStopsAtItsLimit(int missingMission, int kitsBought, string[] hidden)
        {
            var missions = (JArray)Server.State["achievement_list"];
            // Removing a mission from achievement_list hides the waters that need it: mission 2
            // gates two entries, mission 1 gates one.
            missions.Where(m => (int)m["mission_id"] == missingMission).ToList().ForEach(m => m.Remove());
            ((JArray)Server.State["player_shop_limit"]).Add(new JObject { ["id"] = 2, ["m_exchange_id"] = 9, ["num"] = kitsBought });

            var shop = Open(1);

            var names = Rows<ExchangeItem>(shop).Select(r => r.nameField.text).ToList();
            // Ten rows minus the hidden ones, so 10 − 2 = 8 when mission 2 is missing. A limit row
            // for exchange 9 with num 1 hides the kit, while num 0 keeps it.
            Assert.Equal(10 - hidden.Length, names.Count);
            Assert.All(hidden, h => Assert.DoesNotContain(h, names));
        }

        [Fact]
        public void SHOP7_ExchangeShowsCountsAndSolThenSendsItAndRebuildsTheTab()
        {
            var shop = Open(1);
            Rows<ExchangeItem>(shop)[5].GetComponent<Button>().onClick.Invoke();
            var dialog = myPage.GetDialog<ItemPurechaseDialog>();
            Assert.True(dialog.gameObject.activeSelf);
            // The held count goes from 4 to 5, and sol from 5000 to 4700, a price of 300.
            Assert.Equal(("ココユ購入", "4", "5", "5000", "4700"),
                (dialog.txtTitle.text, dialog.txt_item_num.text, dialog.txt_item_num1.text, dialog.txt_sol_num.text, dialog.txt_sol_num1.text));
            Server.State["player"]["sol"] = 4700;
            // Set before Yes so the exchange reply carries these values.
            Server.State["player_items"][5]["num"] = 5;

            dialog.btnYes.onClick.Invoke();

            // The sol text changes once the reply is applied; a further frame lets the tab rebuild
            // before the new stock is read.
            RunUntil(() => shop.solField.text == "4700");
            Assert.False(dialog.gameObject.activeSelf);
            // The request sends the exchange id, which is 6 for row 5.
            Assert.Equal("{\"id\":6}", Body("shop/item_exchange"));
            StandIn.RunFrame();
            Assert.Equal("所持数 5個", Rows<ExchangeItem>(shop)[5].numField.text);
        }

        [Theory]
        [InlineData(0, 5000, "10", "11", "4950")]
        [InlineData(0, 40, "40", "50", null)]
        [InlineData(5, 100, "100", "300", null)]
        public void SHOP7_ExchangeDialogShowsWatersFromTheirStockOrTheShortage(int row, int sol, string a, string b, string left)
        {
            Server.State["player"]["sol"] = sol;
            var shop = Open(1);

            Rows<ExchangeItem>(shop)[row].GetComponent<Button>().onClick.Invoke();

            var d = myPage.GetDialog<ItemPurechaseDialog>();
            // With enough sol, the dialog shows stock before and after and the sol left, e.g. 10 →
            // 11 and 5000 − 50 = 4950. Otherwise the shortage panel shows the held sol against the
            // price: 40 against 50, or 100 against 300.
            Assert.Equal(left != null, d.container_hasitem.activeSelf);
            Assert.Equal(left == null, d.container_noitem.activeSelf);
            if (left != null) Assert.Equal((a, b, left), (d.txt_item_num.text, d.txt_item_num1.text, d.txt_sol_num1.text));
            else Assert.Equal(("SOLが足りません", a, b), (d.txt_msg3.text, d.txt_sol_num2.text, d.txt_sol_num3.text));
        }

        [Fact]
        public void SHOP8_UpgradesShowEachKindsLevelsAndScrollPastFour()
        {
            var shop = Open(2);

            var rows = Rows<OtherItem>(shop);
            Assert.Equal(new[] { "苗床 Lv.1", "プランター Lv.4", "プランター強化 Lv.4" }, rows.Select(r => r.nameField.text));
            // Only the icon for the row's own kind is active.
            Assert.Equal(new[] { true, false, false }, rows[0].iconList.Select(i => i.activeSelf));
            var bed = rows[0].container.GetComponentsInChildren<OtherItemButton>();
            // A reached level reads 強化済 and the next level is buyable. A further level shows only
            // its lock text, with the unlock part hidden, while the planter's fifth button reads
            // 解放可能.
            Assert.Equal("<color=#763a3a>Lv.1\n強化済</color>", bed[0].unlockText.text);
            Assert.Equal("<color=#763a3a>Lv.2\n強化可能</color>", bed[1].unlockText.text);
            Assert.Equal(("Lv.3", false), (bed[2].lockText.text, bed[2].unlock.activeSelf));
            Assert.Equal("<color=#763a3a>Lv.5\n解放可能</color>", rows[1].container.GetComponentsInChildren<OtherItemButton>()[4].unlockText.text);
            // With the first levels in view, only the right arrow is active.
            Assert.Equal((false, true), (rows[0].arrowLeft.activeSelf, rows[0].arrowRight.activeSelf));

            rows[0].arrowRight.GetComponent<Button>().onClick.Invoke();
            // Half a second lets the scroll finish. The container then sits 210 units left,
            // checked to three decimals, and the arrows swap.
            StandIn.RunSeconds(0.5f);

            Assert.Equal(-210f, rows[0].container.localPosition.x, 3);
            Assert.Equal((true, false), (rows[0].arrowLeft.activeSelf, rows[0].arrowRight.activeSelf));
        }

        [Fact]
        public void SHOP9_UpgradeShowsTheLevelStepThenSendsItAndRebuildsTheTab()
        {
            var shop = Open(2);
            // Button 1 of the bed row is Lv.2, the next level to buy.
            Rows<OtherItem>(shop)[0].container.GetComponentsInChildren<OtherItemButton>()[1].button.onClick.Invoke();
            var dialog = myPage.GetDialog<OpenPurechaseDialog>();
            Assert.True(dialog.gameObject.activeSelf);
            Assert.True(dialog.items[0].activeSelf);
            // The level goes from 1 to 2 and sol from 5000 to 4800, a price of 200.
            Assert.Equal(("苗床をLv.2にします。", "1", "2", "5000", "4800"),
                (dialog.txt_msg1.text, dialog.txt_item_num.text, dialog.txt_item_num1.text, dialog.txt_sol_num.text, dialog.txt_sol_num1.text));
            Server.State["player"]["sol"] = 4800;
            // Values the shop/open reply will carry.
            Server.State["player_info"]["bed_lv"] = 2;

            dialog.btnYes.onClick.Invoke();

            RunUntil(() => shop.solField.text == "4800");
            // shop/open sends id 2, the chosen level.
            Assert.Equal("{\"id\":2}", Body("shop/open"));
            StandIn.RunFrame();
            var bed = Rows<OtherItem>(shop)[0].container.GetComponentsInChildren<OtherItemButton>();
            // After the rebuild, Lv.2 reads as done and Lv.3 becomes buyable.
            Assert.Equal("<color=#763a3a>Lv.2\n強化済</color>", bed[1].unlockText.text);
            Assert.Equal("<color=#763a3a>Lv.3\n強化可能</color>", bed[2].unlockText.text);
        }

        [Fact]
        public void SHOP9_ALockedLevelOnlyShowsItsTextAndAShortageSaysSo()
        {
            Server.State["player"]["sol"] = 100;
            var shop = Open(2);
            var row = Rows<OtherItem>(shop)[0];
            var buttons = row.container.GetComponentsInChildren<OtherItemButton>();
            var dialog = myPage.GetDialog<OpenPurechaseDialog>();

            // Button 3 is the locked Lv.4. Tapping it only selects it, moving the border and the
            // row title, and opens no dialog.
            buttons[3].button.onClick.Invoke();
            Assert.Equal(("苗床 Lv.4", true, false), (row.nameField.text, buttons[3].border.activeSelf, buttons[1].border.activeSelf));
            Assert.False(dialog.gameObject.activeSelf);

            // Lv.2 costs 200 but only 100 is held, so the shortage panel shows both numbers.
            buttons[1].button.onClick.Invoke();
            Assert.True(dialog.container_noitem.activeSelf);
            Assert.Equal(("SOLが足りません", "100", "200"), (dialog.txt_msg3.text, dialog.txt_sol_num2.text, dialog.txt_sol_num3.text));
        }

        [Fact]
        public void F61_ShortageAndDepotConfirmTextsAreSpelledRight()
        {
            // Registered before the MyPage is built so ShowDialog can create them.
            Dialogs.Register<InjectDialog>();
            Dialogs.Register<PlantMoveToDepotDialog>();
            myPage = MyPageRoot.Shop();

            Assert.Equal("SOLが足りません", myPage.ShowDialog<InjectDialog>().txt_msg2.text);
            Assert.StartsWith("オハナを保管庫に移します。", myPage.ShowDialog<PlantMoveToDepotDialog>().txtMsg.text);
        }

        [Fact]
        public void SHOP10_ClerkIdleCyclesItsFramesAndHidesPartsAFrameLacks()
        {
            var clerk = Open(1).GetComponentInChildren<Flower>();

            // Play1 starts the idle cycle, and each interval advances one frame.
            clerk.Play1();
            Assert.Equal(("clerk_body", "clerk_eye", true), (clerk.body.sprite.name, clerk.eye.sprite.name, clerk.mouth.enabled));
            StandIn.RunSeconds(clerk.interval);
            // The second frame has no eye or mouth sprite, so those images are disabled rather
            // than left on the old frame; the third frame brings the eye back.
            Assert.Equal(("clerk_body", false, false), (clerk.body.sprite.name, clerk.eye.enabled, clerk.mouth.enabled));
            StandIn.RunSeconds(clerk.interval);
            Assert.True(clerk.eye.enabled);
        }
    }
}
