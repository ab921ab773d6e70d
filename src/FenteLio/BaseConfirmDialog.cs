/*
 * Adds a No button to the base dialog. ShowConfirmDialog sets the texts and both callbacks, then
 * activates the object. The No handler runs actionNo, clears it, hides the dialog and plays a
 * click sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenteLio
{
	public class BaseConfirmDialog : BaseDialog {

		public Button btnNo;
		public UnityEngine.Events.UnityAction actionNo;

		protected override void Awake()
		{
			base.Awake ();
			this.btnNo.onClick.AddListener(OnButtonNoClick);
			// OnAwake is the hook for subclasses that need to run after the No listener has been
			// attached.
			OnAwake ();
		}
		protected virtual void OnAwake()
		{
		}

		public virtual void ShowConfirmDialog(
			string title = "",
			string message = "",
			UnityEngine.Events.UnityAction actionYes = null,
			UnityEngine.Events.UnityAction actionNo = null)
		{
			if (txtTitle != null)
			{
				this.txtTitle.text = title;
			}
			if (this.txtMsg != null)
			{
				this.txtMsg.text = message;
			}
			this.actionYes = actionYes;
			this.actionNo = actionNo;
			this.gameObject.SetActive(true);
		}

		protected virtual void OnButtonNoClick()
		{
			if (this.actionNo != null)
			{
				this.actionNo.Invoke();
			}
			// actionNo is cleared after it runs, so it fires at most once for each time the dialog
			// is shown.
			this.actionNo = null;
			this.gameObject.SetActive(false);
			// The sound falls back to GameInitialization when no MyPage instance exists.
			if (SingleMonoBehaviour<MyPage> .GetInstance() != null)
			{
				SingleMonoBehaviour<MyPage> .GetInstance().PlaySEVoice(SESound.SE_003.ToString());
			}
			else
			{
				SingleMonoBehaviour<GameInitialization>.GetInstance().PlayLocalSESound1();
			}
		}

	}
}
