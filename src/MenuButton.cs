/*
 * Toggles a sliding menu. MenuHandler passes the current isShow to ShowOrHide, which tweens the
 * panel from the old state and then stores the inverse of its argument. When open, it plays a tap
 * sound; on the active my page, with a planter target_type above 1, it also plays the pot's look
 * animation and voice, or the un-look animation when closing. The new state goes to unityAction,
 * and the toggles recheck their new flag.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuButton : MonoBehaviour {
    public RectTransform menu;
    public float interval = 0.25f;
    public bool isShow;
    public UnityEngine.Events.UnityAction<bool> unityAction;
    public Button back;
    public MenuToggles menuToggles;
    private bool isFirstLoad;

    void OnEnable() {
        if (isFirstLoad) {
            isFirstLoad = !isFirstLoad;
            return;
        }

        if(isShow)
        {
          
        }
    }

    public void ShowOrHide(bool is_show) {
        Debug.Log("isShow:" + isShow);

        // Uses isShow before it is reassigned: false tweens to -550, true to 0.
        menu.DOAnchorPosX(isShow ? 0 : -550, interval);
        isShow = !is_show;

        back.gameObject.SetActive(isShow);

        if (isShow) {
            //タップ音、入れていいです
            FenteLio.MyPage.GetInstance().PlaySEVoice(FenteLio.SESound.SE_009.ToString());
        }

		var mypage = FenteLio.MyPage.GetInstance ().GetPage<common.mypage.mypage.MyPage> ();
		if (mypage.gameObject.activeInHierarchy) {
            if (isShow)
            {
                if(FenteLio.MyPage.GetInstance().GetCurrentPlanter().target_type > 1)
                {
                    FenteLio.MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.PlayLookMenu();
                    FenteLio.MyPage.GetInstance().PlayVoiceByAction(FenteLio.CharacterAcitonType.LookMenu, true);
                }
                
            }
            else
            {
                if(FenteLio.MyPage.GetInstance().GetCurrentPlanter().target_type > 1)
                    FenteLio.MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.PlayUnLookMenu();
            }

		}

        if (unityAction != null) {
            unityAction.Invoke (isShow);
        }
    
            
        menuToggles.CheckNewFlag ();
    }

    public void MenuHandler() {
        ShowOrHide(isShow);
    }

}
