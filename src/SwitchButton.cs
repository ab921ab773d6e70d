/*
 * Shows a New badge while the server's mypage_change mark is greater than the value last stored on
 * the device. Pressing the button stores the current mark, plays a sound, opens the carousel page
 * and hides the badge.
 */
using UnityEngine;
using FenteLio;

public class SwitchButton : MonoBehaviour {

    private const string MYPAGE_CHANGE = "MYPAGE_CHANGE";
    public GameObject newFlag;

    private void Awake()
    {
        if(null == newFlag) {
            // When no badge is assigned, a child named New is used instead.
            newFlag = transform.FindChild("New").gameObject;
        }
    }

    public void CheckNewFlag()
    {
        SetNewFlag();
    }

    private void OnEnable()
    {
        SetNewFlag();
    }

    public void SwitchHandler()
    {
        PlayerPrefs.SetInt(MYPAGE_CHANGE, Model.GetInstance.SYSTEM_INFO.mark.mypage_change);
        MyPage.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
        MyPage.GetInstance().ShowPage<CarouselUI>(false);
        newFlag.SetActive(false);
    }

    private void SetNewFlag()
    {
        if (null == newFlag) {
            newFlag = transform.FindChild("New").gameObject;
        }
        // Nothing is stored at first, so the default of 0 means any positive mark shows the badge.
        newFlag.SetActive(Model.GetInstance.SYSTEM_INFO.mark.mypage_change > PlayerPrefs.GetInt(MYPAGE_CHANGE, 0));
    }
}
