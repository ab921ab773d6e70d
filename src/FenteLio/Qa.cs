/*
 * Question-and-answer page that plays BGM_005 on each enable. On Start it clones the qaItem
 * template once per help entry, and each clone places itself under its container through SetData.
 */
using UnityEngine;
using FenteLio;

namespace FenteLio
{
    /// <summary>
    /// よくある質問ページ
    /// </summary>
    public class Qa : BasePage
    {
        public QaItem qaItem;

        void OnEnable() {
            SingleMonoBehaviour<MyPage>.GetInstance().PlayBGMVoice(BGMSound.BGM_005.ToString());
        }

        void Start () {

            var list = SingleMonoBehaviour<JsonManager>.GetInstance().helpJson.data;
            foreach (var data in list)
            {
                var cloneObj = UnityEngine.Object.Instantiate(qaItem);
                cloneObj.SetData(data);
            }
        }
	
    }
}
