using System;
using System.Collections.Generic;
using FenteLio;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static UnityEditor.Events.UnityEventTools;

namespace Prefabs
{
    /// <summary>
    /// The game's views as the engine's asset database holds them: each prefab an object tree with the components and
    /// the fields its scripts bind or look up, registered with the engine stand-in under its asset name.
    /// </summary>
    public static class Views
    {
        /// <summary>Registers every prefab: the shared "Coroutine" object, the dialogs, the pages and the character.</summary>
        public static void RegisterAll()
        {
            Scenes.RegisterCoroutinePrefab();
            Dialogs.RegisterAll();
            HomePage.Register();
            SeedBedPages.Register();
            DepotPages.Register();
            ShopPage.Register();
            CommunicationPage.Register();
            AccountPages.Register();
        }

        /// <summary>
        /// Registers the prefab <paramref name="prefabName"/> (the asset name in its bundle): a GameObject with T, the
        /// children every BaseDialog/BasePage field needs (Title, Message, Yes, Close, No / Back), then what build adds.
        /// </summary>
        public static void Register<T>(string prefabName, Action<T> build = null) where T : Component
        {
            GameObject prefab = StandIn.NewPrefab(prefabName);
            prefab.AddComponent<RectTransform>();
            T component = Parts(prefab.AddComponent<T>());
            build?.Invoke(component);
            StandIn.RegisterPrefab(prefabName, prefab);
        }

        // the children the BaseDialog / BasePage fields point at
        private static T Parts<T>(T component) where T : Component
        {
            Transform t = component.transform;
            if (component is BaseDialog dialog)
            {
                dialog.txtTitle = Add<Text>(t, "Title");
                dialog.txtMsg = Add<Text>(t, "Message");
                dialog.btnYes = Add<Button>(t, "Yes");
                dialog.btnClose = Add<Button>(t, "Close");
                if (dialog is FenteLio.BaseConfirmDialog confirm) confirm.btnNo = Add<Button>(t, "No");
            }
            if (component is BasePage page) page.btn_back = Add<Button>(t, "Back");
            return component;
        }

        /// <summary>The menu's hidden settings panel with the push on/off toggle.</summary>
        public static Setting Setting(Transform parent)
        {
            var setting = Add<Setting>(parent, "Setting", false);
            var push = Add<PushToggle>(setting.transform, "PushToggle");
            push.toggle = Add<Toggle>(push.transform, "Toggle");
            push.on = Add<Image>(push.transform, "On");
            push.off = Add<Image>(push.transform, "Off");
            return setting;
        }

        /// <summary>
        /// The taps of a page's menu, the home page's and the seed bed's alike: each toggle with its id, the item buttons of
        /// the menu (item 0 closes it and goes to the home page), of the sub-menu and of the next menu with theirs, and the
        /// back buttons of the sub-menus and the settings.
        /// </summary>
        public static void MenuTaps(MenuContainer container)
        {
            var toggles = container.menuToggles;
            for (int i = 0; i < toggles.togglelist.Count; i++) AddIntPersistentListener(toggles.togglelist[i].onValueChanged, toggles.ToggleHandler, i);
            container.menu.menuButtonItem.path = container.subMenu.menuButtonItem.path = typeof(common.mypage.mypage.MyPage).FullName;
            Items(container.menu, 5, container.menu.MenuButtonItemHandler);
            container.subMenu.buttonList.AddRange(Items(container.subMenu, 5, container.subMenu.MenuButtonItemHandler));
            container.subNextMenu.buttonList.AddRange(Items(container.subNextMenu, 6, container.subNextMenu.MenuButtonItemHandler));
            AddVoidPersistentListener(Add<Button>(container.subMenu.transform, "Back").onClick, container.subMenu.BackHandler);
            AddVoidPersistentListener(Add<Button>(container.subNextMenu.transform, "Back").onClick, container.subNextMenu.BackHandler);
            AddVoidPersistentListener(Add<Button>(container.setting.transform, "Back").onClick, container.setting.BackHandler);
        }

        // count item buttons under parent, the i-th calling handler(i)
        private static List<Button> Items(Component parent, int count, UnityAction<int> handler)
        {
            var items = new List<Button>();
            for (int i = 0; i < count; i++)
            {
                items.Add(Add<Button>(parent.transform, "Item" + i));
                AddIntPersistentListener(items[i].onClick, handler, i);
            }
            return items;
        }

        /// <summary>A hidden dialog with its title, message and Yes button.</summary>
        public static T Dialog<T>(Transform parent, string name) where T : BaseDialog
        {
            var dialog = Add<T>(parent, name, false);
            dialog.txtTitle = Add<Text>(dialog.transform, "Title");
            dialog.txtMsg = Add<Text>(dialog.transform, "Message");
            dialog.btnYes = Add<Button>(dialog.transform, "Yes");
            return dialog;
        }

        /// <summary>
        /// A new entry for the pointer event <paramref name="id"/> in the EventTrigger of c's object (added when absent): the
        /// event that the prefab's persistent listener sits on.
        /// </summary>
        public static EventTrigger.TriggerEvent Trigger(Component c, EventTriggerType id)
        {
            var trigger = c.GetComponent<EventTrigger>() ?? c.gameObject.AddComponent<EventTrigger>();
            var entry = new EventTrigger.Entry { eventID = id };
            trigger.triggers.Add(entry);
            return entry.callback;
        }

        /// <summary>A child object carrying T.</summary>
        public static T Add<T>(Transform parent, string name, bool active = true) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            go.SetActive(active);
            return go.AddComponent<T>();
        }
    }
}
