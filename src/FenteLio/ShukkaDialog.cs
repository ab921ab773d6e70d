/*
 * Confirmation dialog with a check button whose tick image follows a private flag; the flag starts
 * unticked in OnAwake and flips on each click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenteLio
{
	public class ShukkaDialog : BaseConfirmDialog
	{
		public Button btnCheck;
		public Image btnCheckImg;

		private bool mIsChecked;

		protected override void OnAwake ()
		{
			mIsChecked = false;
			btnCheckImg.gameObject.SetActive (mIsChecked);

			btnCheck.onClick.AddListener (OnCheck);
		}

		void OnCheck ()
		{
			mIsChecked = !mIsChecked;
			btnCheckImg.gameObject.SetActive (mIsChecked);
		}
	}

}
