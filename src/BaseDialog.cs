using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FenteLio;

/// <summary>
/// Base of the dialogs. Yes runs actionYes, hides the dialog and plays soundYes; Close runs
/// actionClose and hides the dialog. Neither clears its action.
/// </summary>
public class BaseDialog : MonoBehaviour
{
	public Text txtTitle;
	public Text txtMsg;
	public Button btnYes;
	public Button btnClose;
	public UnityAction actionYes;
	public UnityAction actionClose;

	/// <summary>
	/// Played through MyPage after Yes while playYesSE is set.
	/// </summary>
	public SESound soundYes = SESound.SE_002;
	public bool playYesSE = true;

	/// <summary>
	/// The "don't ask again" box of the confirm dialogs, ticked by its toggle.
	/// </summary>
	public bool mChecked;

	/// <summary>
	/// Set by the subclasses; no code shows an opening sound, so OnEnable plays none.
	/// </summary>
	protected bool mHasOpenVoice;
	protected bool isFirstLoad;

	protected virtual void Awake()
	{
		if (btnYes != null)
		{
			btnYes.onClick.AddListener(OnButtonYesClick);
		}
		if (btnClose != null)
		{
			btnClose.onClick.AddListener(OnButtonCloseClick);
		}
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnButtonYesClick()
	{
		if (actionYes != null)
		{
			actionYes();
		}
		gameObject.SetActive(false);
		if (playYesSE)
		{
			// Only a MyPage that is already there plays it; outside the main page there is none.
			MyPage myPage = Object.FindObjectOfType<MyPage>();
			if (myPage != null)
			{
				myPage.PlaySEVoice(soundYes.ToString());
			}
		}
	}

	protected virtual void OnButtonCloseClick()
	{
		if (actionClose != null)
		{
			actionClose();
		}
		gameObject.SetActive(false);
	}
}
