/*
 * Privacy policy page that fills its title and body from conventionDic entry 5 and plays BGM_005
 * each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteLio;
using DG.Tweening;

namespace FenteLio
{
    /// <summary>
    /// 隐私政策.
    /// </summary>
    public class Privacypolicy : BasePage
    {
        public Text txt_title;
        public Text txt_msg;

        protected override void Awake()
        {
            base.Awake();
            // Without a CSVManager, both texts keep their inspector values.
            if (SingleMonoBehaviour<CSVManager>.GetInstance() == null)
            {
                return;
            }
            txt_title.text = SingleMonoBehaviour<CSVManager>.GetInstance().conventionDic[5].title;
            txt_msg.text = SingleMonoBehaviour<CSVManager>.GetInstance().conventionDic[5].description;
            // The body is resized to its full preferredHeight and shifted down by half of it. For
            // example, a 600-unit-tall text ends up at y = -300.
            txt_msg.rectTransform.sizeDelta = new Vector2(txt_msg.rectTransform.sizeDelta.x, txt_msg.preferredHeight);
            txt_msg.rectTransform.localPosition = new Vector3(txt_msg.rectTransform.localPosition.x,-txt_msg.preferredHeight/2,0);
        }
        void OnEnable()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlayBGMVoice(BGMSound.BGM_005.ToString());
        }
    }
}
