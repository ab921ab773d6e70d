/*
 * Registers the builder for the Communication page, which fills the page's fields so its script
 * finds its heart bars, tap surface, spawn points, effect templates and cut-in frames. The builder
 * first wires the page's own pointer handlers to event triggers on the page object. It then adds
 * five heart sliders, the background, a flower template from Flower and a sun template from Sun,
 * the buttons and texts, one point per entry of Points, and two cut-in containers. Lists the page
 * fills while playing, such as activePoints, start empty here.
 */
using System.Collections.Generic;
using FenteLio;
using Tween;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Prefabs.Views;
using static UnityEditor.Events.UnityEventTools;

namespace Prefabs
{
    /// <summary>
    /// The heart-share page "Communication" of data/prefab_communication.assetbundle as the prefab holds it: five heart
    /// sliders with their stars, the flower template and its effects, four spawn points, the sun, the timer, the pause and
    /// time-item buttons, the character spot and two cut-in frames.
    /// </summary>
    public static class CommunicationPage
    {
        /// <summary>
        /// Anchored positions of the four spawn points, in the order they are added to spawnPoints:
        /// x 200 and 800 at y 400, then the same at y 1400.
        /// </summary>
        public static readonly Vector2[] Points = { new Vector2(200, 400), new Vector2(800, 400), new Vector2(200, 1400), new Vector2(800, 1400) };

        public static void Register()
        {
            Views.Register<Communication>("Communication", page =>
            {
                Transform t = page.transform;
                // the play surface: a press and its release on the page count as a tap
                AddVoidPersistentListener(Trigger(page, EventTriggerType.PointerDown), page.OnPointerDown);
                AddVoidPersistentListener(Trigger(page, EventTriggerType.PointerUp), page.OnPointerUp);
                // Move and exit are wired as well, so the page also receives the pointer sliding
                // across it and leaving it.
                AddVoidPersistentListener(Trigger(page, EventTriggerType.PointerMove), page.OnPointerMove);
                AddVoidPersistentListener(Trigger(page, EventTriggerType.PointerExit), page.OnPointerExit);
                page.hearts = new List<Slider>();
                // Heart1 to Heart5 go into hearts in that order, so hearts[0] is Heart1; each has
                // a Stars child created with the false flag.
                for (int i = 1; i <= 5; i++)
                {
                    var heart = Add<Slider>(t, "Heart" + i);
                    Add<RectTransform>(heart.transform, "Stars", false);
                    page.hearts.Add(heart);
                }
                page.heartAnimation = Add<Animation>(t, "Hearts");
                page.img_back = Add<Image>(t, "Background");
                // One background sprite comes from Resources; Resources.Load gives null when no
                // such sprite exists, which leaves a null entry in the list.
                page.sprite_backs = new List<Sprite> { Resources.Load<Sprite>("communication_back_1") };
                page.clickItem = Flower(t);
                page.hoverItem = Sun(t);
                page.btn_pause = Add<Button>(t, "Pause");
                // The Button is added to the ItemUse image's own object rather than created as a
                // separate child.
                page.btn_item_use = Add<Image>(t, "ItemUse").gameObject.AddComponent<Button>();
                page.characterPos = Add<RectTransform>(t, "Character");
                page.txt_time = Add<Text>(t, "Time");
                page.spawnPoints = new List<Transform>();
                // Every point is named Point, so the points are told apart only by their index in
                // spawnPoints, which follows the order of Points.
                foreach (var p in Points)
                {
                    var point = Add<RectTransform>(t, "Point");
                    point.anchoredPosition = p;
                    page.spawnPoints.Add(point);
                }
                // activePoints starts empty, and this builder adds nothing to it.
                page.activePoints = new List<Transform>();
                page.container_cutins = new GameObject[2];
                page.img_cutins = new Image[2];
                // CutIn1 and CutIn2 each hold a HideDelay and are created with the false flag;
                // index i of container_cutins and img_cutins is CutIn(i + 1) and its Image.
                for (int i = 0; i < 2; i++)
                {
                    page.container_cutins[i] = Add<HideDelay>(t, "CutIn" + (i + 1), false).gameObject;
                    page.img_cutins[i] = Add<Image>(page.container_cutins[i].transform, "Image");
                }
            });
        }

        // the flower template the page copies at a spawn point: the flower image with its show/hide tweens, rings, stars
        // and one sprite per planter
        private static GameObject Flower(Transform parent)
        {
            // The template root is created with the false flag; its Flower image carries the size
            // and colour tweens.
            var go = Add<RectTransform>(parent, "Flower", false).gameObject;
            var image = Add<Image>(go.transform, "Flower");
            var size = image.gameObject.AddComponent<TweenSize>();
            // Only the end value of the size tween is set, to one on every axis; everything else
            // keeps the component's defaults.
            size.to = Vector3.one;
            image.gameObject.AddComponent<TweenImageColor>();
            var flower = go.AddComponent<CommunicationEffect>();
            flower.img_flower = image.transform;
            // Both curves are the straight line from (0,0) to (1,1), so showing and hiding run at
            // an even rate.
            flower.curve_show_flower = AnimationCurve.Linear(0, 0, 1, 1);
            flower.curve_hide_flower = AnimationCurve.Linear(0, 0, 1, 1);
            flower.img_ring = Add<Image>(go.transform, "Ring", false).gameObject;
            flower.img_ring1 = Add<Image>(go.transform, "Ring1", false).gameObject;
            flower.img_star = Add<Image>(go.transform, "Star", false).gameObject;
            flower.img_star1 = Add<Image>(go.transform, "Star1", false).gameObject;
            flower.sprites = new List<CommunicationEffect.SpirteRotate>();
            // Sprites communication_flower_1 to _4 are added in order; rotate is true for the even
            // ones, 2 and 4, and false for 1 and 3.
            for (int i = 1; i <= 4; i++)
                flower.sprites.Add(new CommunicationEffect.SpirteRotate { sprite = Resources.Load<Sprite>("communication_flower_" + i), rotate = i % 2 == 0 });
            return go;
        }

        private static GameObject Sun(Transform parent)
        {
            // The sun's root holds an Animation and the CommunicationEffectSun, and is created
            // with the false flag.
            var go = Add<Animation>(parent, "Sun", false).gameObject;
            var sun = go.AddComponent<CommunicationEffectSun>();
            sun.sun = Add<Image>(go.transform, "Sun");
            // The triangles list holds exactly two objects, Triangle1 then Triangle2.
            sun.triangles = new List<GameObject> { Add<Image>(go.transform, "Triangle1").gameObject, Add<Image>(go.transform, "Triangle2").gameObject };
            sun.img_star = Add<Image>(go.transform, "Star", false).gameObject;
            sun.img_star1 = Add<Image>(go.transform, "Star1", false).gameObject;
            return go;
        }
    }
}
