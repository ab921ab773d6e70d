/*
 * A notices page that plays BGM_005 each time it is enabled. On Start it clones the noticeItem
 * template once per entry in information_list, and each clone places itself through SetData.
 */
using UnityEngine;
using FenteLio;

namespace FenteLio
{
    /// <summary>
    /// おしらせページ
    /// </summary>
    public class Notice : BasePage
    {
        public NoticeItem noticeItem;

        void OnEnable()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlayBGMVoice(BGMSound.BGM_005.ToString());
        }
    
        void Start () {

            var list = Model.GetInstance.UPDATE_INFO.information_list;
            foreach (var data in list)
            {
                var cloneObj = GameObject.Instantiate(noticeItem);
                cloneObj.SetData(data);
            }
        }
	
    }
}
