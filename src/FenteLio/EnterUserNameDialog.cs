/*
 * Takes a user name from an input field and checks it. A valid name is stored in
 * GameConstant.userName, and the dialog closes through the base Yes handling. unityAction is told
 * the outcome either way, along with the trimmed text. On failure the dialog stays open, and
 * Checkout has already shown a message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace FenteLio
{
	public class EnterUserNameDialog : BaseDialog
	{
		public InputField input;
		public UnityAction<bool, string> unityAction;
		/// <summary>
		/// Compared against the trimmed string's Length, which counts UTF-16 code units.
		/// </summary>
		const int MAX_NAME_LENGTH = 8;

		protected override void OnButtonYesClick ()
		{
			// Surrounding whitespace is removed, so an entry of only spaces counts as empty.
			var returnValue = input.text.Trim ();
			Debug.Log ("userName:" + returnValue);
			if (Checkout (returnValue)) {
				GameConstant.userName = returnValue;
				if (unityAction != null) {
					unityAction (true, returnValue);
				}
				// The base Yes handling runs only after a valid name has been stored and reported.
				base.OnButtonYesClick ();
			} else {
				if (unityAction != null) {
					unityAction (false, returnValue);
				}
			}
		}


		/// <summary>
		/// Rejects empty, too-long, exact matches in the NG word list and the symbols the name change
		/// rejects. Each failure shows a message through the common dialog.
		/// </summary>
		bool Checkout (string userName)
		{
			if (string.IsNullOrEmpty (userName)) {
				SingleMonoBehaviour<GameInitialization>.GetInstance ().commonDialog.ShowMessage ("入力を確認できません", "入力を行ってください。");
				return false;
			}
			if (userName.Length > MAX_NAME_LENGTH) {
				SingleMonoBehaviour<GameInitialization>.GetInstance ().commonDialog.ShowMessage ("制限文字数を超過しています", string.Format ("制限文字数を超過していると入力内容を登録する\nことはできません。\n入力内容をご確認ください。", MAX_NAME_LENGTH));
				return false;
			}
			NgJson ng = SingleMonoBehaviour<JsonManager>.GetInstance ().ngJson;

			for (int i = 0; i < ng.data.Length; i++) {
				if (userName == ng.data [i].name) {
					SingleMonoBehaviour<GameInitialization>.GetInstance ().commonDialog.ShowMessage ("禁止語句が含まれています", "禁止語句が含まれていると入力内容の登録をする\nことはできません。\n入力内容をご確認ください。");
					return false;
				}
			}
			// Uses the pattern from ChangeNameDialog, so both dialogs reject the same input.
			if (System.Text.RegularExpressions.Regex.IsMatch (userName, ChangeNameDialog.errorInput)) {
				SingleMonoBehaviour<GameInitialization>.GetInstance ().commonDialog.ShowMessage ("禁止語句が含まれています", "禁止語句が含まれていると入力内容の登録をする\nことはできません。\n入力内容をご確認ください。");
				return false;
			}

			return true;
		}
	}
}
