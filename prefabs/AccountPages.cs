/*
 * Registers builders that give each account page and the dialogs it opens the children and field
 * references its script reads. Register hands Views.Register one builder per page: a named Build
 * method, the shared Texts, or a lambda that uses ListItem for one-column lists. It then asks
 * Dialogs to register the three dialogs these pages open. Tabs and ListItem are the shared
 * helpers: Tabs makes a toggle group whose first tab starts on, and ListItem makes a list parent
 * with a row template beside it. Each builder receives the page component already made, so it only
 * adds children and fills fields.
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
    /// The account pages as their prefabs hold them: Coconet (prefab_coconet), Profile (prefab_profile), Achievement
    /// (prefab_achievement), Notice, Qa, Rule, Sct, Settlement, Credit and Privacypolicy (their prefab_* bundles), the
    /// dialogs they open (from <see cref="Dialogs"/>).
    /// </summary>
    public static class AccountPages
    {
        public static void Register()
        {
            Views.Register<Coconet>("Coconet", BuildCoconet);
            Views.Register<Profile>("Profile", BuildProfile);
            Views.Register<Achievement>("Achievement", BuildAchievement);
            // Notice rows: ListItem makes the List and the Item template under the page. The
            // lambda then gives the template its Name text and stores the List as the container
            // for its clones. It also adds a Button whose click calls the row's ClickHandler as a
            // persistent listener, which is stored in the button's serialized event.
            Views.Register<Notice>("Notice", p => p.noticeItem = ListItem<NoticeItem>(p.transform, (i, c) => { i.nameField = Add<Text>(i.transform, "Name"); i.container = c;
                AddVoidPersistentListener(i.gameObject.AddComponent<Button>().onClick, i.ClickHandler); }));
            // Qa rows are built exactly like Notice rows, with QaItem in place of NoticeItem.
            Views.Register<Qa>("Qa", p => p.qaItem = ListItem<QaItem>(p.transform, (i, c) => { i.nameField = Add<Text>(i.transform, "Name"); i.container = c;
                AddVoidPersistentListener(i.gameObject.AddComponent<Button>().onClick, i.ClickHandler); }));
            // Texts is declared for Rule and is reused for Sct, Settlement and Credit, giving each
            // a TitleText and a Body text.
            Views.Register<Rule>("Rule", Texts);
            Views.Register<Sct>("Sct", Texts);
            Views.Register<Settlement>("Settlement", Texts);
            Views.Register<Credit>("Credit", Texts);
            // Privacypolicy gets the same TitleText and Body children that Texts builds, but
            // through its own lambda.
            Views.Register<Privacypolicy>("Privacypolicy", p =>
            {
                p.txt_title = Add<Text>(p.transform, "TitleText");
                p.txt_msg = Add<Text>(p.transform, "Body");
            });
            // Dialogs.Register names each prefab by its asset name and replaces any earlier
            // registration, so these three may also be registered through Dialogs.RegisterAll
            // without conflict.
            Dialogs.Register<ChangeNameDialog>();
            Dialogs.Register<IssueMigrationDialog>();
            Dialogs.Register<BigTextDialog>();
        }

        /// <summary>
        /// sprite_empty is a bare Sprite carrying only the name empty; items starts empty for the
        /// rows the page creates.
        /// </summary>
        private static void BuildCoconet(Coconet page)
        {
            Transform t = page.transform;
            page.verticalLayoutGroup = Add<VerticalLayoutGroup>(t, "List");
            page.items = new List<GameObject>();
            page.sprite_empty = new Sprite { name = "empty" };
            // Only the child path Top/Image/Num is created here; none of the three objects is
            // stored in a field.
            Add<Text>(Add<Image>(Add<RectTransform>(t, "Top").transform, "Image").transform, "Num");
            var item = Add<CoconetItem>(t, "Item");
            item.txt_name = Add<Text>(item.transform, "Name");
            item.txt_time = Add<Text>(item.transform, "Days");
            item.follow = Add<Button>(item.transform, "Follow").transform;
            item.unfollow = Add<Button>(item.transform, "Unfollow").transform;
            // Four slots, IconBack0 to IconBack3, each with its own Icon child; the two tuples
            // below keep index k together, so icon2 sits inside iconback2.
            var backs = Enumerable.Range(0, 4).Select(i => Add<Image>(item.transform, "IconBack" + i)).ToArray();
            var icons = backs.Select(b => Add<Image>(b.transform, "Icon")).ToArray();
            (item.iconback0, item.iconback1, item.iconback2, item.iconback3) = (backs[0], backs[1], backs[2], backs[3]);
            (item.icon0, item.icon1, item.icon2, item.icon3) = (icons[0], icons[1], icons[2], icons[3]);
            // The page keeps only the template row's GameObject, as itemPrefab.
            page.itemPrefab = item.gameObject;
        }

        /// <summary>
        /// For each slot i, the icon and its Head image go to index i of iconList and imageList, so
        /// both lists hold four entries in slot order.
        /// </summary>
        private static void BuildProfile(Profile page)
        {
            Transform t = page.transform;
            page.nameText = Add<Text>(t, "Name");
            page.idText = Add<Text>(t, "Id");
            page.dayText = Add<Text>(t, "Days");
            page.iconList = new List<Image>();
            page.imageList = new List<Image>();
            for (int i = 0; i < 4; i++)
            {
                var icon = Add<Image>(Add<Image>(t, "Slot" + i).transform, "Icon");
                page.iconList.Add(icon);
                page.imageList.Add(Add<Image>(icon.transform, "Head"));
            }
            page.type1 = Add<Text>(t, "Type1");
            page.type2 = Add<Text>(t, "Type2");
            page.type3 = Add<Text>(t, "Type3");
            page.type = Add<Text>(t, "Type");
            // Tabs Left then Right, with Left on; the label and background lists below are made
            // from shopToggleList in the same order, so index 0 of each belongs to Left.
            page.shopToggleList = Tabs(t, "Left", "Right");
            page.tabTextList = page.shopToggleList.Select(s => Add<Text>(s.transform, "Label")).ToList();
            // The background Image goes on the toggle's own object, not on a child.
            page.tabImageList = page.shopToggleList.Select(s => s.gameObject.AddComponent<Image>()).ToList();
            page.left = Add<RectTransform>(t, "LeftPanel").gameObject;
            // RightPanel is created with the false flag while LeftPanel is not, matching the Left
            // tab that Tabs turns on first.
            page.right = Add<RectTransform>(t, "RightPanel", false).gameObject;
            // ChangeName is a child of the left panel and the migration controls are children of
            // the right one, so each set is active only while its panel is.
            page.btn_changename = Add<Button>(page.left.transform, "ChangeName");
            page.btn_issue_migration = Add<Button>(page.right.transform, "IssueMigration");
            page.btn_migration = Add<Button>(page.right.transform, "Migration");
            page.input_migration = Add<InputField>(page.right.transform, "MigrationInput");
        }

        /// <summary>
        /// text1 and bg1 belong to tab 0 and text2 and bg2 to tab 1; the Item template is kept as
        /// instantiator, and MissionReceiveLogic goes on the page object itself.
        /// </summary>
        private static void BuildAchievement(Achievement page)
        {
            Transform t = page.transform;
            page.container = Add<VerticalLayoutGroup>(t, "List").transform;
            page.shopToggleList = Tabs(t, "0", "1");
            page.text1 = Add<Text>(page.shopToggleList[0].transform, "Label");
            page.text2 = Add<Text>(page.shopToggleList[1].transform, "Label");
            page.bg1 = page.shopToggleList[0].gameObject.AddComponent<Image>();
            page.bg2 = page.shopToggleList[1].gameObject.AddComponent<Image>();
            page.missionReceiveLogic = page.gameObject.AddComponent<MissionReceiveLogic>();
            var item = Add<AchievementItem>(t, "Item", false);
            item.iconField = Add<Image>(item.transform, "Icon");
            item.blackField = Add<Image>(item.transform, "Black");
            item.borderField = Add<Image>(item.transform, "Border");
            // New is created with the false flag, unlike the other parts of the row.
            item.newField = Add<Image>(item.transform, "New", false);
            item.numField = Add<Text>(item.transform, "Num");
            item.nameField = Add<Text>(item.transform, "Name");
            item.descField = Add<Text>(item.transform, "Desc");
            item.button = Add<Button>(item.transform, "Receive");
            // The persistent listener targets the template's own AchievementItem.
            AddVoidPersistentListener(item.button.onClick, item.ButtonHandler);
            page.instantiator = item;
        }

        // Tab toggles of one group, named as the page reads them; the first is on.
        private static List<ShopToggle> Tabs(Transform parent, params string[] names)
        {
            // Every call adds a child named Tabs under parent, and the toggles go under it.
            var group = Add<ToggleGroup>(parent, "Tabs");
            // Select passes each name with its index, and the index only decides which toggle
            // starts on. ToList runs the lambda once right away; Select alone is lazy and would
            // add new components on every enumeration.
            return names.Select((name, i) =>
            {
                var toggle = Add<Toggle>(group.transform, name);
                // Only the first name starts on; for Left, Right that is Left. The shared group
                // then keeps at most one toggle on as the user switches.
                toggle.isOn = i == 0;
                toggle.group = group;
                // The ShopToggle sits on the toggle's object and holds a reference back to the
                // toggle.
                var tab = toggle.gameObject.AddComponent<ShopToggle>();
                tab.toggle = toggle;
                return tab;
            }).ToList();
        }

        // A hidden row template and the list its clones move into.
        private static T ListItem<T>(Transform page, System.Action<T, Transform> build) where T : Component
        {
            // The list and the template are siblings under the page, so the template is not one of
            // the list's children.
            var list = Add<VerticalLayoutGroup>(page, "List").transform;
            var item = Add<T>(page, "Item", false);
            // build receives the template and the list; the Notice and Qa builders store the list
            // as the item's container.
            build(item, list);
            return item;
        }

        private static void Texts(Rule page)
        {
            // Only the title and body texts are made; the page fills them.
            page.txt_title = Add<Text>(page.transform, "TitleText");
            page.txt_msg = Add<Text>(page.transform, "Body");
        }
    }
}
