/*
 * Switches the page background to the image for the time range that TimeBase reports. Awake
 * registers a callback that ignores a repeated range. It crossfades only when a background was
 * already shown and the caller passes hasSet; otherwise the swap is instant. mCurrentImg holds the
 * image shown last, so the next crossfade can fade it out while the new image fades in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

    public class MyPageBg : MonoBehaviour
    {
        public List<Image> bgList;
        public TimeBase timeBase;
        public float interval = 1f;

        private Image mCurrentImg;
        /// <summary>
        /// -1 means no background has been shown yet, which makes the first change instant.
        /// </summary>
        private int currentRange = -1;

        void Awake()
        {
            timeBase.changeBg = (int range, bool hasSet) =>
            {
                if (currentRange != range)
                {
                    Change(range, hasSet && currentRange != -1);
                    currentRange = range;
                }
            };
        }
            
        void Change(int range, bool hasSet)
        {
            for (int i = 0; i < bgList.Count; i++)
            {
                bgList[i].gameObject.SetActive(false);
            }
            // range indexes bgList directly, so it must lie between 0 and Count-1.
            Image img = bgList[range];
            img.GetComponent<RectTransform>().SetAsLastSibling();
            Debug.Log("hasSet:" + hasSet);
            if (hasSet)
            {
                img.gameObject.SetActive(true);
                img.color = new Color(1, 1, 1, 0);
                img.DOColor(Color.white, interval).OnComplete(() =>
                {
                    Hide(range);
                });
                if(null != mCurrentImg)
                {
                    mCurrentImg.gameObject.SetActive(true);
                    mCurrentImg.color = Color.white;
                    mCurrentImg.DOColor(new Color(1, 1, 1, 0), interval);
                }
            }
            else
            {
                Hide(range);
                img.gameObject.SetActive(true);
                img.color = Color.white;
            }
            mCurrentImg = img;
        }

        void Hide(int range)
        {
            int count = bgList.Count;
            for (int i = 0; i < count; i++)
            {
                if (i == range)
                {
                    continue;
                }
                bgList[i].gameObject.SetActive(false);
            }
        }
    }
