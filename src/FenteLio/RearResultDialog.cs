/*
 * Result dialog shown after a care action on a planter: watering, fertilizing or a temperature
 * change. Each Show method activates the dialog and picks the action icon from sprite_icons by a
 * fixed index: 0 for water, 1 for soil, 2 for temperature. It then shows the planter's head icon
 * and before and after values, picks the result image from resultType, and plays the matching
 * sound and voice through PlayVoice. Awake loads the soil table used to name soil levels and turns
 * off the yes sound. The yes click plays a voice when the current planter's heart has reached 100
 * and re-enables notices on the page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FenteLio
{
	public class RearResultDialog:BaseDialog
	{

		/// <summary>
		/// 肥料图标
		/// </summary>
		public Sprite[] sprite_icons;

		/// <summary>
		/// 结果图标
		/// </summary>
		public Sprite[] sprite_results;

		/// <summary>
		/// 图标
		/// </summary>
		public Image img_icon;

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
		/// 数据
		/// </summary>
		public Text txt_percent_from,txt_percent_to,txt_level_from,txt_level_to;

		//ソイル
		private Dictionary<int, SoilJson.SoilData> soilDic;

		public RearResultDialog()
		{

		}

		protected override void Awake()
		{
			base.Awake();

			// Loaded once in Awake, so ShowSoil needs Awake to have run; soil titles are looked up
			// by level id.
			soilDic = JsonManager.GetInstance().GetDictionary<SoilJson.SoilData>(JsonManager.GetInstance().soilJson.data);

			txtTitle.text = "育成結果";
			// The public img_head_back field is replaced by the Image on img_head's parent, so any
			// inspector assignment is overwritten.
			img_head_back = img_head.transform.parent.GetComponent<Image>();

			//默认移除播放声音
			playYesSE = false;
		}

		public void ShowWater(PlanterInfo planterInfo,int percent_from, int percent_to, int level_from, int level_to, int resultType,UnityAction action = null)
		{
			actionYes = action;
			this.gameObject.SetActive (true);
			img_icon.sprite = sprite_icons [0];
			img_icon.SetNativeSize ();
			img_head.sprite = MyPage.GetInstance().GetHeadIcon((HeadSpriteType)planterInfo.target_type, planterInfo.target_id);
			img_head_back.enabled = false;

			txt_percent_from.text = percent_from + "%";
			txt_percent_to.text = percent_to + "%";
			txt_level_from.text = level_from + "%";
			txt_level_to.text = level_to + "%";

			txtMsg.text = "水をあげました。";

			// resultType is 1-based: 1 picks sprite_results[0], while 0 or a value past the array
			// length throws.
			img_result.sprite = sprite_results [resultType - 1];

			PlayVoice (resultType,planterInfo.target_type);
		}

		public void ShowSoil(PlanterInfo planterInfo, int percent_from, int percent_to, int level_from, int level_to, int resultType, UnityAction action = null)
		{
			actionYes = action;
			this.gameObject.SetActive (true);
			img_icon.sprite = sprite_icons [1];
			img_icon.SetNativeSize ();
			img_head_back.enabled = false;
			img_head.sprite = MyPage.GetInstance().GetHeadIcon((HeadSpriteType)planterInfo.target_type, planterInfo.target_id);

			txt_percent_from.text = percent_from + "%";
			txt_percent_to.text = percent_to + "%";
			// Level 0 is shown as a fixed plain-soil label without a lookup. Any other level must
			// exist in soilDic, or the indexer throws KeyNotFoundException.
			if (level_from == 0)
			{
				txt_level_from.text = "土";
			}
			else
			{
				txt_level_from.text = soilDic[level_from].title;
			}

			if (level_to == 0)
			{
				txt_level_to.text = "土";
			}
			else
			{
				txt_level_to.text = soilDic[level_to].title;
			}

			txtMsg.text = "肥料をあげました。土が良質な土になりました。";

			img_result.sprite = sprite_results [resultType - 1];

			PlayVoice (resultType,planterInfo.target_type);
		}

		public void ShowTemperatur(PlanterInfo planterInfo, int percent_from, int percent_to, int level_from, int level_to, int resultType, UnityAction action = null)
		{
			actionYes = action;
			this.gameObject.SetActive (true);
			img_icon.sprite = sprite_icons [2];
			img_icon.SetNativeSize ();
			img_head.sprite = MyPage.GetInstance().GetHeadIcon((HeadSpriteType)planterInfo.target_type, planterInfo.target_id);
			img_head_back.enabled = false;

			txt_percent_from.text = percent_from + "%";
			txt_percent_to.text = percent_to + "%";
			// Temperature levels are shown as bare numbers, without the percent sign used in the
			// other two Show methods.
			txt_level_from.text = level_from.ToString();
			txt_level_to.text = level_to.ToString();

			txtMsg.text = "温度を変更しました。";

			img_result.sprite = sprite_results [resultType - 1];

			PlayVoice (resultType,planterInfo.target_type);
		}

		protected override void OnButtonYesClick ()
		{
			base.OnButtonYesClick ();

			// A heart of 100 or more plays the full-heart voice after the base yes handling.
			if (MyPage.GetInstance().GetCurrentPlanter().heart >= 100)
			{
				MyPage.GetInstance().PlayVoiceByAction(CharacterAcitonType.PlanterHearFull, true);
			}

			//通知检查
			MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().noticeEnable = true;
			// SE_017 plays on every yes click; the base yes sound is switched off in Awake.
			MyPage.GetInstance().PlaySEVoice(SESound.SE_017.ToString());
		}

		/// <summary>
		/// 播放声音
		/// </summary>
		/// <param name="resultType">结果类型</param>
		/// <param name="targetType">目标类型</param>
		public static void PlayVoice(int resultType,int targetType)
		{
			switch (resultType)
			{
			case 1:
				MyPage.GetInstance().PlayVoiceDelay (MyPage.GetInstance().PlaySEVoice (SESound.SE_016.ToString()),
					MyPage.GetInstance().GetVoiceByAction(CharacterAcitonType.RareNormal), true);
				break;
			case 2:
				MyPage.GetInstance().PlayVoiceDelay (MyPage.GetInstance().PlaySEVoice (SESound.SE_015.ToString()),
					MyPage.GetInstance().GetVoiceByAction(CharacterAcitonType.RareHigh), true);
				break;
			case 3:
				MyPage.GetInstance().PlayVoiceDelay (MyPage.GetInstance().PlaySEVoice (SESound.SE_014.ToString()),
					MyPage.GetInstance().GetVoiceByAction(CharacterAcitonType.RareVeryHigh), true);
				break;
			}
		}
	}
}
