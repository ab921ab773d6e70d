/*
 * Attaches a tap sound to every child Button, inactive ones included, on wake, and routes menu
 * item ids to pages. Id 0 calls ShowOrHide(true), which leaves isShow false and the back button
 * off, then opens the page named by the item's path. Ids 1 to 4 open fixed pages, and id 4 also
 * calls Goto(0) on the shop page.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 一つ一つのメニューボタンをタップしてると、影響を与える可能性がある。
/// 重複したタップを避けるため、もう一つScript作成して、コントロールしていく。
/// </summary>
public class Menu : MonoBehaviour
{
    public MenuButtonItem menuButtonItem;
    public MenuButton menuButton;
   
    void Awake () {
        Button[] btns = GetComponentsInChildren<Button> (true);
        for (int i = 0; i < btns.Length; i++) {
			btns[i].onClick.AddListener (delegate {
				FenteLio.MyPage.GetInstance().PlaySEVoice(FenteLio.SESound.SE_002.ToString());
            });
        }
    }

    public void MenuButtonItemHandler(int id) {
        switch (id) {
        case 0:

            menuButton.ShowOrHide (true);
            FenteLio.MyPage.GetInstance().ShowPageByName (string.Format("{0}", menuButtonItem.path), false);
                break;
            case 1:
                FenteLio.MyPage.GetInstance().ShowPage<FenteLio.DepotTop>(false);
                break;
            case 2:
			    FenteLio.MyPage.GetInstance().ShowPage<FenteLio.Memorial>(false);
                break;
            case 3:
                FenteLio.MyPage.GetInstance().ShowPage<FenteLio.Coconet>(false);
                break;
            case 4:
                FenteLio.MyPage.GetInstance().ShowPage<FenteLio.Shop>(false).Goto(0);
                break;
        }
    }
}
