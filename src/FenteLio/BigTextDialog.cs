/*
 * Shows a title and a long text. The text rect is sized to its preferred height, and scrolling is
 * turned on only when the text is taller than the fixed limit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace FenteLio
{
	public class BigTextDialog : BaseDialog {

		public GameObject scrollObj;
		public ScrollRect scrollRect;

		public void ShowHelpText(string title, string helpText)
		{
			this.txtTitle.text = title;
			this.txtMsg.text = helpText;
			SetSize ();
		}

		public void ShowOtherText(string title, string infoText)
		{
			this.txtTitle.text = title;
			this.txtMsg.text = infoText;
			SetSize ();
		}

		void SetSize()
		{
			RectTransform rt = this.txtMsg.GetComponent<RectTransform>();
			rt.sizeDelta = new Vector2(rt.sizeDelta.x, this.txtMsg.preferredHeight);
			// For example, a preferredHeight of 1500 takes the else branch, which sets y to (1090
			// - 1500) / 2 = -205 and enables scrolling. A height of 800 resets y to 0, recomputes
			// the layout and disables scrolling.
			if (rt.sizeDelta.y < 1090)
			{
				rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, 0);
				scrollRect.CalculateLayoutInputHorizontal();
				scrollRect.CalculateLayoutInputVertical();
				scrollRect.SetLayoutHorizontal();
				scrollRect.SetLayoutVertical();
				scrollRect.enabled = false;
				scrollObj.SetActive (false);
			}
			else
			{
				rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, (1090f - rt.sizeDelta.y) / 2);
				scrollRect.enabled = true;
				scrollObj.SetActive (true);
			}
		}
	}
}
