/*
 * Result dialog for a touch action on a planter. ShowDialog activates it and shows the head icon,
 * the before and after percentages capped at 100, the result image, and a message picked from the
 * rear-text table. It then plays the result voice shared with RearResultDialog and stores the
 * action. The yes click re-enables page notices and plays a sound.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace FenteLio
{
	public class TouchResultDialog:BaseDialog
	{
		/// <summary>
		/// 结果图标
		/// </summary>
		public Sprite[] sprite_results;

		/// <summary>
		/// 头
		/// </summary>
		public Image img_head;

		/// <summary>
		/// 头
		/// </summary>
		public Image img_head_back;


		/// <summary>
		/// 结果图
		/// </summary>
		public Image img_result;

		/// <summary>
		/// 文字
		/// </summary>
		public Text txt_msg1;

		/// <summary>
		/// 数据
		/// </summary>
		public Text txt_percent_from,txt_percent_to;


		public TouchResultDialog()
		{
			
		}

		protected override void Awake()
		{
			base.Awake();

			txtTitle.text = "育成結果";
			txtMsg.text = "スキンシップを行いました。";
			img_head_back = img_head.transform.parent.GetComponent<Image>();
			img_head_back.enabled = false;

			//默认移除播放声音
			playYesSE = false;
		}

		public void ShowDialog(PlanterInfo planterInfo, int percent_from, int percent_to, int result_type, UnityAction action)
		{
			this.gameObject.SetActive (true);
			img_head.sprite = MyPage.GetInstance().GetHeadIcon((HeadSpriteType)planterInfo.target_type, planterInfo.target_id);

			// Values above 100 show as 100%, e.g. 130 becomes "100%"; lower values are shown as
			// given.
			txt_percent_from.text = Mathf.Min(percent_from, 100) + "%";
			txt_percent_to.text = Mathf.Min(percent_to, 100) + "%";

			Sprite skinshipSprite = null;
			if (MyPage.GetInstance().sprite_commons.TryGetValue("icon_skinship", out skinshipSprite))
			{
				img_result.sprite = skinshipSprite;
			}

			// result_type is 1-based, as in RearResultDialog; 0 throws.
			img_result.sprite = sprite_results [result_type - 1];

			//jpのデータで、文言メッセージを見つけます
			foreach (var item in JsonManager.GetInstance().rearTextJson.data)
			{
				// Only entries with action_type 4 and the same result type and target are used.
				// The first match wins, and with no match txt_msg1 keeps its previous text.
				if (item.action_type == 4 && item.result_type == result_type)
				{//对应目标
					if (planterInfo.target_type == item.target_type && planterInfo.target_id == item.target_id)
					{
						txt_msg1.text = item.text;
						break;
					}
				}
			}

			RearResultDialog.PlayVoice (result_type,planterInfo.target_type);

			actionYes = action;
		}

		protected override void OnButtonYesClick ()
		{
			base.OnButtonYesClick ();

			//通知检查
			MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().noticeEnable = true;
			MyPage.GetInstance().PlaySEVoice(SESound.SE_017.ToString());
		}
	}
}
