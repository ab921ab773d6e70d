/*
 * Builds the home page view in code and registers it, along with a history dialog prefab and the
 * character prefab. Register hands Build to Views under the name "MyPage". Build creates the
 * page's children and wires them together. Separate helpers build the header, sleep view, footer,
 * pot, menu and worms, and each returns the component Build stores on the page. The header and
 * footer helpers also pass back, through out parameters, pieces that later parts need: the time
 * base, plant status, AP, coin button, scroll button and menu button. Because of this, the helpers
 * must run in the order Build calls them. Clicks and pointer events are bound with persistent
 * listeners, which Unity serializes on the objects instead of adding them at run time.
 */
using System.Collections.Generic;
using HomeMyPage = common.mypage.mypage.MyPage;
using Header = common.mypage.mypage.Header;
using FenteLio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Prefabs.Views;
using static UnityEditor.Events.UnityEventTools;

namespace Prefabs
{
    /// <summary>The home page prefab "MyPage" (prefab_mypage) with the parts its components point at, and the character prefab.</summary>
    public static class HomePage
    {
        /// <summary>The character prefab's asset name; the MyPage scene points FenteLio.MyPage.characterPrefab at it.</summary>
        public const string CharacterPrefab = "Character";

        /// <summary>
        /// The page builder is registered first. The history dialog is registered only when
        /// Resources cannot load a prefab under its name, so an existing one is left as it is. The
        /// character prefab is built last and does not depend on the page.
        /// </summary>
        public static void Register()
        {
            Views.Register<HomeMyPage>("MyPage", Build);
            // the header's history button reads its icon from the history dialog
            if (Resources.Load<GameObject>(Dialogs.NameOf<HistoryDialog>()) == null) Dialogs.Register<HistoryDialog>();
            Character();
        }

        /// <summary>
        /// Returns the component's RectTransform, adding one when GetComponent finds none, so
        /// callers can store the rect directly.
        /// </summary>
        private static RectTransform Rect(Component c)
        {
            return c.GetComponent<RectTransform>() ?? c.gameObject.AddComponent<RectTransform>();
        }

        /// <summary>
        /// Shared by the header's plain sliders and the footer's scroll sliders. The generic TS
        /// picks the concrete component type while the other steps stay the same. The slider runs
        /// from Unity's default minimum of 0 up to 100. Its textField is the Text "Value", nested
        /// under a "Bubble" rect child.
        /// </summary>
        private static TextSlider ValueSlider<TS>(Transform parent, string name) where TS : TextSlider
        {
            TextSlider s = Add<TS>(parent, name);
            Rect(s);
            s.gameObject.AddComponent<CanvasGroup>();
            s.slider = s.gameObject.AddComponent<UnityEngine.UI.Slider>();
            s.slider.maxValue = 100;
            s.textField = Add<Text>(Add<RectTransform>(s.transform, "Bubble").transform, "Value");
            return s;
        }

        // a care slider: while pressed, a drag shows its value bubble; releasing it hides the bubble
        private static TextScrollSlider ScrollSlider(Transform parent, string name)
        {
            // The cast always holds, because ValueSlider added a component of the TS type given
            // here.
            var s = (TextScrollSlider)ValueSlider<TextScrollSlider>(parent, name);
            AddBoolPersistentListener(Trigger(s, EventTriggerType.PointerDown), s.Stauts, true);
            // One PointerUp entry carries both listeners, so Stauts is set to false before
            // HideValue is called.
            var up = Trigger(s, EventTriggerType.PointerUp);
            AddBoolPersistentListener(up, s.Stauts, false);
            AddVoidPersistentListener(up, s.HideValue);
            // A persistent int listener stores a fixed argument, so ShowValue is registered with
            // the constant 0 as its argument.
            AddIntPersistentListener(s.slider.onValueChanged, s.ShowValue, 0);
            return s;
        }

        /// <summary>
        /// Creates the page's parts in dependency order. The header comes before the background's
        /// time base is linked. The sleep view and footer come before the pot that takes them. The
        /// notification checker's creator comes before the chaos manager that shares it.
        /// </summary>
        private static void Build(HomeMyPage page)
        {
            Transform t = page.transform;
            // The background list order is Morning, Noon, Evening, Night. The tips object holds
            // the Hiru and Ban children, both created with the active flag false.
            var bg = Add<MyPageBg>(t, "MyPageBg");
            bg.bgList = new List<Image> { Add<Image>(bg.transform, "Morning"), Add<Image>(bg.transform, "Noon"),
                Add<Image>(bg.transform, "Evening"), Add<Image>(bg.transform, "Night") };
            var tips = Add<MyPageBgTips>(t, "MyPageBgTips");
            tips.hiru = Add<RectTransform>(tips.transform, "Hiru", false).gameObject;
            tips.ban = Add<RectTransform>(tips.transform, "Ban", false).gameObject;

            // Only the header and footer go under Content, which has its own CanvasGroup. The
            // illustration container, sleep view, menu, pot and the later parts are direct
            // children of the page.
            var content = Add<MyPageContent>(t, "Content");
            Rect(content);
            content.canvasGroup = content.gameObject.AddComponent<CanvasGroup>();
            page.header = HeaderPart(content.transform, out TimeBase timeBase, out PlantStatus status, out Ap ap, out CoinButton coin);
            // The background and the tips share the single TimeBase that HeaderPart created under
            // the plant status.
            bg.timeBase = tips.timeBase = timeBase;
            page.illContainer = Add<RectTransform>(t, "Ill", false).gameObject;
            // The sleep view is built before PotPart, which receives its GameObject.
            page.sleep = SleepPart(t);
            page.footer = FooterPart(content.transform, status, ap, out ScrollButton sb, out Button menuBtn);
            page.footer.menuBtn = menuBtn;
            // Links the header's heart to the footer's scroll button. This can only happen after
            // both parts exist.
            status.heart.sb = sb;

            // The menu button and the MenuBack overlay, created with the active flag false, call
            // the same MenuHandler. MenuPart builds inside MenuPanel and returns the toggles the
            // button keeps.
            var menuButton = Add<MenuButton>(t, "MenuButton");
            AddVoidPersistentListener(menuButton.gameObject.AddComponent<Button>().onClick, menuButton.MenuHandler);
            content.menuButton = menuButton;
            menuButton.back = Add<Button>(t, "MenuBack", false);
            AddVoidPersistentListener(menuButton.back.onClick, menuButton.MenuHandler);
            menuButton.menu = Add<RectTransform>(t, "MenuPanel");
            menuButton.menuToggles = MenuPart(menuButton.menu, menuButton);

            // Every reference the pot takes exists by this point: the menu button, the footer's
            // scroll button, the header's AP and the sleep view.
            page.pot = PotPart(t, menuButton, sb, ap, page.sleep.gameObject);
            page.switchButton = Add<SwitchButton>(t, "SwitchButton");
            page.switchButton.gameObject.AddComponent<Image>();
            page.switchButton.gameObject.AddComponent<Image>();
            // The switch button's click calls SwitchHandler. Its "New" child is created with the
            // active flag false.
            AddVoidPersistentListener(page.switchButton.gameObject.AddComponent<Button>().onClick, page.switchButton.SwitchHandler);
            Add<RectTransform>(page.switchButton.transform, "New", false);

            // The EventTime template is created with the active flag false inside the container
            // that the pot also holds. The notification checker's EventTimeCreator is given this
            // template.
            var events = Add<RectTransform>(t, "EventTimeContainer");
            page.pot.eventTimeContainer = events.gameObject;
            var eventTime = Add<EventTime>(events, "EventTime", false);
            AddVoidPersistentListener(eventTime.gameObject.AddComponent<Button>().onClick, eventTime.OnClickHandler);
            eventTime.TimeText = Add<Text>(eventTime.transform, "Time");
            eventTime.chaosIcon = Add<Image>(eventTime.transform, "Chaos").gameObject;
            eventTime.sameTimeIcon = Add<Image>(eventTime.transform, "SameTime").gameObject;
            page.notificationChecker = Add<NotificationChecker>(t, "Notification");
            page.notificationChecker.eventTimeCreator = page.notificationChecker.gameObject.AddComponent<EventTimeCreator>();
            // The template's click calls OnClickHandler, and its Time text, Chaos icon and
            // SameTime icon are stored on it.
            page.notificationChecker.eventTimeCreator.eventTime = eventTime;

            // The achievement item is created with the active flag false. It sits beside the
            // container and is stored as noticeAchievementItem. The AchievementChecker goes on the
            // page's own object.
            page.noticeAchievement = Add<NoticeAchievement>(t, "NoticeAchievement");
            page.noticeAchievement.container = Add<RectTransform>(page.noticeAchievement.transform, "Container");
            var item = Add<NoticeAchievementItem>(page.noticeAchievement.transform, "Item", false);
            item.rectTransform = Rect(item);
            item.textField = Add<Text>(item.transform, "Text");
            page.noticeAchievement.noticeAchievementItem = item;
            page.achievementChecker = page.gameObject.AddComponent<AchievementChecker>();

            // The worms get the header's coin button, which HeaderPart returned through coin.
            page.worm = WormsPart(t, coin).transform;
            page.chaos = Add<RectTransform>(t, "Chaos");
            var chaos = page.chaos.gameObject.AddComponent<ChaosSameTimeManager>();
            chaos.chaosSameTimeCreator = page.chaos.gameObject.AddComponent<ChaosSameTimeCreator>();
            // The chaos manager reuses the notification checker's EventTimeCreator, so both share
            // one creator and one EventTime template.
            chaos.eventTimeCreator = page.notificationChecker.eventTimeCreator;
        }

        /// <summary>
        /// Builds the header under the given parent. It returns the time base, plant status, AP and
        /// coin button through out parameters so Build can hand them to the background, footer, pot
        /// and worms.
        /// </summary>
        private static Header HeaderPart(Transform parent, out TimeBase timeBase, out PlantStatus status, out Ap ap, out CoinButton coin)
        {
            var header = Add<Header>(parent, "Header");
            header.gameObject.AddComponent<CanvasGroup>();
            status = header.plantStatus = Add<PlantStatus>(header.transform, "PlantStatus");
            // The TimeBase is a child of PlantStatus, not of the header. It holds the day text,
            // the dial rect, and the sun and moon objects.
            timeBase = status.timeBase = Add<TimeBase>(status.transform, "TimeBase");
            timeBase.day = Add<Text>(timeBase.transform, "Day");
            timeBase.timeTrans = Add<RectTransform>(timeBase.transform, "Dial");
            timeBase.sun = Add<Image>(timeBase.transform, "Sun").gameObject;
            timeBase.moon = Add<Image>(timeBase.transform, "Moon").gameObject;
            status.water = ValueSlider<TextSlider>(status.transform, "Water");
            status.temperature = ValueSlider<TextSlider>(status.transform, "Temperature");
            status.planterWater = Add<PlanterWater>(status.transform, "PlanterWater");

            // A click on the heart calls ClickHandler. PointerDown and PointerUp relay to the
            // LongPress component on the same object, so a press feeds both the button and the
            // long-press handlers. The evolution and communication logic components sit on the
            // heart's object as well.
            var heart = status.heart = Add<Heart>(status.transform, "Heart");
            AddVoidPersistentListener(heart.gameObject.AddComponent<Button>().onClick, heart.ClickHandler);
            heart.longPress = heart.gameObject.AddComponent<LongPress>();
            AddVoidPersistentListener(Trigger(heart, EventTriggerType.PointerDown), heart.longPress.PressDownHandler);
            AddVoidPersistentListener(Trigger(heart, EventTriggerType.PointerUp), heart.longPress.PressUpHandler);
            heart.planterEvolutionLogic = heart.gameObject.AddComponent<PlanterEvolutionLogic>();
            heart.planterCommunicationLogic = heart.gameObject.AddComponent<PlanterCommunicationLogic>();
            heart.slider = heart.gameObject.AddComponent<UnityEngine.UI.Slider>();
            heart.shadow = Add<RectTransform>(heart.transform, "Shadow");
            heart.text = Add<Text>(heart.transform, "Percent");
            // The curve eases in and out from value 0 at time 0 to value 1 at time 1.
            heart.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            // Stars and Black are created with the active flag false.
            heart.starts = Add<RectTransform>(heart.transform, "Stars", false);
            heart.black = Add<Image>(heart.transform, "Black", false).gameObject;

            // The coin button shows Sol text, and its Add child's click calls AddHandler.
            coin = header.coinButton = Add<CoinButton>(header.transform, "CoinButton");
            coin.sol = Add<Text>(coin.transform, "Sol");
            coin.addButton = Add<Button>(coin.transform, "Add");
            AddVoidPersistentListener(coin.addButton.onClick, coin.AddHandler);

            ap = header.ap = Add<Ap>(header.transform, "Ap");
            AddVoidPersistentListener(ap.gameObject.AddComponent<Button>().onClick, ap.ClickHandler);
            ap.time = Add<Text>(ap.transform, "Time");
            ap.greenList = new List<Green>();
            // Creates one Green per Ap.MAX_RECOVERY, each with a White image, in list index order.
            // For example, a value of 5 gives Green0 to Green4 at indices 0 to 4.
            for (int i = 0; i < Ap.MAX_RECOVERY; i++)
            {
                var green = Add<Green>(ap.transform, "Green" + i);
                green.white = Add<Image>(green.transform, "White");
                ap.greenList.Add(green);
            }

            header.logButton = Add<Button>(header.transform, "LogButton");
            // The LogButton component is added to the log button's own object, and that button's
            // click calls its LogHandler.
            AddVoidPersistentListener(header.logButton.onClick, header.logButton.gameObject.AddComponent<LogButton>().LogHandler);
            Add<Image>(header.logButton.transform, "Icon");
            return header;
        }

        /// <summary>
        /// Builds the sleep view with the active flag false. Its controls sit under Bg, and each
        /// button is bound to a Sleep method.
        /// </summary>
        private static Sleep SleepPart(Transform parent)
        {
            var sleep = Add<Sleep>(parent, "Sleep", false);
            sleep.canvasGroup = sleep.gameObject.AddComponent<CanvasGroup>();
            sleep.planterSleepLogic = sleep.gameObject.AddComponent<PlanterSleepLogic>();
            sleep.bg = Add<RectTransform>(sleep.transform, "Bg");
            sleep.face = Add<Image>(sleep.bg, "Face");
            sleep.wakeUp = Add<Button>(sleep.bg, "WakeUp");
            AddVoidPersistentListener(sleep.wakeUp.onClick, sleep.WakeUp);
            sleep.inject = Add<Button>(sleep.bg, "Inject");
            AddVoidPersistentListener(sleep.inject.onClick, sleep.Inject);
            // the planter switch on the sleep view: Sleep.Switch opens the carousel, as the home page's switch button does
            AddVoidPersistentListener(Add<Button>(sleep.bg, "Switch").onClick, sleep.Switch);
            // The SleepTime's TimeText is its child Text "Text".
            sleep.sleepTime = Add<SleepTime>(sleep.bg, "SleepTime");
            sleep.sleepTime.TimeText = Add<Text>(sleep.sleepTime.transform, "Text");
            return sleep;
        }

        /// <summary>
        /// Builds the footer in two areas. The Bar holds the background, soil, menu, share and
        /// scroll buttons. The Panel holds the care controls. The plant status, planter water and
        /// AP come from the header. The menu button and the ScrollButton component are passed back
        /// to Build.
        /// </summary>
        private static Footer FooterPart(Transform parent, PlantStatus status, Ap ap, out ScrollButton sb, out Button menuBtn)
        {
            var footer = Add<Footer>(parent, "Footer");
            footer.canvasGroup = footer.gameObject.AddComponent<CanvasGroup>();
            footer.planterRearLogic = footer.gameObject.AddComponent<PlanterRearLogic>();
            footer.plantStatus = status;
            footer.planterWater = status.planterWater;
            footer.ap = ap;
            footer.container = Add<CanvasGroup>(footer.transform, "Bar");
            Transform bar = footer.container.transform;
            footer.bg = Add<Image>(bar, "Bg");
            footer.soil = Add<Image>(bar, "Soil");
            menuBtn = Add<Button>(bar, "MenuBtn");

            var panel = Add<RectTransform>(footer.transform, "Panel");
            // The panel's CanvasGroup is handed to the ScrollButton as container, and the panel
            // itself as footer.
            var care = panel.gameObject.AddComponent<CanvasGroup>();
            footer.ok = Add<Button>(panel, "Ok");
            AddVoidPersistentListener(footer.ok.onClick, footer.OkOnClickHandler);
            footer.temperatureTextScrollSlider = ScrollSlider(panel, "TemperatureSlider");
            footer.waterTextScrollSlider = ScrollSlider(panel, "WaterSlider");
            var soils = footer.soilList = Add<SoilList>(panel, "SoilList");
            Rect(soils);
            soils.gameObject.AddComponent<CanvasGroup>();
            // soilGroup is the CanvasGroup added just above on the same object.
            soils.soilGroup = soils.GetComponent<CanvasGroup>();
            soils.toggleList = new List<Toggle>();
            soils.imageList = new List<Image>();
            var group = soils.gameObject.AddComponent<ToggleGroup>();
            // Soil1, Soil2 and Soil3 share one ToggleGroup. List index 0 holds Soil1, which starts
            // on, so exactly one soil is selected.
            for (int i = 1; i <= 3; i++)
            {
                var toggle = Add<Toggle>(soils.transform, "Soil" + i);
                toggle.group = group;
                soils.toggleList.Add(toggle);
                soils.imageList.Add(Add<Image>(toggle.transform, "Image"));
            }
            soils.toggleList[0].isOn = true;
            var effect = footer.switchEffect = Add<SwitchEffect>(panel, "SwitchEffect");
            // The switch effect's list order is temperature slider, water slider, then soil list.
            effect.list = new List<RectTransform> { footer.temperatureTextScrollSlider.GetComponent<RectTransform>(),
                footer.waterTextScrollSlider.GetComponent<RectTransform>(), soils.GetComponent<RectTransform>() };
            effect.bar = Add<RectTransform>(effect.transform, "Bar");
            effect.handler1 = Add<Image>(effect.transform, "Handler1");
            effect.handler2 = Add<Image>(effect.transform, "Handler2");

            // The share button stores its own RectTransform as trans, and its click calls
            // ShareHandler. The ScrollButton also receives it as shareButton.
            var share = footer.shareButton = Add<ShareButton>(bar, "ShareButton");
            share.trans = Rect(share);
            AddVoidPersistentListener(share.gameObject.AddComponent<Button>().onClick, share.ShareHandler);
            footer.scrollButton = Add<Button>(bar, "ScrollButton");
            footer.scrollButtonBg = footer.scrollButton.gameObject.AddComponent<Image>();
            // The ScrollButton component shares an object with the footer's scroll button, and
            // that button's click calls ScrollHandler.
            sb = footer.scrollButton.gameObject.AddComponent<ScrollButton>();
            AddVoidPersistentListener(footer.scrollButton.onClick, sb.ScrollHandler);
            sb.footer = panel;
            sb.container = care;
            sb.shareButton = share;

            // The rain effect is created with the active flag false. It gets an Animation whose
            // clip is an empty AnimationClip named "Rain", and four CanvasGroup lines named Line0
            // to Line3.
            var rain = footer.rainEffect = Add<RainEffect>(footer.transform, "RainEffect", false);
            rain.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "Rain" };
            rain.lines = new List<GameObject>();
            for (int i = 0; i < 4; i++) rain.lines.Add(Add<CanvasGroup>(rain.transform, "Line" + i).gameObject);
            return footer;
        }

        /// <summary>
        /// Builds the pot with references to the menu button, scroll button, AP and sleep object,
        /// all created earlier in Build.
        /// </summary>
        private static Pot PotPart(Transform parent, MenuButton menuButton, ScrollButton sb, Ap ap, GameObject sleep)
        {
            var pot = Add<Pot>(parent, "Pot");
            pot.trans = Rect(pot);
            pot.menuButton = menuButton;
            pot.sb = sb;
            pot.ap = ap;
            pot.sleep = sleep;
            // These PlanterSleepLogic and PlanterRearLogic components belong to the pot's object.
            // They are separate instances from the ones on the sleep view and the footer.
            pot.planterSleepLogic = pot.gameObject.AddComponent<PlanterSleepLogic>();
            pot.planterRearLogic = pot.gameObject.AddComponent<PlanterRearLogic>();
            pot.container = Add<RectTransform>(pot.transform, "Container");
            pot.img_shadow = Add<Image>(pot.container, "Shadow");
            pot.pot = Add<Image>(pot.transform, "PotImage");
            pot.soil = Add<Image>(pot.transform, "Soil");
            pot.powerContainer = Add<RectTransform>(pot.transform, "PowerContainer");
            // Power is created with the active flag false. Its Animator sits on the same object,
            // which is stored as powerEffect.
            var power = Add<Power>(pot.powerContainer, "Power", false);
            power.animator = power.gameObject.AddComponent<Animator>();
            pot.powerEffect = power.gameObject;
            // Coco on the pot: a tap offers the video that refills the stamina
            pot.coco = Add<Image>(pot.transform, "Coco").gameObject;
            AddVoidPersistentListener(pot.coco.AddComponent<Button>().onClick, pot.PlayAds);
            // The AdsChecker is a child named "Ads", with its AdsPlayer on the same object.
            pot.adsChecker = Add<AdsChecker>(pot.transform, "Ads");
            pot.adsChecker.adsPlayer = pot.adsChecker.gameObject.AddComponent<AdsPlayer>();
            return pot;
        }

        /// <summary>
        /// Fills the menu panel and returns its MenuToggles for the menu button to keep.
        /// </summary>
        private static MenuToggles MenuPart(Transform panel, MenuButton menuButton)
        {
            var container = Add<MenuContainer>(panel, "MenuContainer");
            var toggles = container.menuToggles = Add<MenuToggles>(container.transform, "MenuToggles");
            toggles.togglelist = new List<Toggle>();
            // Creates four toggles, Toggle0 to Toggle3, at list indices 0 to 3. The New flag image
            // is created with the active flag false.
            for (int i = 0; i < 4; i++) toggles.togglelist.Add(Add<Toggle>(toggles.transform, "Toggle" + i));
            toggles.newFlag = Add<Image>(toggles.transform, "New", false).gameObject;

            var menu = container.menu = Add<Menu>(container.transform, "Menu");
            menu.menuButton = menuButton;
            menu.menuButtonItem = menu.gameObject.AddComponent<MenuButtonItem>();

            var sub = container.subMenu = Add<SubMenu>(container.transform, "SubMenu", false);
            sub.menuButtonItem = sub.gameObject.AddComponent<MenuButtonItem>();
            sub.buttonList = new List<Button>();
            var next = container.subNextMenu = Add<SubNextMenu>(container.transform, "SubNextMenu", false);
            next.buttonList = new List<Button>();
            // The sub menu and the next menu hold references to each other. Both start with empty
            // button lists and with the active flag false.
            sub.subNextMenu = next;
            next.subMenu = sub;
            container.setting = Setting(container.transform);
            // MenuTaps is called last, after the menu, sub menus and setting are stored on the
            // container.
            MenuTaps(container);
            return toggles;
        }

        /// <summary>
        /// Builds two worms. Each is paired with a manager, and the CoinText is created with the
        /// active flag false.
        /// </summary>
        private static WormContainer WormsPart(Transform parent, CoinButton coin)
        {
            var worms = Add<WormContainer>(parent, "WormContainer");
            worms.playerHelpfulLogic = worms.gameObject.AddComponent<PlayerHelpfulLogic>();
            worms.coinButton = coin;
            worms._worm1 = WormPart(worms.transform, "Worm1", out worms.wormManager1);
            // GetComponent<Button>() finds the Button that WormPart added to the image, so each
            // worm's click reaches its own handler on the container.
            AddVoidPersistentListener(worms._worm1.GetComponent<Button>().onClick, worms.Worm1OnClickHandler);
            worms._worm2 = WormPart(worms.transform, "Worm2", out worms.wormManager2);
            AddVoidPersistentListener(worms._worm2.GetComponent<Button>().onClick, worms.Worm2OnClickHandler);
            var text = worms.coinText = Add<CoinText>(worms.transform, "CoinText", false);
            text.rectTransform = Rect(text);
            text.text = Add<Text>(text.transform, "Text");
            return worms;
        }

        /// <summary>
        /// Creates the worm image with a Button and a Worm that stores the image's rect. It then
        /// creates a sibling manager named after it, for example "Worm1Manager", holding a
        /// TimerManager. The manager is returned through the out parameter and the image as the
        /// result.
        /// </summary>
        private static Image WormPart(Transform parent, string name, out WormManager manager)
        {
            var image = Add<Image>(parent, name);
            image.gameObject.AddComponent<Button>();
            image.gameObject.AddComponent<Worm>().rectTransform = Rect(image);
            manager = Add<WormManager>(parent, name + "Manager");
            manager._timerManager = manager.gameObject.AddComponent<TimerManager>();
            manager.worm = image.gameObject;
            return image;
        }

        // FenteLio.MyPage.characterPrefab: the animated character with its layered parts under one body parent.
        private static void Character()
        {
            // StandIn.NewPrefab creates the object. StandIn.RegisterPrefab registers it under the
            // same name only after every part and listener has been added.
            GameObject prefab = StandIn.NewPrefab(CharacterPrefab);
            prefab.AddComponent<RectTransform>();
            var body = Add<RectTransform>(prefab.transform, "Body");
            var controller = prefab.AddComponent<AnimationController>();
            controller.img_body = Add<Image>(body, "body");
            controller.img_eye = Add<Image>(body, "eye");
            controller.img_mouth = Add<Image>(body, "mouth");
            controller.img_hand = Add<Image>(body, "hand");
            controller.img_hair = Add<Image>(body, "hair");
            controller.img_foot = Add<Image>(body, "foot");
            controller.img_other = Add<Image>(body, "other");
            // The shadow is a direct child of the prefab, outside Body. The other seven parts are
            // children of Body.
            controller.img_shadow = Add<Image>(prefab.transform, "shadow");
            // taps land on the body, the one part the controller lets take raycasts; its trigger relays them
            AddVoidPersistentListener(Trigger(controller.img_body, EventTriggerType.PointerClick), controller.OnPointerClick);
            AddVoidPersistentListener(Trigger(controller.img_body, EventTriggerType.PointerDown), controller.OnPointerDown);
            AddVoidPersistentListener(Trigger(controller.img_body, EventTriggerType.PointerUp), controller.OnPointerUp);
            AddVoidPersistentListener(Trigger(controller.img_body, EventTriggerType.PointerMove), controller.OnPointerMove);
            StandIn.RegisterPrefab(CharacterPrefab, prefab);
        }
    }
}
