/*
 * Confirmation dialog for shipping one plant. SetPlant fills the message for the plant type and
 * shows either the head icon or a text-only message. It records which checked-state key applies,
 * and if that key is already stored as checked, it runs the confirm action at once and hides
 * itself without waiting for input. When the player confirms with the check set, OnButtonYesClick
 * stores the key, so later SetPlant calls with that key skip the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace FenteLio
{
	public class PlantSaleDialog:BaseConfirmDialog
	{
		/// <summary>
		/// 头部图片
		/// </summary>
		public Image img_head;

		/// <summary>
		/// 没有头部时的信息
		/// </summary>
		public Text txt_msg1;


		/// <summary>
		/// 选中类型
		/// </summary>
		private DialogCheckedType mDialogCheckedType;


		public PlantSaleDialog()
		{
		}

		protected override void Awake ()
		{
			base.Awake ();

			txtTitle.text = "出荷確認";
			txtMsg.text = "を出荷します。\n<color=#FF5E5E>出荷すると{0}はいなくなります。</color>\nよろしいですか？";
		}

		/// <summary>
		/// 设置显示图片
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="id">Identifier.</param>
		/// <param name="action">Action.</param>
		public void SetPlant(int type,int id,UnityAction action,bool showHead = true,DialogCheckedType dialogCheckedType = DialogCheckedType.NaedokoSaleSingle)
		{
			// Types other than 1 to 3 leave both messages with their previous text.
			switch (type)
			{
			case 1://タネコ
				txtMsg.text = "タネコを出荷します。\n<color=#FF5E5E>出荷するとタネコはいなくなります。</color>\nよろしいですか？";
				txt_msg1.text = "タネコを出荷します。\n<color=#FF5E5E>出荷するとタネコはいなくなります。</color>\nよろしいですか？";
				break;
			case 2://コナエ
				txtMsg.text = "コナエを出荷します。\n<color=#FF5E5E>出荷するとコナエはいなくなります。</color>\nよろしいですか？";
				txt_msg1.text = "コナエを出荷します。\n<color=#FF5E5E>出荷するとコナエはいなくなります。</color>\nよろしいですか？";
				break;
			case 3://オハナ
				txtMsg.text = "オハナを出荷します。\n<color=#FF5E5E>出荷するとオハナはいなくなります。</color>\nよろしいですか？";
				txt_msg1.text = "オハナを出荷します。\n<color=#FF5E5E>出荷するとオハナはいなくなります。</color>\nよろしいですか？";
				break;
			}

			actionYes = action;

			if (showHead)
			{
				// The container two levels above the head image is toggled, so the whole head area
				// shows or hides, not just the image.
				img_head.transform.parent.parent.gameObject.SetActive (true);
				img_head.sprite = MyPage.GetInstance().GetHeadIcon ((HeadSpriteType)type, id);	
				txt_msg1.gameObject.SetActive (false);
			}else
			{
				img_head.transform.parent.parent.gameObject.SetActive ( false);
				txt_msg1.gameObject.SetActive (true);
			}

			mDialogCheckedType = dialogCheckedType;

			var isChecked = LocalDataCacheManager.GetInstance().IsDialogChecked(mDialogCheckedType);

			// With a null action the dialog stays open even when the key is checked.
			if (isChecked && actionYes != null)
			{
				actionYes();
				this.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// 显示确认框，并带有回调函数
		/// </summary>
		/// <param name="content">Content.</param>
		/// <param name="action">确认按钮的回调函数</param>
		public void Show(string title, string content, Sprite head, UnityAction confirmAction)
		{
			// Show sets only the title, message, head sprite and action. It leaves the head area,
			// txt_msg1 and the checked-state key as the last SetPlant left them.
			txtTitle.text = title;
			txtMsg.text = content;
			img_head.sprite = head;
			actionYes = confirmAction;
		}

		protected override void OnButtonYesClick ()
		{
			base.OnButtonYesClick ();

			// mChecked comes from the base dialog; the key is stored only when the yes click
			// happens with it set.
			if (mChecked)
			{
				LocalDataCacheManager.GetInstance().AddDialogChecked(mDialogCheckedType);
			}
		}
	}
}
