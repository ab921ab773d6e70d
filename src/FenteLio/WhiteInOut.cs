/*
 * Runs a full-screen white fade: the Image tweens from color_from to color_to, holds, may reveal
 * lines of text one after another by animating a shader value, fires a callback, tweens back and
 * hides the object. Play prepares the text rows and durations, then restarts the coroutine _Play,
 * which drives the sequence. Both share mSerifDatas, mOnShowText and the pooled Text list
 * txt_group. Play must run before _Play, because _Play indexes txt_group by the serif entries Play
 * filled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Tween;
using static SerifJson;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FenteLio
{
    public class WhiteInOut : MonoBehaviour
    {
        /// <summary>
        /// Tween on this object, used for both halves of the fade; curve, duration, from and to are
        /// overwritten before each Play.
        /// </summary>
        private TweenImageColor mTween;

        public AnimationCurve curve_whiteout = AnimationCurve.EaseInOut(0, 0, 1, 1);
        public AnimationCurve curve_whitein = AnimationCurve.EaseInOut(0, 0, 1, 1);

        public float duration_whiteout = 1f;
        public float duration_middle = .5f;
        public float duration_whitein = 1f;
        public Color color_from;
        public Color color_to;

        public Text txt_chart = null;
        public Material mat_txt_effect;

        private Button btn_whiteinout;

        public VerticalLayoutGroup grid;
        public List<Text> txt_group;

        private UnityAction mOnShowText = null;
        private List<SerifData> mSerifDatas = null;

        void Awake()
        {
            mTween = GetComponent<TweenImageColor>();
            // Keeps the template text's material so each line's copy starts from it.
            mat_txt_effect = txt_chart.material;
        }

        /// <summary>
        /// 白フェードイン→UnityAction
        /// </summary>
        public void Play(UnityAction onWhiteOut, UnityAction onWhiteIn,
                        UnityAction onShowText = null, List<SerifData> serifDatas = null,
                        float outDuration = 0.3f, float inDuration = 0.3f, float holdDuration = 0.2f)
        {
            // Stored for _Play, which checks it after the hold to decide whether any text is
            // revealed.
            mSerifDatas = serifDatas;
            // When no grid is assigned, it is found among the children, including inactive ones,
            // and the dissolve value is set to 1.01, just above the 1 that _Play counts down from.
            if (grid == null)
            {
                grid = GetComponentInChildren<VerticalLayoutGroup>(true);
                txt_chart.gameObject.SetActive(false);
                mat_txt_effect = txt_chart.material;
                mat_txt_effect.SetFloat("_DisintegrateAmount", 1.01f);
            }

            // Every pooled row is hidden first, so rows left over from a longer earlier call stay
            // hidden when fewer lines are given.
            for (int i = 0; i < txt_group.Count; i++)
            {
                txt_group[i].gameObject.SetActive(false);
            }

            if (serifDatas != null && serifDatas.Count > 0)
            {
                for (int i = 0; i < mSerifDatas.Count; i++)
                {
                    Text t = null;
                    // An existing row at this index is reused; otherwise the template is cloned
                    // into the grid and added, so the pool only ever grows.
                    if (txt_group.Count > i)
                    {
                        txt_group[i].text = mSerifDatas[i].serif;
                        t = txt_group[i];
                    }
                    else
                    {
                        GameObject img = Instantiate(txt_chart.gameObject);
                        img.SetActive(true);
                        img.transform.SetParent(grid.transform);
                        img.transform.localScale = Vector3.one;
                        img.transform.localPosition = Vector3.zero;
                        t = img.GetComponent<Text>();
                        txt_group.Add(t);
                    }
                    t.text = "";
                    float height = t.preferredHeight;
                    t.text = mSerifDatas[i].serif;
                    // The row height becomes the text's preferred height plus 40, so a preferred
                    // height of 60 gives a row of 100.
                    t.GetComponent<RectTransform>().sizeDelta = new Vector2(t.GetComponent<RectTransform>().sizeDelta.x,
                                            t.preferredHeight + 40f);
                    txt_group[i].gameObject.SetActive(true);
                    // Each row gets its own material copy, so its dissolve value animates without
                    // changing other rows.
                    t.material = new Material(mat_txt_effect);
                }
            }

            txt_chart.gameObject.SetActive(false);
            duration_whiteout = outDuration;
            duration_whitein = inDuration;
            duration_middle = holdDuration;
            mOnShowText = onShowText;

            if (mTween == null)
            {
                mTween = GetComponent<TweenImageColor>();
            }

            GetComponent<Image>().color = color_from;
            // Stopping running coroutines lets a new Play cut off an earlier run, whose pending
            // callbacks then never fire.
            StopAllCoroutines();
            gameObject.SetActive(true);
            StartCoroutine(_Play(onWhiteOut, onWhiteIn));
        }

        IEnumerator _Play(UnityAction onWhiteOut, UnityAction onWhiteIn)
        {
            mTween.curve = curve_whiteout;
            mTween.duration = duration_whiteout;
            mTween.from = color_from;
            mTween.to = color_to;
            mTween.Play();

            // Covers the fade plus the hold: with the default arguments, 0.3 + 0.2 = 0.5 s.
            yield return new WaitForSeconds(duration_whiteout + duration_middle);

            if (mSerifDatas != null && mSerifDatas.Count > 0)
            {
                if (mOnShowText != null)
                {
                    mOnShowText.Invoke();
                }
                for (int i = 0; i < mSerifDatas.Count; i++)
                {
                    float time = 1f;
                    float duration = 1f;
                    Material m = txt_group[i].material;
                    // Counts from 1 down past 0 over duration seconds; at 60 fps each frame
                    // subtracts about 0.0167, and the last value set can dip slightly below 0.
                    while (time > 0f)
                    {
                        time -= Time.deltaTime / duration;
                        m.SetFloat("_DisintegrateAmount", time);
                        yield return null;
                    }
                    // After the reveal the row's material is cleared, then the entry's own time is
                    // waited before the next line.
                    txt_group[i].material = null;
                    yield return new WaitForSeconds(mSerifDatas[i].time);
                }
                
            }
            // Fires while the screen is still covered, after every line has been shown and before
            // the fade back.
            if (onWhiteOut != null)
            {
                onWhiteOut();
            }
            mTween.curve = curve_whitein;
            mTween.duration = duration_whitein;
            mTween.from = color_to;
            mTween.to = color_from;
            mTween.Play();

            yield return new WaitForSeconds(duration_whitein);

            if (onWhiteIn != null)
            {
                onWhiteIn();
            }
            // The object ends inactive, so the next Play reactivates it.
            gameObject.SetActive(false);
        }
    }
}
