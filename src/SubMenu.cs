/*
 * Adds a tap sound to each listed button on wake and routes sub menu ids. Id 0 opens the page at
 * the item's path, and 1 and 2 open fixed pages. Id 3 composes a support mail with the player's
 * name and code, a fixed version string, the device model and OS. Id 4 swaps this panel for the
 * sub next menu. Back plays a sound and runs unityAction.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 一つ一つのメニューボタンをタップしてると、影響を与える可能性がある。
/// 重複したタップを避けるため、もう一つScript作成して、コントロールしていく。
/// </summary>
public class SubMenu : MonoBehaviour
{
	public UnityEngine.Events.UnityAction unityAction;
	public MenuButtonItem menuButtonItem;
	public SubNextMenu subNextMenu;
	public List<Button> buttonList;

	void Awake()
	{
		for (int i = 0; i < buttonList.Count; i++)
		{
			buttonList[i].onClick.AddListener(delegate {
				FenteLio.MyPage.GetInstance().PlaySEVoice(FenteLio.SESound.SE_002.ToString());
			});
		}
	}

	public void MenuButtonItemHandler(int id)
	{
		switch (id)
		{
			case 0:
				FenteLio.MyPage.GetInstance().ShowPageByName(string.Format("{0}", menuButtonItem.path), false);
				break;
			case 1:
				FenteLio.MyPage.GetInstance().ShowPage<FenteLio.Notice>(false);
				break;
			case 2:
				FenteLio.MyPage.GetInstance().ShowPage<FenteLio.Qa>(false);
				break;
			case 3:
				FenteLio.Player player = FenteLio.Model.GetInstance.UPDATE_INFO.player;

                // Subject and body are URI-escaped before they are passed to Send.
                new SendMail().Send("info@support-mail.example", System.Uri.EscapeDataString("【お問い合わせ】"), System.Uri.EscapeDataString(string.Format("\r\n------\r\n下記の情報は消さずにメール送信してください。\r\n・ユーザー名:{0}\r\n・ユーザーID:{1}\r\n・アプリバージョン:ver {2}\r\n・端末機種情報:{3}\r\n・OS情報:{4}", player.name, player.p_code, "1.0.1", SystemInfo.deviceModel, SystemInfo.operatingSystem)));
				break;
			case 4:
				subNextMenu.gameObject.SetActive(true);
				gameObject.SetActive(false);
				break;
		}
	}

	public void BackHandler()
	{
		FenteLio.MyPage.GetInstance().PlaySEVoice(FenteLio.SESound.SE_003.ToString());

		if (unityAction != null)
		{
			unityAction.Invoke();
		}
	}
}
