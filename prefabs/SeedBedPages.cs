/*
 * Builds the seed bed page and the planter carousel page in code, and registers them with Views
 * together with the dialogs they open. The helpers T, I, B and Go wrap Add to create text
 * children, image children, buttons (an image plus a Button) and plain rect objects. BuildNaedoko
 * lays out the page, builds one bed cell template and a menu bar, then adds five logic components.
 * BuildCarousel places four slots at fixed offsets, adds their middle markers, and builds an
 * information panel. Numbered children are created in order, so list index i always holds the
 * child whose name ends in i + 1 (or i, for zero-based names).
 */
using System.Collections.Generic;
using System.Linq;
using FenteLio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Prefabs.Views;
using static UnityEditor.Events.UnityEventTools;

namespace Prefabs
{
    /// <summary>The seed bed ("Naedoko") and planter carousel ("Carousel") prefabs as they hold them, and the dialogs they open.</summary>
    public static class SeedBedPages
    {
        /// <summary>
        /// Both page builders are registered first. Then nine dialogs are registered without any
        /// prior lookup.
        /// </summary>
        public static void Register()
        {
            Views.Register<Naedoko>("Naedoko", BuildNaedoko);
            Views.Register<CarouselUI>("Carousel", BuildCarousel);
            Dialogs.Register<PlantMoveDialog>();
            Dialogs.Register<PlantMoveToDepotDialog>();
            Dialogs.Register<PlantSaleDialog>();
            Dialogs.Register<SaleResultDialog>();
            Dialogs.Register<ColorChangeDialog>();
            Dialogs.Register<ItemUseDialog>();
            Dialogs.Register<AdvertDialog>();
            Dialogs.Register<TutorialPhase1Dialog>();
            Dialogs.Register<NaedokoBeginDialog>();
        }

        private static Text T(Transform parent, string name, bool active = true) => Add<Text>(parent, name, active);

        private static Image I(Transform parent, string name, bool active = true) => Add<Image>(parent, name, active);

        private static Button B(Transform parent, string name) => I(parent, name).gameObject.AddComponent<Button>();

        private static GameObject Go(Transform parent, string name, bool active = true) => Add<RectTransform>(parent, name, active).gameObject;

        private static void BuildNaedoko(Naedoko page)
        {
            Transform t = page.transform;
            (page.txt_coin, page.txt_level, page.txt_maxCCNEKTL, page.txt_max_subCCNEKTL, page.txt_sale) =
                (T(t, "Coin"), T(t, "Level"), T(t, "Max"), T(t, "SubMax"), T(t, "SaleHint", false));
            (page.btn_coin, page.btn_jyoro, page.btn_confirm) = (B(t, "AddCoin"), B(t, "Jyoro"), B(t, "Confirm"));
            page.sell = Go(t, "Sell", false);
            page.btn_sell = B(Go(t, "SellBar").transform, "SellButton");
            I(page.btn_sell.transform, "Image");
            // Creates Nectar1 to Nectar5 in order. Each gets Left and Right texts and a Shadow
            // image.
            page.ccnektls = Enumerable.Range(1, 5).Select(i => B(t, "Nectar" + i)).ToList();
            foreach (var b in page.ccnektls) { T(b.transform, "Left"); T(b.transform, "Right"); I(b.transform, "Shadow"); }
            // Each click passes a fixed index: Nectar1 passes 0 and Nectar5 passes 4, matching its
            // list position.
            for (int i = 0; i < page.ccnektls.Count; i++) AddIntPersistentListener(page.ccnektls[i].onClick, page.OnCcnetktlClick, i);
            // The five color sprites are new sprites named nectar_1 to nectar_5, in the same order
            // as the nectar buttons.
            page.colorSprites = Enumerable.Range(1, 5).Select(i => new Sprite { name = "nectar_" + i }).ToArray();
            page.img_mask = I(t, "Mask", false);
            // Clicks on the mask, which starts with the active flag false, call OnMaskClick. The
            // mask also holds the CloseMask button.
            AddVoidPersistentListener(page.img_mask.gameObject.AddComponent<Button>().onClick, page.OnMaskClick);
            page.btn_closemask = B(page.img_mask.transform, "CloseMask");
            page.img_subslider = I(t, "SubSliderImage");
            page.subSlider = Add<Slider>(t, "SubSlider");
            // The sub slider runs up to 200, unlike the home page's value sliders, which run up to
            // 100.
            page.subSlider.maxValue = 200;
            page.txt_num = T(page.subSlider.transform, "Num", false);
            // The NaedokoSlider is given the Num text's object. PointerDown and PointerUp call
            // ShowNumberGo and HideNumberGo on it.
            var bubble = page.subSlider.gameObject.AddComponent<NaedokoSlider>();
            bubble.sliderObj = page.txt_num.gameObject;
            AddVoidPersistentListener(Trigger(bubble, EventTriggerType.PointerDown), bubble.ShowNumberGo);
            AddVoidPersistentListener(Trigger(bubble, EventTriggerType.PointerUp), bubble.HideNumberGo);
            page.slider = Add<ColorSlider>(t, "ColorSlider");
            page.slider.rect_mask = Add<RectTransform>(page.slider.transform, "Mask");
            page.slider.img_colors = Enumerable.Range(1, 5).Select(i => I(page.slider.rect_mask, "Color" + i)).ToList();
            // The bed cell is kept as itemPrefab. There is one HorizontalLayoutGroup as the only
            // group, and the items list starts empty.
            page.itemPrefab = BedCell(t);
            page.groups = new Transform[] { Add<HorizontalLayoutGroup>(t, "Group").transform };
            page.items = new List<NaedokoItem>();
            page.img_item_count = I(t, "ItemCount");
            page.txt_item_count = T(page.img_item_count.transform, "Text");
            page.rain = Add<RainEffect>(t, "Rain", false);
            // This rain effect has a single line, where the footer's has four.
            page.rain.lines = new List<GameObject> { Add<CanvasGroup>(page.rain.transform, "Line").gameObject };
            page.dustPrefab = Go(t, "Dust");
            page.adsChecker = Add<AdsChecker>(t, "AdsChecker");
            page.adsChecker.adsPlayer = page.adsChecker.gameObject.AddComponent<AdsPlayer>();
            MenuBar(t);
            // The five seed bed logic components are added to the page object by Type, in the
            // listed order.
            foreach (var logic in new[] { typeof(SeedBedPlantLogic), typeof(SeedBedTransPlantLogic), typeof(SeedBedEvolutionLogic),
                typeof(SeedBedItemUseLogic), typeof(SeedBedSellLogic) }) page.gameObject.AddComponent(logic);
        }

        // a bed: seed, corm, empty, not open, cloud
        private static GameObject BedCell(Transform parent)
        {
            // Every cell has seed, corm, empty and btn_notOpen children, plus a cloud. Each of the
            // first four is stored on NaedokoItem as a GameObject.
            Transform cell = Go(parent, "Item").transform, seed = Go(cell, "seed").transform, corm = Go(cell, "corm").transform,
                empty = Go(cell, "empty").transform, notOpen = Go(cell, "btn_notOpen").transform;
            Go(seed, "img_seed_shadow");
            I(corm, "img_frame");
            B(notOpen, "btn_notopen");
            Go(cell, "cloud");
            cell.gameObject.AddComponent<Animation>();
            var item = cell.gameObject.AddComponent<NaedokoItem>();
            (item.seed, item.corm, item.empty, item.notOpen) = (seed.gameObject, corm.gameObject, empty.gameObject, notOpen.gameObject);
            item.btn_seed = B(seed, "btn_seed");
            (item.img_seed, item.img_seedselect) = (item.btn_seed.GetComponent<Image>(), I(seed, "img_select", false));
            (item.img_cormicon, item.img_cormback) = (B(corm, "img_icon").GetComponent<Image>(), B(corm, "img_back").GetComponent<Image>());
            (item.txt_time, item.img_time, item.img_timeover) = (T(corm, "txt_time"), I(corm, "img_time"), I(corm, "img_timeover"));
            (item.img_emptyselect, item.btn_empty) = (I(empty, "img_select", false), B(empty, "btn_empty"));
            return cell.gameObject;
        }

        /// <summary>
        /// Builds a menu like the home page's. The differences: the toggles are created directly
        /// under the container rather than under MenuToggles, and the menu button and its MenuBack
        /// overlay are siblings on the page.
        /// </summary>
        private static void MenuBar(Transform parent)
        {
            var menu = Add<MenuContainer>(parent, "MenuContainer");
            Transform c = menu.transform;
            (menu.menu, menu.subMenu, menu.subNextMenu, menu.setting) =
                (Add<Menu>(c, "Menu"), Add<SubMenu>(c, "SubMenu", false), Add<SubNextMenu>(c, "SubNextMenu", false), Setting(c));
            (menu.subMenu.buttonList, menu.subNextMenu.buttonList) = (new List<Button>(), new List<Button>());
            menu.menuToggles = Add<MenuToggles>(c, "Toggles");
            menu.menuToggles.togglelist = Enumerable.Range(0, 4).Select(i => Add<Toggle>(c, "Toggle" + i)).ToList();
            menu.menuToggles.newFlag = Go(c, "NewFlag", false);
            // the slide-out button with its back overlay, and the menu's taps
            var button = menu.menu.menuButton = Add<MenuButton>(parent, "MenuButton");
            AddVoidPersistentListener(button.gameObject.AddComponent<Button>().onClick, button.MenuHandler);
            (button.menu, button.menuToggles, button.back) = (menu.gameObject.AddComponent<RectTransform>(), menu.menuToggles, Add<Button>(parent, "MenuBack", false));
            AddVoidPersistentListener(button.back.onClick, button.MenuHandler);
            menu.menu.menuButtonItem = menu.menu.gameObject.AddComponent<MenuButtonItem>();
            (menu.subMenu.subNextMenu, menu.subNextMenu.subMenu) = (menu.subNextMenu, menu.subMenu);
            menu.subMenu.menuButtonItem = menu.subMenu.gameObject.AddComponent<MenuButtonItem>();
            // MenuTaps is called only once the menus, setting, toggles and menu button are all in
            // place.
            MenuTaps(menu);
        }

        /// <summary>
        /// Local offsets for the four carousel slots, indexed like Slot0 to Slot3. Slot 0 is 300
        /// down, slot 1 is 400 right, slot 2 is 300 up and slot 3 is 400 left.
        /// </summary>
        private static readonly Vector3[] SlotPositions =
            { new Vector3(0, -300, 0), new Vector3(400, 0, 0), new Vector3(0, 300, 0), new Vector3(-400, 0, 0) };

        private static void BuildCarousel(CarouselUI page)
        {
            Transform t = page.transform;
            (page.left, page.right) = (B(t, "Left"), B(t, "Right"));
            // Creates four slots plus two sets of four marker objects, Middle0 to Middle3 and
            // MiddleBack0 to MiddleBack3, at list indices 0 to 3.
            page.carousels = Enumerable.Range(0, 4).Select(i => Slot(t, i)).ToList();
            page.middlePoses = Enumerable.Range(0, 4).Select(i => Go(t, "Middle" + i).transform).ToList();
            page.middlePoses1 = Enumerable.Range(0, 4).Select(i => Go(t, "MiddleBack" + i).transform).ToList();
            page.mask = I(t, "Mask").transform;
            // The Sleep object is created with the active flag false and holds a btn_sleep button.
            page.sleepPrefab = Go(t, "Sleep", false);
            B(page.sleepPrefab.transform, "btn_sleep");
            page.carouselInformation = Information(t);
        }

        private static Transform Slot(Transform parent, int i)
        {
            Transform s = Go(parent, "Slot" + i).transform;
            // Takes the offset for its index; for example, Slot1 is placed at (400, 0, 0). Any i
            // outside 0 to 3 would be outside the four-entry array.
            s.localPosition = SlotPositions[i];
            var item = s.gameObject.AddComponent<CarouselItem>();
            // Both tween components are added but disabled.
            s.gameObject.AddComponent<Tween.TweenCurvePosition>().enabled = false;
            s.gameObject.AddComponent<Tween.TweenSize>().enabled = false;
            item.btn_base = B(s, "btn_base");
            I(item.btn_base.transform, "img_soil");
            // The character button sits under a characterPos object, apart from the base and open
            // buttons.
            item.btn_character = B(Go(s, "characterPos").transform, "btn_character");
            item.btn_open = B(s, "btn_open");
            (item.txt_open, item.txt_open_desc) = (T(item.btn_open.transform, "Title"), T(item.btn_open.transform, "Desc"));
            (item.img_ill, item.img_shadow) = (I(s, "img_ill"), I(s, "img_shadow"));
            return s;
        }

        private static CarouselInformation Information(Transform parent)
        {
            // Creates the information panel with the active flag false: five texts, four buttons,
            // and the favorite sprites favorite_on and favorite_off.
            var info = Add<CarouselInformation>(parent, "Information", false);
            Transform t = info.transform;
            (info.temperature, info.water, info.status, info.txt_soiltitle, info.soil) =
                (T(t, "Temperature"), T(t, "Water"), T(t, "Status"), T(t, "SoilTitle"), T(t, "Soil"));
            (info.output, info.keep, info.color, info.btn_favorite) = (B(t, "Output"), B(t, "Keep"), B(t, "Color"), B(t, "Favorite"));
            I(info.btn_favorite.transform, "btn_icon");
            (info.sprite_favoriteactive, info.sprite_favoriteinactive) = (new Sprite { name = "favorite_on" }, new Sprite { name = "favorite_off" });
            // This heart has a Slider child, rather than a Slider on its own object, and no
            // listeners or logic components. Its curve is built from two keys, (0, 0) and (1, 1).
            var heart = info.heart = Add<Heart>(t, "Heart");
            (heart.slider, heart.shadow, heart.text) = (Add<Slider>(heart.transform, "Slider"), Add<RectTransform>(heart.transform, "Shadow"), T(heart.transform, "Text"));
            heart.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            (heart.starts, heart.black) = (Go(heart.transform, "Stars", false).transform, Go(heart.transform, "Black", false));
            return info;
        }
    }
}
