/*
 * Builds the Shop page's object tree in code and fills in its references. Register passes Build to
 * Views under the name "Shop" as a delegate and registers the dialog types, so the wiring below
 * runs only when Views invokes Build with a Shop. Build works top-down under the page's transform:
 * the SOL label, the tab group, the row container and the visitor, then the product, exchange and
 * other row templates (each added with a false flag), and last the clerk. Clicks are attached with
 * UnityEventTools persistent listeners, which are stored in each Button's serialized onClick and
 * need the UnityEditor assembly.
 */
using System.Collections.Generic;
using System.Linq;
using FenteLio;
using UnityEngine;
using UnityEngine.UI;
using static Prefabs.Views;
using static UnityEditor.Events.UnityEventTools;

namespace Prefabs
{
    /// <summary>
    /// The "Shop" prefab of prefab_shop: SOL label, tab toggles named by tab number with their label and back image,
    /// the row container, the visitor with its limit logic, the hidden row templates and the clerk.
    /// </summary>
    public static class ShopPage
    {
        /// <summary>Registers the page and the dialogs it opens.</summary>
        public static void Register()
        {
            Views.Register<Shop>("Shop", Build);
            Dialogs.Register<SOLPurechaseDialog>();
            Dialogs.Register<ItemPurechaseDialog>();
            Dialogs.Register<OpenPurechaseDialog>();
            Dialogs.Register<EagDialog>();
        }

        private static void Build(Shop shop)
        {
            Transform t = shop.transform;
            shop.solField = Add<Text>(t, "Sol");
            var tabs = Add<ToggleGroup>(t, "Tabs");
            shop.shopToggleList = new List<ShopToggle>();
            shop.tabTextList = new List<Text>();
            shop.tabImageList = new List<Image>();
            // Tabs are named "0", "1" and "2". Each pass appends one item to each of the three
            // lists created just above, so index i in shopToggleList, tabImageList and tabTextList
            // always refers to the same tab, and each list holds exactly three items.
            for (int i = 0; i < 3; i++)
            {
                var tab = Add<Toggle>(tabs.transform, i.ToString());
                // Joining the ToggleGroup makes the tabs mutually exclusive, so switching one tab
                // on switches the other tabs off.
                tab.group = tabs;
                var shopToggle = tab.gameObject.AddComponent<ShopToggle>();
                shopToggle.toggle = tab;
                shop.shopToggleList.Add(shopToggle);
                shop.tabImageList.Add(Add<Image>(tab.transform, "Back"));
                shop.tabTextList.Add(Add<Text>(tab.transform, "Label"));
            }
            shop.container = Add<RectTransform>(t, "Container");
            shop.shopVisitor = Add<ShopVisitor>(t, "Visitor");
            // LimitLogic is added to the visitor's own GameObject and is reachable only through
            // shopVisitor.limitLogic.
            shop.shopVisitor.limitLogic = shop.shopVisitor.gameObject.AddComponent<LimitLogic>();

            var product = Add<ProductItem>(t, "ProductItem", false);
            product.iconField = Add<Image>(product.transform, "Icon");
            product.nameField = Add<Text>(product.transform, "Name");
            product.descriptionField = Add<Text>(product.transform, "Description");
            product.solField = Add<Text>(product.transform, "Price");
            // A persistent listener is stored in the Button's serialized onClick and is not added
            // at run time, so a click calls ButtonHandler on this ProductItem.
            AddVoidPersistentListener(product.gameObject.AddComponent<Button>().onClick, product.ButtonHandler);
            shop.productItem = product;

            var exchange = Add<ExchangeItem>(t, "ExchangeItem", false);
            exchange.iconField = Add<Image>(exchange.transform, "Icon");
            exchange.nameField = Add<Text>(exchange.transform, "Name");
            exchange.numField = Add<Text>(exchange.transform, "Num");
            exchange.descriptionField = Add<Text>(exchange.transform, "Description");
            exchange.solField = Add<Text>(exchange.transform, "Sol");
            AddVoidPersistentListener(exchange.gameObject.AddComponent<Button>().onClick, exchange.ButtonHandler);
            shop.exchangeItem = exchange;

            var other = Add<OtherItem>(t, "OtherItem", false);
            // The three icons are created with the false flag and kept as GameObjects in the order
            // IconBed, IconPlanter, IconPlanterLv, so indexes 0, 1 and 2 of iconList follow that
            // order.
            other.iconList = new[] { "IconBed", "IconPlanter", "IconPlanterLv" }.Select(n => Add<Image>(other.transform, n, false).gameObject).ToList();
            other.nameField = Add<Text>(other.transform, "Name");
            other.descriptionField = Add<Text>(other.transform, "Description");
            other.container = Add<RectTransform>(other.transform, "Buttons");
            other.arrowLeft = Add<Image>(other.transform, "ArrowLeft").gameObject;
            other.arrowRight = Add<Image>(other.transform, "ArrowRight").gameObject;
            // Each arrow image gets its own Button, whose click calls MoveLeft or MoveRight on the
            // OtherItem.
            AddVoidPersistentListener(other.arrowLeft.AddComponent<Button>().onClick, other.MoveLeft);
            AddVoidPersistentListener(other.arrowRight.AddComponent<Button>().onClick, other.MoveRight);
            // LevelButton is added under the OtherItem and not under "Buttons". It is handed over
            // as other.instantiator, while other.container points at the separate "Buttons" child.
            var level = Add<OtherItemButton>(other.transform, "LevelButton", false);
            level.button = level.gameObject.AddComponent<Button>();
            AddVoidPersistentListener(level.button.onClick, level.ButtonHandler);
            level.lockText = Add<Text>(level.transform, "Lock");
            level.unlock = Add<Image>(level.transform, "Unlock", false).gameObject;
            // This text is parented to the Unlock image, so it belongs to that image and not
            // directly to LevelButton.
            level.unlockText = Add<Text>(level.unlock.transform, "Text");
            level.border = Add<Image>(level.transform, "Border", false).gameObject;
            other.instantiator = level;
            shop.otherItem = other;

            var clerk = Add<Flower>(t, "Clerk");
            clerk.body = Add<Image>(clerk.transform, "Body");
            clerk.eye = Add<Image>(clerk.transform, "Eye");
            clerk.mouth = Add<Image>(clerk.transform, "Mouth");
            // The clerk gets two frames: the first has the body, eye and mouth sprites loaded from
            // Resources, and the second keeps RandomFrameAnim's default field values.
            clerk.frames = new List<Flower.RandomFrameAnim>
            {
                new Flower.RandomFrameAnim { bodySprite = Resources.Load<Sprite>("clerk_body"),
                    eyeSprites = new List<Sprite> { Resources.Load<Sprite>("clerk_eye") }, mouthSprites = new List<Sprite> { Resources.Load<Sprite>("clerk_mouth") } },
                new Flower.RandomFrameAnim(),
            };
        }
    }
}
