/*
 * Shows a general title-and-message dialog on demand, toggles its close and Yes buttons, and moves
 * the message to match.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenteLio
{
	public class CommonDialog : BaseDialog
	{
		/// <summary>
		/// Both flags are cleared before the base OnEnable runs, so the base code sees the cleared
		/// values.
		/// </summary>
		protected override void OnEnable ()
		{
			isFirstLoad = false;
			mHasOpenVoice = false;
			base.OnEnable ();
		}

		/**
		 * 显示通用提示确认窗口
		 * 
		title:标题；msg:提示信息内容；showYes：是否显示确认按钮
		**/
		public void ShowMessage (string title, string msg, bool showClose = false, bool showYes = true)
		{
			this.gameObject.SetActive (true);

			txtTitle.text = title;
			txtMsg.text = msg;
			if (btnClose != null) {
				btnClose.gameObject.SetActive (showClose);
			}
			if (btnYes != null) {
				btnYes.gameObject.SetActive (showYes);
				// With Yes shown, the message sits at y = 40. Without it, the message sits at y =
				// -40. If btnYes is null, the position is left unchanged.
				if (showYes) {
					txtMsg.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 40);
				} else {
					txtMsg.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -40);
				}
			}
		}
	}
}
