/*
 * Handles the four menu toggles and a new-mission marker. The marker shows while the server
 * mission mark exceeds the value saved in PlayerPrefs, checked on enable and on request. Opening
 * achievements (id 1) saves the current mark, so the marker clears at the next check. Ids 2 and 3
 * report true or false to unityAction.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuToggles : MonoBehaviour
{
    public UnityEngine.Events.UnityAction<bool> unityAction;
    public List<Toggle> togglelist;
    private const string ACHIEVEMENT = "ACHIEVEMENT";
    public GameObject newFlag;

    public void CheckNewFlag() {
        SetNewFlag ();
    }

    void OnEnable() {
        SetNewFlag ();
    }

    void SetNewFlag() {
        // A missing key reads as 0, so any positive mark shows the marker on first run.
        newFlag.SetActive ( FenteLio.Model.GetInstance.SYSTEM_INFO.mark.mission > PlayerPrefs.GetInt (ACHIEVEMENT, 0));
    }

    public void ToggleHandler(int id) {
   
            FenteLio.MyPage.GetInstance().PlaySEVoice(FenteLio.SESound.SE_002.ToString());
           
            switch (id) {
            case 0:
                FenteLio.MyPage.GetInstance().ShowPage<Profile>(false);
                break;
            case 1:
			PlayerPrefs.SetInt (ACHIEVEMENT, FenteLio.Model.GetInstance.SYSTEM_INFO.mark.mission);
			FenteLio.MyPage.GetInstance().ShowPage<FenteLio.Achievement>(false);
                break;
            case 2:
                if (unityAction != null) {
                    unityAction.Invoke (true);
                }
                break;
            case 3:
                if (unityAction != null) {
                    unityAction.Invoke (false);
                }
                break;
            default:
                break;
            }
    }
}
