/*
 * Rule fills a title and a body from conventionDic entry 1 and fits the body to its text height.
 * Sct and Settlement derive from it and use entries 2 and 3. Each of them calls base.Awake first,
 * so entry 1 is loaded and then overwritten. Every class plays BGM_005 when enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteLio;
using DG.Tweening;

namespace FenteLio
{
    public class Rule : BasePage
    {
        public Text txt_title;
        public Text txt_msg;

        protected override void Awake()
        {
            base.Awake();
            // Without a CSVManager, the texts keep their inspector values.
            if (SingleMonoBehaviour<CSVManager>.GetInstance() == null)
            {
                return;
            }
            txt_title.text = SingleMonoBehaviour<CSVManager>.GetInstance().conventionDic[1].title;
            txt_msg.text = SingleMonoBehaviour<CSVManager>.GetInstance().conventionDic[1].description;
            // Resizing uses the entry 1 text; subclasses replace the text and resize it again.
            txt_msg.rectTransform.sizeDelta = new Vector2(txt_msg.rectTransform.sizeDelta.x, txt_msg.preferredHeight);
            txt_msg.rectTransform.localPosition = new Vector3(txt_msg.rectTransform.localPosition.x, -txt_msg.preferredHeight / 2, 0);
        }
        void OnEnable()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlayBGMVoice(BGMSound.BGM_005.ToString());

        }
    }
    /// <summary>
    /// Rule page variant showing conventionDic entry 2.
    /// </summary>
    public class Sct : Rule
    {
        void OnEnable()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlayBGMVoice(BGMSound.BGM_005.ToString());

        }
        protected override void Awake()
        {
            // A return inside base.Awake does not stop this method, so the CSVManager check is
            // repeated here.
            base.Awake();
            if (SingleMonoBehaviour<CSVManager>.GetInstance() == null)
            {
                return;
            }
            txt_title.text = SingleMonoBehaviour<CSVManager>.GetInstance().conventionDic[2].title;
            txt_msg.text = SingleMonoBehaviour<CSVManager>.GetInstance().conventionDic[2].description;
            txt_msg.rectTransform.sizeDelta = new Vector2(txt_msg.rectTransform.sizeDelta.x, txt_msg.preferredHeight);
            txt_msg.rectTransform.localPosition = new Vector3(txt_msg.rectTransform.localPosition.x, -txt_msg.preferredHeight / 2, 0);
        }
    }
    /// <summary>
    /// Rule page variant showing conventionDic entry 3.
    /// </summary>
    public class Settlement : Rule
    {
        void OnEnable()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlayBGMVoice(BGMSound.BGM_005.ToString());

        }
        protected override void Awake()
        {
            base.Awake();
            if (SingleMonoBehaviour<CSVManager>.GetInstance() == null)
            {
                return;
            }
            txt_title.text = SingleMonoBehaviour<CSVManager>.GetInstance().conventionDic[3].title;
            txt_msg.text = SingleMonoBehaviour<CSVManager>.GetInstance().conventionDic[3].description;
            txt_msg.rectTransform.sizeDelta = new Vector2(txt_msg.rectTransform.sizeDelta.x, txt_msg.preferredHeight);
            txt_msg.rectTransform.localPosition = new Vector3(txt_msg.rectTransform.localPosition.x, -txt_msg.preferredHeight / 2, 0);
        }
    }
}
