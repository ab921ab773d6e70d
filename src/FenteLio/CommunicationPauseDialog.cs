/*
 * Fills a pause dialog's title, message and Yes label. The label's Text is found even while it is
 * inactive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenteLio
{
	public class CommunicationPauseDialog : BaseDialog
	{
		public void ShowMessage (string title, string msg, string btnTxt)
		{
			txtTitle.text = title;
			txtMsg.text = msg;
			btnYes.GetComponentInChildren<Text> (true).text = btnTxt;
		}
	}
}
