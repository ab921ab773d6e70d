/*
 * Opens the history dialog when pressed, and shows the dialog's history icon on its child "Icon"
 * image.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteLio;

public class LogButton : MonoBehaviour
{
	Image mIcon;
	bool mNeedUpdate;

	void Awake()
	{
		mIcon = this.transform.FindChild("Icon").GetComponent<Image>();
		mIcon.transform.localScale = Vector3.one;
	}

	public void SetIcon()
	{
		// Only sets a flag; the next Update applies the sprite once and then clears the flag.
		mNeedUpdate = true;
	}

	void Update()
	{
		if(mNeedUpdate)
		{
			mIcon.sprite = MyPage.GetInstance().GetDialog<HistoryDialog>().GetHistoryIcon();
			mIcon.SetNativeSize();
			mNeedUpdate = false;
		}
	}

    public void LogHandler()
    {
        Debug.Log("Log");
        HistoryDialog dialog = MyPage.GetInstance().ShowDialog<HistoryDialog>();
        dialog.InitHistory();
    }
}
