/*
 * Shows three buttons. Each one hides the dialog, runs the action that ShowEags last stored for
 * it, and then plays a sound effect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace FenteLio
{
	public class EagDialog : BaseDialog
	{
		public Button btn1;
		public Button btn2;
		public Button btn3;

		/// <summary>
		/// Set by ShowEags. A null action makes its button only hide the dialog and play the sound.
		/// </summary>
		UnityAction mAction1;
		UnityAction mAction2;
		UnityAction mAction3;

		protected override void Awake ()
		{
			base.Awake ();
			mHasOpenVoice = false;
			btn1.onClick.AddListener (() => {
				// The dialog is hidden before the action runs, and the sound plays after it.
				this.gameObject.SetActive (false);
				if (mAction1 != null) {
					mAction1 ();
				}
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
			});
			btn2.onClick.AddListener (() => {
				this.gameObject.SetActive (false);
				if (mAction2 != null) {
					mAction2 ();
				}
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
			});
			btn3.onClick.AddListener (() => {
				this.gameObject.SetActive (false);
				if (mAction3 != null) {
					mAction3 ();
				}
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
			});
		}

		/// <summary>
		/// Only stores the actions; the caller must show the dialog itself.
		/// </summary>
		public void ShowEags (UnityAction action1, UnityAction action2, UnityAction action3)
		{
			mAction1 = action1;
			mAction2 = action2;
			mAction3 = action3;
		}
    }
}
