using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FenteLio;

/// <summary>
/// Base of the pages that MyPage shows. btn_back runs action_back, then goes back through MyPage.
/// </summary>
public class BasePage : MonoBehaviour
{
	public Button btn_back;

	/// <summary>
	/// Run on back; MyPage clears it each time the page is shown.
	/// </summary>
	public UnityAction action_back;

	/// <summary>
	/// Set by MyPage when the page is built: opening it hides the pages beneath.
	/// </summary>
	public bool isClosePrepageOnOpen;

	protected virtual void Awake()
	{
		if (btn_back != null)
		{
			btn_back.onClick.AddListener(OnBackClick);
		}
	}

	private void OnBackClick()
	{
		// Back buttons play SE_003, as the menu back handlers do.
		SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_003.ToString());
		if (action_back != null)
		{
			action_back();
		}
		SingleMonoBehaviour<MyPage>.GetInstance().Back(this, false);
	}

	protected virtual void DisableButton(Button btn)
	{
		btn.interactable = false;
	}

	protected virtual void EnableButton(Button btn)
	{
		btn.interactable = true;
	}
}
