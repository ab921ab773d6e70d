/*
 * Fills the inherited confirm-dialog texts for two video-ad prompts. Each prompt shows today's
 * remaining count, read from Model's update info, and stores the callback that runs on Yes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace FenteLio
{
	public class AdvertDialog : BaseConfirmDialog {

		public Text txt_msg1;
		public Text txt_msg2;
		int leftTime;

		public void ShowMypageTopAdvert(UnityAction action = null)
		{
			this.txtTitle.text = "ココ";
			this.txtMsg.text = "動画を視聴するとココが消費している栄養をすべて回復してくれます。";
			this.txt_msg1.text = "動画広告を視聴しますか？";

			// This method reads the mypage counter and ShowNaedokoAdvert reads the seedbed
			// counter. The two methods differ only in their texts and in which counter they read.
			leftTime = Model.GetInstance.UPDATE_INFO.ad_bonus_num.mypage;

			this.txt_msg2.text = string.Format ("本日の残り再生回数は{0}回です。", leftTime);

			// Neither method activates the GameObject or sets actionNo, as ShowConfirmDialog does,
			// so the caller has to show the dialog itself.
			this.actionYes = action;
		}

		public void ShowNaedokoAdvert(UnityAction action = null)
		{
			this.txtTitle.text = "ココ湯シャワー";
			this.txtMsg.text = "動画を視聴すると苗床にいる全ての種球の孵化までにかかる時間を短縮することができます。";
			this.txt_msg1.text = "動画広告を視聴しますか？";

			leftTime = Model.GetInstance.UPDATE_INFO.ad_bonus_num.seedbed;

			this.txt_msg2.text = string.Format ("本日の残り再生回数は{0}回です。", leftTime);

			this.actionYes = action;
		}

	}
}
