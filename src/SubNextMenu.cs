/*
 * Second page of the sub menu: adds a tap sound to each listed button on wake and opens one of
 * five fixed pages for ids 0 to 4. Id 5 reactivates the sub menu and hides this panel. Back plays
 * a sound and runs unityAction, which MenuContainer uses to return to the main menu and clear
 * toggle 2.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SubNextMenu : MonoBehaviour {
    public SubMenu subMenu;
    public UnityEngine.Events.UnityAction unityAction;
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

	public void MenuButtonItemHandler(int id) {
        switch (id) {
	        case 0:
	            FenteLio.MyPage.GetInstance().ShowPage<FenteLio.Rule>(false);
	            break;
			case 1:
				FenteLio.MyPage.GetInstance().ShowPage<FenteLio.Sct>(false);
				break;
	        case 2:
	            FenteLio.MyPage.GetInstance().ShowPage<FenteLio.Settlement>(false);
	            break;
	        case 3:
	            FenteLio.MyPage.GetInstance().ShowPage<FenteLio.Credit>(false);
	            break;
		    case 4:
		        FenteLio.MyPage.GetInstance().ShowPage<FenteLio.Privacypolicy>(false);
				break;
			case 5:
				subMenu.gameObject.SetActive(true);
				gameObject.SetActive(false);
				break;
	    }
    }

	public void BackHandler() {
        FenteLio.MyPage.GetInstance().PlaySEVoice(FenteLio.SESound.SE_003.ToString());

		if (unityAction != null) {
            unityAction.Invoke ();
        }
    }
}
