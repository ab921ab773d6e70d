/*
 * Shows the first convention entry from CSVManager in a confirm dialog. Once it is accepted, the
 * user name entry dialog opens.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenteLio
{
	public class CreditsDialog : BaseConfirmDialog
	{
		protected override void Awake ()
		{
			base.Awake ();
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			// Without a CSVManager instance, the title and message keep their current text.
			if (SingleMonoBehaviour<CSVManager>.GetInstance () == null) {
				return;
			}

			txtTitle.text = SingleMonoBehaviour<CSVManager>.GetInstance ().conventionDic [1].title;
			txtMsg.text = SingleMonoBehaviour<CSVManager>.GetInstance ().conventionDic [1].description;
			// The message is resized to its text's preferred height and moved down by half of it.
			// For example, a 600-high text is placed at y = -300.
			txtMsg.rectTransform.sizeDelta = new Vector2 (txtMsg.rectTransform.sizeDelta.x, txtMsg.preferredHeight);
			txtMsg.rectTransform.localPosition = new Vector3 (txtMsg.rectTransform.localPosition.x, -txtMsg.preferredHeight / 2, 0);
		}

		protected override void OnButtonYesClick ()
		{
			base.OnButtonYesClick ();
			SingleMonoBehaviour<Main>.GetInstance ().dialog_enterusername.gameObject.SetActive (true);
		}
	}
}
