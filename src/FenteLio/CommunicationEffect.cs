/*
 * Shows a flower marker for one point of a Communication page and later removes it. On enable it
 * picks the flower sprite from the current planter id. Show tweens it in, and when the color tween
 * ends LifeCount makes it hitable, starts optional rotation and grows it for mLifeTime seconds.
 * Hide, or the end of that growth, leads to DestroyThis, which returns the parent slot to
 * Communication.activePoints; Hide also reverses the tweens and schedules the rings and stars
 * first.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using Tween;
using UnityEngine;
using UnityEngine.UI;

namespace FenteLio
{
    public class CommunicationEffect : MonoBehaviour
    {
        [Serializable]
        public class SpirteRotate
        {
            public Sprite sprite;
            public bool rotate;
        }

        private float mLifeTime = 3;

        public int score = 1;
        public float flowerRotateSpeed = 10;
        public float ringDelay = 1.4f;
        public float ringDelay1 = 2f;
        public float starDelay = 1.4f;
        public float disableDelay = 2.5f;
        public float defaultCircleRange = 256;

        public bool isRotate;

        public GameObject img_ring;
        public GameObject img_ring1;
        public GameObject img_star;
        public GameObject img_star1;

        public List<SpirteRotate> sprites;

        public RectTransform rectTrans;

        public bool hitable;


        /// <summary>
        /// Static, so every instance shares it: each OnEnable overwrites it and LifeCount reads its
        /// rotate flag.
        /// </summary>
        public static SpirteRotate currentSpirteRotate;
        //ui
        public Transform img_flower;
        public AnimationCurve curve_show_flower;
        public float growTime = 0;
        public AnimationCurve growCurve = AnimationCurve.Linear(0, 0, 1, 1);

        public AnimationCurve curve_hide_flower;

        void OnEnable()
        {
            if (currentSpirteRotate == null)
            {
                currentSpirteRotate = sprites[UnityEngine.Random.Range(0, sprites.Count)];
            }
            // currentPlanterId is 1-based, so id 2 picks sprites[1]; zero, negative or
            // out-of-range ids fall back to sprites[0].
            if (Communication.currentPlanterId > 0 && sprites.Count >= Communication.currentPlanterId)
            {
                currentSpirteRotate = sprites[Communication.currentPlanterId - 1];
            }
            else
            {
                currentSpirteRotate = sprites[0];
            }
            img_flower.GetComponent<Image>().sprite = currentSpirteRotate.sprite;
            img_flower.localEulerAngles = Vector3.zero;
            img_flower.GetComponent<Image>().SetNativeSize();
            // Doubling after SetNativeSize shows the flower at twice the sprite's pixel size.
            img_flower.GetComponent<Image>().GetComponent<RectTransform>().sizeDelta *= 2;
        }

        public float range
        {
            get
            {
                // With the default 256, growTime 0.5 gives 204.8, 1.5 gives 256 and 2.5 gives
                // 307.2. growTime 0, as before growth starts, also falls through to 307.2.
                if (growTime > 0 && growTime <= 1)
                    return defaultCircleRange * 0.8f;
                if (growTime > 1 && growTime <= 2)
                    return defaultCircleRange * 1f;
                return defaultCircleRange * 1.2f;
            }
        }
        public float duration_show_flower = 0.2f;
        public float duration_hide_flower = 0.6f;
        public void Show()
        {
            TweenSize t = img_flower.GetComponent<TweenSize>();
            t.curve = curve_show_flower;
            t.duration = duration_show_flower;
            t.Play();

            TweenImageColor tc = img_flower.GetComponent<TweenImageColor>();
            tc.curve = curve_show_flower;
            tc.duration = duration_show_flower;
            tc.Play();
            tc.onTweenDone = LifeCount;
            
            img_flower.gameObject.SetActive(true);
        }

        void LifeCount()
        {
            isRotate = currentSpirteRotate.rotate;
            hitable = true;
            // Clearing the callback keeps the color tween that Hide replays from calling LifeCount
            // again when it finishes.
            img_flower.GetComponent<TweenImageColor>().onTweenDone = null;
            // Started by name so Hide can stop it with StopCoroutine("_LifeCount"), which only
            // matches coroutines started by string.
            StartCoroutine("_LifeCount");
        }

        IEnumerator _LifeCount()
        {
            growTime = 0;
            Vector3 startSize = img_flower.transform.localScale;
            while (growTime < mLifeTime)
            {
                growTime += Time.deltaTime;
                // Scales from the size at start toward 1.2 along growCurve; with the default
                // linear curve the flower is halfway there at 1.5 s.
                img_flower.transform.localScale = Vector3.Lerp(startSize, Vector3.one * 1.2f, growCurve.Evaluate(growTime / mLifeTime));
                yield return null;
            }
            DestroyThis();
        }

        public void Hide()
        {
            StopCoroutine("_LifeCount");
            hitable = false;

            TweenSize t = img_flower.GetComponent<TweenSize>();
            t.curve = curve_hide_flower;
            t.duration = duration_hide_flower;
            // Reverses the size tween so it now runs from the current scale back to the old start
            // value.
            var f = t.from;
            t.from = img_flower.transform.localScale;
            t.to = f;
            t.Play();

            TweenImageColor tc = img_flower.GetComponent<TweenImageColor>();
            tc.curve = curve_hide_flower;
            tc.duration = duration_hide_flower;
            var c = tc.from;
            tc.from = tc.to;
            tc.to = c;
            tc.Play();

            // With the defaults, the first ring shows 1.4 s after Hide, the second ring at 2 s,
            // the stars at 1.4 s, and destruction follows at 2.5 s.
            Invoke(nameof(ShowRing), ringDelay);
            Invoke(nameof(ShowRing1), ringDelay1);
            Invoke(nameof(ShowStar), starDelay);
            Invoke(nameof(DestroyThis), disableDelay);
        }

        void DestroyThis()
        {
            // Falls back to a scene search when MyPage has no Communication page; only the page
            // path checks for duplicates first.
            if (MyPage.GetInstance().GetPage<Communication>() == null)
            {
                UnityEngine.Object.FindObjectOfType<Communication>().activePoints.Add(this.transform.parent);
            }
            else
            {
                if (!MyPage.GetInstance().GetPage<Communication>().activePoints.Contains(this.transform.parent))
                    MyPage.GetInstance().GetPage<Communication>().activePoints.Add(this.transform.parent);
            }

            Destroy(this.gameObject);
        }

        void ShowRing()
        {
            img_ring.gameObject.SetActive(true);
        }

        void ShowRing1()
        {
            img_ring1.gameObject.SetActive(true);
        }

        void ShowStar()
        {
            img_star.gameObject.SetActive(true);
            img_star1.gameObject.SetActive(true);
        }

        private void Update()
        {
            if (isRotate)
                img_flower.Rotate(new Vector3(0, 0, 1), flowerRotateSpeed * Time.deltaTime);
        }

        public void OnPause()
        {
        }
    }
}
