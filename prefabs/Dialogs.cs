/*
 * Registers a builder for every dialog type, naming each prefab after its type and filling the
 * dialog's fields with children named after them. RegisterAll walks the types list and calls
 * Register<T> for each through reflection, and each Register stores Build for that type. Build
 * first adds the button labels and the shared head picture, then the parts one dialog needs in the
 * switch. It then fills any public field still null with a child of the field's type, and last
 * moves the Yes, shop and second close buttons into the enough and shortage panels. Row, Scroll,
 * Button and Sprites are the shared helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteLio;
using UnityEngine;
using UnityEngine.UI;
using static Prefabs.Views;

namespace Prefabs
{
    /// <summary>
    /// The dialog prefabs of data/prefab_dialog.assetbundle as the prefabs would hold them: each under its asset name with
    /// the children its fields point at. Register before the MyPage scene loads (MyPage.InitDialogs builds them).
    /// </summary>
    public static class Dialogs
    {
        // in InitDialogs order, then the seed-bed walkthrough; asset name: "Dialog" becomes "Dlg", but ShortageDlg
        private static readonly Type[] types =
        {
            typeof(ItemUseDialog), typeof(SOLNoEnoughDialog), typeof(CommunicationResultDialog), typeof(CommonDialog),
            typeof(CommunicationPauseDialog), typeof(PlantMoveDialog), typeof(SaleResultDialog), typeof(ColorChangeDialog),
            typeof(RearResultDialog), typeof(TouchResultDialog), typeof(PlantMoveToDepotDialog), typeof(PlantSaleDialog),
            typeof(BigTextDialog), typeof(HistoryDialog), typeof(OpenPurechaseDialog), typeof(SOLPurechaseDialog),
            typeof(ItemPurechaseDialog), typeof(InjectDialog), typeof(ChangeNameDialog), typeof(IssueMigrationDialog),
            typeof(UpdateMsgDialog), typeof(SNSShareDialog), typeof(IllustrationDialog), typeof(TemperatureDialog),
            typeof(AdvertDialog), typeof(EagDialog), typeof(TutorialPhase1Dialog), typeof(NoviceBeginDialog), typeof(NaedokoBeginDialog),
        };

        /// <summary>
        /// ItemUseDialog becomes ItemUseDlg and CommunicationPauseDialog becomes
        /// CommunicationPauseDlg; SOLNoEnoughDialog is the one name not derived this way, giving
        /// ShortageDlg. Replace changes every occurrence of Dialog in the name.
        /// </summary>
        private static string Name(Type type) =>
            type == typeof(SOLNoEnoughDialog) ? "ShortageDlg" : type.Name.Replace("Dialog", "Dlg");

        /// <summary>The asset name under which MyPage loads dialog T.</summary>
        public static string NameOf<T>() where T : BaseDialog => Name(typeof(T));

        /// <summary>Registers the prefab of dialog T under its asset name, replacing one registered before.</summary>
        public static void Register<T>() where T : BaseDialog => Register<T>(Name(typeof(T)));

        /// <summary>Registers the prefab of dialog T under prefabName (for the dialogs no bundle holds).</summary>
        public static void Register<T>(string prefabName) where T : BaseDialog => Views.Register<T>(prefabName, d => Build(d));

        /// <summary>Registers every dialog of the bundle.</summary>
        public static void RegisterAll()
        {
            // GetMethod with Type.EmptyTypes picks the parameterless Register<T>() over
            // Register<T>(string). MakeGenericMethod then binds it to each type and throws if a
            // type is not a BaseDialog. Invoke with a null target calls it as the static method it
            // is.
            foreach (Type type in types)
                typeof(Dialogs).GetMethod(nameof(Register), Type.EmptyTypes).MakeGenericMethod(type).Invoke(null, null);
        }

        private static void Build(BaseDialog dialog)
        {
            Transform t = dialog.transform;
            // btnYes and btnClose are dereferenced at once, so both must already be set when Build
            // runs; each gets a Text child named Text.
            Add<Text>(dialog.btnYes.transform, "Text");
            Add<Text>(dialog.btnClose.transform, "Text");
            if (dialog is FenteLio.BaseConfirmDialog confirm)
            {
                // the walkthroughs grey out No: its Image and the Outline of its label
                confirm.btnNo.gameObject.AddComponent<Image>();
                // The Outline is the child named Text, and the Text is added to that same object,
                // so the label and its outline share one object.
                Add<Outline>(confirm.btnNo.transform, "Text").gameObject.AddComponent<Text>();
            }
            // the head picture inside its back Image, inside the head frame
            if (dialog.GetType().GetField("img_head") is var head && head != null)
            {
                // A var pattern always matches, so only the null check decides whether this runs.
                // The chain is head, then img_head_back, then img_head, and the back Image is
                // stored only when the dialog has an img_head_back field.
                Image back = Add<Image>(Add<RectTransform>(t, "head"), "img_head_back");
                head.SetValue(dialog, Add<Image>(back.transform, "img_head"));
                dialog.GetType().GetField("img_head_back")?.SetValue(dialog, back);
            }
            // Only the first case whose type matches runs. Fields set here are skipped by the loop
            // below, which fills only fields that are still null.
            switch (dialog)
            {
                case ItemUseDialog d:
                    d.gameObject.AddComponent<PlanterRecoverHearLogic>();
                    d.gameObject.AddComponent<PlayerRecoverLogic>();
                    break;
                case CommunicationResultDialog d:
                    d.grid = Scroll(t, out d.scrollRect, out d.scrollObj);
                    d.items = new List<GameObject>();
                    // heart0 to heart4 are sliders directly under the dialog, in index order.
                    d.hearts = Enumerable.Range(0, 5).Select(i => Add<Slider>(t, "heart" + i)).ToList();
                    d.itemPrefab = Row("CommunicationResultItem", "Item/txt_title", "Item/txt_content", "Item/img_icon", "Item/img_rare");
                    // Sprites numbers from 1, giving rare1 to rare5 and icon1 to icon3, so
                    // rareSprites[0] is rare1.
                    d.rareSprites = Sprites("rare", 5).ToList();
                    d.iconSprites = Sprites("icon", 3).ToList();
                    break;
                case SaleResultDialog d:
                    // Five rows, item0 to item4, each with an Item holding txt_title and
                    // txt_content texts; Item is created once per row because Row reuses a child
                    // it finds.
                    d.items = Enumerable.Range(0, 5).Select(i => Row(Add<RectTransform>(t, "item" + i), "Item/txt_title", "Item/txt_content")).ToArray();
                    break;
                case ColorChangeDialog d:
                    // Five colour slots, color0 to color4, each with a clickable img_icon and with
                    // img_rang and img_select created with the false flag.
                    d.items = Enumerable.Range(0, 5).Select(i =>
                    {
                        Transform item = Add<RectTransform>(t, "color" + i);
                        Add<Image>(item, "img_icon").gameObject.AddComponent<Button>();
                        Add<Image>(item, "img_rang", false);
                        Add<Image>(item, "img_select", false);
                        return item.gameObject;
                    }).ToList();
                    d.planterColorLogic = d.gameObject.AddComponent<PlanterColorLogic>();
                    break;
                case RearResultDialog d:
                    // rear_icon1 to rear_icon3 and rear_result1 to rear_result3.
                    d.sprite_icons = Sprites("rear_icon", 3);
                    d.sprite_results = Sprites("rear_result", 3);
                    break;
                case TouchResultDialog d:
                    d.sprite_results = Sprites("touch_result", 3);
                    break;
                case BigTextDialog d:
                    // The grid that Scroll returns is not stored for this dialog; only the scroll
                    // parts are.
                    Scroll(t, out d.scrollRect, out d.scrollObj);
                    break;
                case HistoryDialog d:
                    d.grid = Scroll(t, out d.scrollRect, out d.scrollObj);
                    d.items = new List<GameObject>();
                    // Row adds a graphic only at the end of each path, so img_headback is left as
                    // a bare RectTransform holding img_head; the next line gives it its Image.
                    d.itemPrefab = Row("HistoryItem", "Item/img_headback/img_head", "Item/img_icon", "Item/txt_content", "Item/img_rare", "Item/txt_title");
                    d.itemPrefab.transform.FindChild("Item/img_headback").gameObject.AddComponent<Image>();
                    // Eight icons, history_icon1 to history_icon8, and three sprites each for
                    // levels and soils.
                    d.icons = Sprites("history_icon", 8);
                    d.icon_levels = Sprites("history_level", 3);
                    d.icon_soils = Sprites("history_soil", 3);
                    break;
                case OpenPurechaseDialog d:
                    // Three images, item0 to item2, created with the false flag.
                    d.items = Enumerable.Range(0, 3).Select(i => Add<Image>(t, "item" + i, false).gameObject).ToArray();
                    d.gameObject.AddComponent<ShopOpenLogic>();
                    break;
                case SOLPurechaseDialog d:
                    d.icons = Sprites("sol", 3);
                    break;
                case ItemPurechaseDialog d:
                    d.gameObject.AddComponent<ShopItemExchangeLogic>();
                    break;
                case InjectDialog d:
                    d.gameObject.AddComponent<InjectLogic>();
                    break;
                case ChangeNameDialog d:
                    d.gameObject.AddComponent<PlayerChangeNameLogic>();
                    break;
                case UpdateMsgDialog d:
                    d.grid = Scroll(t, out d.scrollRect, out d.scrollObj);
                    d.itemPrefab = Row("UpdateMsgItem", "Item/Title");
                    break;
                case IllustrationDialog d:
                    d.gameObject.AddComponent<Image>();
                    break;
                case TemperatureDialog d:
                    // temp1 to temp4 map in order to up, up1, down and down1.
                    Sprite[] temp = Sprites("temp", 4);
                    (d.sprite_temp_up, d.sprite_temp_up1, d.sprite_temp_down, d.sprite_temp_down1) = (temp[0], temp[1], temp[2], temp[3]);
                    break;
                // The three lists start empty; this builder fills none of them.
                case TutorialPhase1Dialog d:
                    (d.sprite_names, d.titles, d.msgs) = (new List<string>(), new List<string>(), new List<string>());
                    break;
                case NaedokoBeginDialog d:
                    // the message with the next button in its panel; masks, arrows, frames and the small panel start hidden
                    d.container_msg_panel = Add<RectTransform>(t, "container_msg_panel").gameObject;
                    // txtMsg is moved into the new panel, so it must already be set when this case
                    // runs, since the fill-in loop below has not run yet.
                    d.txtMsg.transform.SetParent(d.container_msg_panel.transform);
                    // Button here is the helper below, which adds an Image and a Text label.
                    d.btn_next = Button(d.container_msg_panel.transform, "btn_next");
                    // Every public field whose name contains mask or starts with arrow or frame
                    // becomes a child created with the false flag: an Image for Image fields,
                    // otherwise that Image's GameObject. The object cast gives both branches of
                    // the conditional one type.
                    foreach (var field in d.GetType().GetFields().Where(f => f.Name.Contains("mask") || f.Name.StartsWith("arrow") || f.Name.StartsWith("frame")))
                        field.SetValue(d, field.FieldType == typeof(Image) ? Add<Image>(t, field.Name, false) : (object)Add<Image>(t, field.Name, false).gameObject);
                    d.container_msg_small_panel = Add<RectTransform>(t, "container_msg_small_panel", false).gameObject;
                    d.txt_msg_small = Add<Text>(d.container_msg_small_panel.transform, "txt_msg_small");
                    // frame5 and frame11 are among the fields just set; frame5 gets a btn and
                    // frame11 gets three more images created with the false flag.
                    Button(d.frame5.transform, "btn");
                    foreach (string child in new[] { "img_mask", "GameObject", "arrow_top" })
                        Add<Image>(d.frame11.transform, child, false);
                    break;
                case MyPageBeginDialog d:
                    // step 10 shows frame5's hand and arrow half a second after the frame
                    d.frame5 = Add<RectTransform>(t, "frame5", false).gameObject;
                    // Its three children, GameObject, arrow_top and img_finger, are created with
                    // the false flag.
                    foreach (string child in new[] { "GameObject", "arrow_top", "img_finger" })
                        Add<Image>(d.frame5.transform, child, false);
                    break;
            }
            // every other field the prefab points at: a child of that kind named after the field
            foreach (var field in dialog.GetType().GetFields().Where(f => f.GetValue(dialog) == null))
            {
                // Fields of any other type, such as sprites and lists, stay null.
                Type type = field.FieldType;
                // Buttons go through the Button helper and GameObjects get a RectTransform child's
                // object. Text, Image, RawImage and InputField fields go through Views.Add made
                // generic for the field's type, with true as the third argument. GetMethod("Add")
                // needs Views to have exactly one public method of that name, or it throws.
                if (type == typeof(Button)) field.SetValue(dialog, Button(t, field.Name));
                else if (type == typeof(GameObject)) field.SetValue(dialog, Add<RectTransform>(t, field.Name).gameObject);
                else if (type == typeof(Text) || type == typeof(Image) || type == typeof(RawImage) || type == typeof(InputField))
                    field.SetValue(dialog, typeof(Views).GetMethod("Add").MakeGenericMethod(type).Invoke(null, new object[] { t, field.Name, true }));
            }
            // a purchase or a use is answered Yes in the panel shown when the player has enough; the shop and the second
            // close button sit in the panel shown on a shortage
            if ((Field(dialog, "container_has") ?? Field(dialog, "container_hasitem")) is GameObject has)
                dialog.btnYes.transform.SetParent(has.transform);
            // These moves run after the fill-in loop, so the container fields exist by now. Field
            // gives null when the field is absent or unset, and the is pattern then skips the
            // move, as it does for any value that is not a GameObject.
            if ((Field(dialog, "container_no") ?? Field(dialog, "container_noitem")) is GameObject no)
                foreach (string name in new[] { "btn_shop", "btn_close1" })
                    (Field(dialog, name) as Button)?.transform.SetParent(no.transform);
        }

        /// <summary>
        /// Null when the dialog's type has no public field of that name; otherwise the field's
        /// current value.
        /// </summary>
        private static object Field(BaseDialog dialog, string name) => dialog.GetType().GetField(name)?.GetValue(dialog);

        /// <summary>
        /// The same shape as LabelButton in DepotPages: the Button, an Image on its object and a
        /// child Text named Text.
        /// </summary>
        private static Button Button(Transform parent, string name)
        {
            var button = Add<Button>(parent, name);
            button.gameObject.AddComponent<Image>();
            Add<Text>(button.transform, "Text");
            return button;
        }

        private static GridLayoutGroup Scroll(Transform parent, out ScrollRect scrollRect, out GameObject scrollObj)
        {
            // ScrollPanel holds a Grid child; scrollObj is the ScrollRect's own GameObject, and
            // the GridLayoutGroup goes on Grid.
            scrollRect = Add<ScrollRect>(parent, "ScrollPanel");
            scrollObj = scrollRect.gameObject;
            return Add<RectTransform>(scrollRect.transform, "Grid").gameObject.AddComponent<GridLayoutGroup>();
        }

        // the Text or Image at each path under row (txt_* and Title are texts)
        private static Transform Row(Transform row, params string[] paths)
        {
            // Each segment reuses a child that FindChild finds before creating one, so
            // Item/txt_title then Item/txt_content make one Item with two Text children.
            foreach (string path in paths)
            {
                Transform at = row;
                foreach (string name in path.Split('/'))
                    at = at.FindChild(name) ?? Add<RectTransform>(at, name);
                string last = at.name;
                // The graphic depends on the last segment only: names starting with txt_ and the
                // name Title get a Text, and all others get an Image.
                if (last.StartsWith("txt_") || last == "Title") at.gameObject.AddComponent<Text>();
                else at.gameObject.AddComponent<Image>();
            }
            return row;
        }

        // a row prefab the dialog instantiates
        private static GameObject Row(string name, params string[] paths)
        {
            // The object from StandIn.NewPrefab gets a RectTransform and then the paths, and is
            // returned as the dialog's row template.
            GameObject prefab = StandIn.NewPrefab(name);
            prefab.AddComponent<RectTransform>();
            Row(prefab.transform, paths);
            return prefab;
        }

        private static Sprite[] Sprites(string name, int count)
        {
            // Names start at 1: Sprites("sol", 3) gives sol1, sol2 and sol3 at indices 0 to 2.
            return Enumerable.Range(1, count).Select(i => new Sprite { name = name + i }).ToArray();
        }
    }
}
