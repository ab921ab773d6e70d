/*
 * Registers builders for the depot and collection pages and for the dialogs they open, giving each
 * page the children and fields its script reads. Row templates come from Row and DetailRow and are
 * stored in the pages' prefab fields, next to empty lists for the copies. Labelled buttons come
 * from LabelButton, scrolling grids from Panel, and every sprite from Sprite, which makes a bare
 * Sprite carrying only a name. BuildMemorial and BuildMemorialDetail fill many fields by
 * reflection, naming each child after its field. BuildMemorialDetail copies the Character prefab
 * from Resources.
 */
using System.Collections.Generic;
using FenteLio;
using UnityEngine;
using UnityEngine.UI;
using static Prefabs.Views;
using static UnityEditor.Events.UnityEventTools;

namespace Prefabs
{
    /// <summary>
    /// The depot pages (DepotTop, DepotKohaiResult from prefab_depot) and the collection pages (Memorial, MemorialDetail
    /// from prefab_memorial) as their prefabs hold them.
    /// </summary>
    public static class DepotPages
    {
        /// <summary>Registers the four pages and the dialogs they open; call after HomePage.Register (character prefab).</summary>
        public static void Register()
        {
            Views.Register<DepotTop>("DepotTop", BuildDepotTop);
            Views.Register<DepotKohaiResult>("DepotKohaiResult", BuildKohaiResult);
            Views.Register<Memorial>("Memorial", BuildMemorial);
            Views.Register<MemorialDetail>("MemorialDetail", BuildMemorialDetail);
            // All five dialog types here are also in the Dialogs list, and registering one again
            // replaces the earlier prefab.
            Dialogs.Register<PlantSaleDialog>();
            Dialogs.Register<SaleResultDialog>();
            Dialogs.Register<PlantMoveToDepotDialog>();
            Dialogs.Register<TutorialPhase1Dialog>();
            Dialogs.Register<IllustrationDialog>();
        }

        /// <summary>
        /// Only the name is set; every sprite these pages receive is made this way.
        /// </summary>
        private static Sprite Sprite(string name) => new Sprite { name = name };

        private static void BuildDepotTop(DepotTop page)
        {
            Transform t = page.transform;
            page.item_prefab = Row(t, "item_prefab");
            page.grid = Add<GridLayoutGroup>(t, "Grid");
            page.items = new List<GameObject>();
            // Sell and Kohai are made with new GameObject and parented by hand, unlike the
            // children made through Add.
            page.sell = new GameObject("Sell");
            page.sell.transform.SetParent(t);
            page.btn_sell = LabelButton(page.sell.transform, "Sell");
            page.btn_to_planter = LabelButton(page.sell.transform, "ToPlanter");
            page.btn_to_kohai = LabelButton(page.sell.transform, "ToKohai");
            // SellSlot is an Image holding the Head image; only the inner Head is kept.
            page.img_sell = Add<Image>(Add<Image>(page.sell.transform, "SellSlot").transform, "Head");
            page.kohai = new GameObject("Kohai");
            page.kohai.transform.SetParent(t);
            page.btn_kohai = LabelButton(t, "Kohai"); // DisableButton reads its label while the combine view is hidden
            page.img_kohai_1 = Add<Image>(page.kohai.transform, "Kohai1");
            page.img_kohai_2 = Add<Image>(page.kohai.transform, "Kohai2");
            page.img_kohai_back_1 = Add<Image>(page.kohai.transform, "KohaiBack1");
            page.img_kohai_back_2 = Add<Image>(page.kohai.transform, "KohaiBack2");
            page.unSelectSprite = Sprite("unselect");
            page.container = Add<RectTransform>(t, "Container");
        }

        // One depot row: "active" (button holding the id, count, head and both selection frames) and "inactive".
        private static GameObject Row(Transform parent, string name)
        {
            // The row's parts are found later by name; the only object returned is the row.
            var row = Add<RectTransform>(parent, name).gameObject;
            var active = Add<Image>(row.transform, "active");
            active.gameObject.AddComponent<Button>();
            foreach (var child in new[] { "txt_id", "txt_num" }) Add<Text>(active.transform, child);
            // Only img_head is created with true; img_frame and img_frame1 are created with false.
            foreach (var child in new[] { "img_head", "img_frame", "img_frame1" }) Add<Image>(active.transform, child, child == "img_head");
            // inactive is a sibling of active, not a child of it.
            Add<RectTransform>(row.transform, "inactive");
            return row;
        }

        /// <summary>
        /// A Button with an Image on its own object and a child Text named Text; the Text is
        /// reached through the button, not through a field.
        /// </summary>
        private static Button LabelButton(Transform parent, string name)
        {
            var button = Add<Button>(parent, name);
            button.gameObject.AddComponent<Image>();
            Add<Text>(button.transform, "Text");
            return button;
        }

        private static void BuildKohaiResult(DepotKohaiResult page)
        {
            Transform t = page.transform;
            // Each head picture is the Image inside its Head1 or Head2 frame.
            page.img_head1 = Add<Image>(Add<Image>(t, "Head1").transform, "Image");
            page.img_head2 = Add<Image>(Add<Image>(t, "Head2").transform, "Image");
            page.grid = Add<GridLayoutGroup>(t, "Grid");
            page.items = new List<GameObject>();
            // The itemPrefab template has one inner item child holding txt_name, txt_desc,
            // img_icon and img_rare, all reached by name.
            var item = Add<RectTransform>(t, "itemPrefab");
            var inner = Add<RectTransform>(item.transform, "item");
            Add<Text>(inner.transform, "txt_name");
            Add<Text>(inner.transform, "txt_desc");
            Add<Image>(inner.transform, "img_icon");
            Add<Image>(inner.transform, "img_rare");
            page.itemPrefab = item.gameObject;
            // Index order matters: icons go voice, illust, anim and rares go n, r, sr, so index 0
            // is icon_voice and rare_n.
            page.icons = new List<Sprite> { Sprite("icon_voice"), Sprite("icon_illust"), Sprite("icon_anim") };
            page.rares = new List<Sprite> { Sprite("rare_n"), Sprite("rare_r"), Sprite("rare_sr") };
        }

        private static void BuildMemorial(Memorial page)
        {
            Transform t = page.transform;
            // Each name must be a public field of Memorial, because GetField returns null for any
            // other name and calling SetValue on that null throws; the child takes the field's
            // name, for example txt_seed.
            foreach (var f in new[] { "txt_title", "txt_kokonecount", "txt_seed", "txt_seeding", "txt_flower" })
                typeof(Memorial).GetField(f).SetValue(page, Add<Text>(t, f));
            page.grid_seed = Add<GridLayoutGroup>(t, "GridSeed");
            page.grid_seeding = Add<GridLayoutGroup>(t, "GridSeeding");
            page.grid_flower = Add<GridLayoutGroup>(t, "GridFlower");
            page.vertical = Add<VerticalLayoutGroup>(t, "Vertical");
            page.inactiveSprite = Sprite("inactive");
            var item = Add<Image>(t, "itemPrefab");
            // A persistent click listener that calls OnItemClick with the item's own GameObject as
            // its argument.
            AddObjectPersistentListener(item.gameObject.AddComponent<Button>().onClick, page.OnItemClick, item.gameObject);
            Add<Image>(item.transform, "img_head");
            Add<Text>(item.transform, "txt_id");
            Add<Image>(item.transform, "img_icon");
            page.itemPrefab = item.gameObject;
            // Three empty lists, one for each grid.
            page.seedItems = new List<GameObject>();
            page.seedingItems = new List<GameObject>();
            page.flowerItems = new List<GameObject>();
        }

        private static void BuildMemorialDetail(MemorialDetail page)
        {
            Transform t = page.transform;
            // GetFields lists the public fields. Each Text field gets a Text child of the same
            // name, and each Button field gets a LabelButton of the same name, except
            // btn_illustration and btn_animation, which get nothing here.
            foreach (var f in typeof(MemorialDetail).GetFields())
            {
                if (f.FieldType == typeof(Text)) f.SetValue(page, Add<Text>(t, f.Name));
                else if (f.FieldType == typeof(Button) && f.Name != "btn_illustration" && f.Name != "btn_animation")
                    f.SetValue(page, LabelButton(t, f.Name));
            }
            page.img_chara = Add<Image>(t, "Chara");
            page.sprite_active = Sprite("tab_on");
            page.sprite_inactive = Sprite("tab_off");
            page.sprite_n = Sprite("rare_n");
            page.sprite_r = Sprite("rare_r");
            page.sprite_sr = Sprite("rare_sr");
            // Three panels created with the false flag, each with a Scroll holding a Grid; the
            // grid comes back through the out argument.
            page.panel_boisu = Panel(t, "PanelBoisu", out page.grid_boisu);
            page.panel_irasuto = Panel(t, "PanelIrasuto", out page.grid_irasuto);
            page.panel_animation = Panel(t, "PanelAnimation", out page.grid_animation);
            // item_boisu gets img_new, txt_name and img_rare, with a child btn on each side
            // calling OnBoisuClick. item_irasuto has no btn children, so its active image and its
            // inactive object are themselves the buttons calling OnIrasutoClick.
            page.item_boisu = DetailRow(t, "item_boisu", true, page.OnBoisuClick, "img_new", "txt_name", "img_rare");
            page.item_irasuto = DetailRow(t, "item_irasuto", false, page.OnIrasutoClick, "img_new", "img_rare", "img_head");
            // Only txt_name becomes a Text; the other parts here, Image included, become Images.
            page.item_animation = DetailRow(t, "item_animation", true, page.OnAnimationClick, "img_new", "txt_name", "img_rare", "img_head", "Image");
            page.item_boisu_all = new List<GameObject>();
            page.item_irasuto_all = new List<GameObject>();
            page.item_animation_all = new List<GameObject>();

            // Perform is created with the false flag, so its Illustration, its Animation child and
            // its CanvasGroup are active only while it is.
            var perform = Add<Image>(t, "Perform", false);
            perform.sprite = Sprite("perform_back");
            page.container_perform = perform.gameObject;
            page.img_illustration = Add<Image>(perform.transform, "Illustration");
            // The illustration Button is added with no listener here.
            page.img_illustration.gameObject.AddComponent<Button>();
            page.container_animation = Add<RectTransform>(perform.transform, "Animation");
            page.canvas_perform = perform.gameObject.AddComponent<CanvasGroup>();
            page.sprite_default_illust_backs = new[] { Sprite("illust_back") };
            // the character prefab (HomePage) placed in the page, found by GetComponentInChildren
            var character = Object.Instantiate(Resources.Load<GameObject>("Character"));
            // The copy is deactivated before it is moved under CharacterRoot, a new child of the
            // page.
            character.SetActive(false);
            character.transform.SetParent(Add<RectTransform>(t, "CharacterRoot").transform);
        }

        private static GameObject Panel(Transform parent, string name, out GridLayoutGroup grid)
        {
            // The panel is created with the false flag; Scroll and Grid are created normally under
            // it.
            var panel = Add<RectTransform>(parent, name, false);
            var scroll = Add<ScrollRect>(panel.transform, "Scroll");
            grid = Add<GridLayoutGroup>(scroll.transform, "Grid");
            grid.gameObject.AddComponent<RectTransform>();
            return panel.gameObject;
        }

        // A tab row: item/active with its parts and item/inactive, each a button calling tap, or holding a "btn" that does when tapChild.
        private static GameObject DetailRow(Transform parent, string name, bool tapChild, UnityEngine.Events.UnityAction tap, params string[] parts)
        {
            // The structure is row, then item, then active with its parts and the sibling
            // inactive.
            var row = Add<RectTransform>(parent, name);
            var item = Add<RectTransform>(row.transform, "item");
            var active = Add<Image>(item.transform, "active");
            foreach (var part in parts)
            {
                // Only the part named txt_name becomes a Text; every other name becomes an Image.
                if (part == "txt_name") Add<Text>(active.transform, part);
                else Add<Image>(active.transform, part);
            }
            // Both sides get the same tap. With tapChild, each side gets a child Button named btn;
            // otherwise the side's own object gets the Button. Either way, two buttons call tap,
            // one per side.
            var inactive = Add<RectTransform>(item.transform, "inactive");
            foreach (Component side in new Component[] { active, inactive })
                AddVoidPersistentListener((tapChild ? Add<Button>(side.transform, "btn") : side.gameObject.AddComponent<Button>()).onClick, tap);
            return row.gameObject;
        }
    }
}
