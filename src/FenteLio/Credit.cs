/*
 * Shows the credits page: each time it is enabled it starts the BGM_005 background track, and on
 * Awake it fills the title and body from entry 4 of the CSVManager's conventionDic and sizes the
 * body to its text. When no CSVManager instance exists, Awake returns early and the texts keep
 * what the scene set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenteLio
{
	/// <summary>
	/// クレジットページ.
	/// </summary>
	public class Credit : Rule
	{

		//--------------------------------------------------------------------------------------------------

		//===============================================================================
		/// <summary>
		/// 画面初期化時
		/// </summary>
		//===============================================================================
		void OnEnable()
		{
			SingleMonoBehaviour<MyPage>.GetInstance().PlayBGMVoice(BGMSound.BGM_005.ToString());
		}
		//===============================================================================
		/// <summary>
		/// 初期化
		/// </summary>
		//===============================================================================
		protected override void Awake()
		{
			base.Awake();
			if (SingleMonoBehaviour<CSVManager>.GetInstance() == null)
			{
				return;
			}
			txt_title.text = SingleMonoBehaviour<CSVManager>.GetInstance().conventionDic[4].title;
			txt_msg.text = SingleMonoBehaviour<CSVManager>.GetInstance().conventionDic[4].description;
			// Height becomes the text's preferred height and y becomes minus half of it, so a
			// 600-unit body sits at y -300; with a centered pivot, its top edge then lines up with
			// the parent's origin.
			txt_msg.rectTransform.sizeDelta = new Vector2(txt_msg.rectTransform.sizeDelta.x, txt_msg.preferredHeight);
			txt_msg.rectTransform.localPosition = new Vector3(txt_msg.rectTransform.localPosition.x, -txt_msg.preferredHeight / 2, 0);
		}
	}
}
