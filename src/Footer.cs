/*
 * Bottom panel for caring for the current planter: the player picks temperature, water or soil,
 * confirms, and the choice is sent as a rear request. After the server replies, the AP animation
 * runs, the scroll button closes and a mode-specific animation plays, then a result dialog, then
 * the plant status animation, which restores the panel. currentID, set by the switch effect,
 * selects both the value source and the request mode, and currentMode carries the mode through the
 * callback chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using FenteLio;

public class Footer : MonoBehaviour {
    public UnityAction updateData;
    public Button ok;
    public TextScrollSlider waterTextScrollSlider;
    public TextScrollSlider temperatureTextScrollSlider;
    public SoilList soilList;
    public PlanterRearLogic planterRearLogic;
    public SwitchEffect switchEffect;
    /// <summary>
    /// Index order matches currentID: 0 temperature, 1 water, 2 soil; filled in Start.
    /// </summary>
    List<IGetValueable> valueableList;
    public CanvasGroup canvasGroup;
    int currentID;
    PlanterInfo planterInfo;
    public PlanterWater planterWater;
    public Button scrollButton;
    public Image scrollButtonBg;
    public Image soil;
    public RainEffect rainEffect;
    public ShareButton shareButton;
    public PlantStatus plantStatus;
    int currentMode;
    public Ap ap;
    public ScrollButton sb;
    public Image bg;

    public CanvasGroup container;

    public Animator power;

    public Button menuBtn;

    void Start() {
        valueableList = new List<IGetValueable>();
        valueableList.Add(temperatureTextScrollSlider);
        valueableList.Add(waterTextScrollSlider);
        valueableList.Add(soilList);

        // Each switch re-runs CheckSoil so the confirm button reflects the newly selected mode.
        switchEffect.checkCurrentID = (int id) =>  {
            currentID = id;
            CheckSoil();
        };

        if (planterWater != null) {
            // Water changes reported by the planter are pushed straight into the water slider.
            planterWater.updateWater = (int value) => {
                waterTextScrollSlider.SetValue(value);
            };
        }

        sb = scrollButton.GetComponent<ScrollButton>();
    }

    /// <summary>
    /// Disabled look: scroll button off, background grey 200/200/200 and container at half alpha.
    /// </summary>
    public void SetInteractive(bool isInteractive) {
        if(isInteractive) {
            scrollButton.interactable = true;
            bg.color = Color.white;
            container.alpha = 1;
        } else {
            scrollButton.interactable = false;
            bg.color = new Color32(200, 200, 200, 255);
            container.alpha = 0.5f;
        }
    }

    public void SetMenuEnable(bool isEnable) {
        // The menu button is shown when isEnable is false and hidden when it is true.
        menuBtn.gameObject.SetActive(!isEnable);
    }

    private void CheckSoil() {
        // Only the soil mode (currentID 2) can block confirming; temperature and water always
        // allow it.
        if (currentID != 2) {
            ok.interactable = true;
        } else {
            var planterInfo = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];

            // 進化前（種（芽）、小ウェヌス）
            if(planterInfo.m_soil_id == 0 && planterInfo.target_type == 1) {
                ok.interactable = true;
            } else {
                ok.interactable = false;
                soilList.EnableOrDisable();
            }
        }
    }

    public void UpdateData() {
        planterInfo = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];
        temperatureTextScrollSlider.SetValue(planterInfo.temperature);
        if (planterWater != null) waterTextScrollSlider.SetValue(planterWater.GetWater());
        // The panel is locked when the target type is 0, status is 1 or 2, or the heart is 100 or
        // more; for example heart 100 with status 0 locks it.
        canvasGroup.blocksRaycasts = !(planterInfo.target_type == 0 || planterInfo.status == 1 || planterInfo.status == 2 || planterInfo.heart >= 100);
        canvasGroup.interactable = !(planterInfo.target_type == 0 || planterInfo.status == 1 || planterInfo.status == 2 || planterInfo.heart >= 100);
        SetInteractive(!(planterInfo.target_type == 0 || planterInfo.status == 1 || planterInfo.status == 2 || planterInfo.heart >= 100));
        scrollButtonBg.color = scrollButton.interactable ? Color.white : (Color)new Color32(200, 200, 200, 255);
        // This later assignment decides interactable: it is true whenever any planter exists,
        // while blocksRaycasts keeps the status-based result.
        canvasGroup.interactable = !(Model.GetInstance.UPDATE_INFO.planter_list.Count == 0);
        CheckSoil();
    }

    public void OkOnClickHandler() {
        SendAPI();
    }

    private void SendAPI() {
        Debug.Log("SendAPI");

        // With no AP left, the recovery item dialog opens instead of sending, and the page
        // refreshes after it.
        if(Ap.currentRecovery <= 0) {
            var itemUseDialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<ItemUseDialog>();
            itemUseDialog.ShowPlayRecover(() => {
                SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().UpdateData();
            });
        } else {
            // Notices and input are turned off for the whole animation chain; PlayEndAnim turns
            // interaction back on.
            SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().noticeEnable = false;
            SetInteractive(false);
            SetMenuEnable(false);

            var planterRear = new PlanterRear();
            planterRear.id = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID].id;
            // Mode is currentID plus one: temperature 1, water 2, soil 3, matching the sound cases
            // below and the popup types.
            planterRear.mode = currentID + 1;
            planterRear.value = valueableList[currentID].GetValue();
            planterRearLogic.planterRear = planterRear;

            // Runs after the server accepts the request: the planter is registered with the cache
            // manager, then the AP animation plays before the care animation starts.
            planterRearLogic.complete = () => {
                SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().AddHandle(SingleMonoBehaviour<MyPage>.GetInstance().GetCurrentPlanter().id);

                ap.apAnimComplete = () => {
                    PlayStartAnim();

                    switch(planterRear.mode) {
                        case 1:
                            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_012.ToString());
                            break;
                        case 2:
                            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_011.ToString());
                            break;
                        case 3:
                            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_013.ToString());
                            break;
                    }
                };

                ap.SetApWithServerData();
                // currentMode keeps the sent mode for PlayStartAnim's close callback and for
                // ShowPopup.
                currentMode = planterRear.mode;
            };

            planterRearLogic.SendAPI();
        }
    }

    /// <summary>
    /// Input is blocked for one second before the result dialog opens; closeComplete is cleared so
    /// a later close of the scroll button does not replay this chain.
    /// </summary>
    private IEnumerator _ShowPopup(int type) {
        SingleMonoBehaviour<MyPage>.GetInstance().DisableUIEvent();
        yield return new WaitForSeconds(1);
        SingleMonoBehaviour<MyPage>.GetInstance().EnableUIEvent();

        sb.closeComplete = null;

        var currentPlanterInfo = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];
        var currentRearResult = Model.GetInstance.API_INFO.rear_result;

        var rearResultDialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<RearResultDialog>();


        // Hearts are capped at 100 for display; for example heart_from 95 and heart_to 120 show as
        // 95 to 100.
        int heartFrom = Mathf.Min(100, currentRearResult.heart_from);
        int heartTo = Mathf.Min(100, currentRearResult.heart_to);

        switch (type) {
            case 1:
                rearResultDialog.ShowTemperatur(currentPlanterInfo, heartFrom, heartTo, currentRearResult.target_from, currentRearResult.target_to, currentRearResult.result_type, () => {
                    PlayEndAnim();
                });
                break;
            case 2:
                rearResultDialog.ShowWater(currentPlanterInfo, heartFrom, heartTo, currentRearResult.target_from, currentRearResult.target_to, currentRearResult.result_type, () => {
                    PlayEndAnim();
                });
                break;
            case 3:
                rearResultDialog.ShowSoil(currentPlanterInfo, heartFrom, heartTo, currentRearResult.target_from, currentRearResult.target_to, currentRearResult.result_type, () => {
                    PlayEndAnim();
                });
                // Soil mode also swaps the panel's soil image to the planter's current soil.
                soil.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetSoilSprite(currentPlanterInfo.m_soil_id);
                break;
        }
    }

    public void ShowPopup(int type) {
        StartCoroutine(_ShowPopup(type));
    }

    /// <summary>
    /// The care animation starts only when the scroll button has finished closing: temperature
    /// plays the temperature dialog, water plays the pot's water animation with rain, and soil goes
    /// straight to the result popup.
    /// </summary>
    private void PlayStartAnim() {
        sb = scrollButton.GetComponent<ScrollButton>();
        sb.closeComplete = () => {
            if (currentMode == 1) {
                PlayTemperatureAnim();
            } else if(currentMode == 2) {
                SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.PlayWater(() => {
                    ShowPopup(currentMode);
                    rainEffect.StopAnimation();
                });
               
                rainEffect.PlayAnimation();
            } else {
                ShowPopup(currentMode);
            }
        };

        sb.Close();
    }

    private void PlayTemperatureAnim() {
        var currentRearResult = Model.GetInstance.API_INFO.rear_result;
        TemperatureDialog temperatureDialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<TemperatureDialog>();

        // A falling value (target_from above target_to) plays the temperature-down animation,
        // otherwise up; for example 20 to 18 plays down.
        if (currentRearResult.target_from > currentRearResult.target_to) {
            temperatureDialog.PlayTempDown(TemperatureCompleteHandler);
        } else {
            temperatureDialog.PlayTempUp(TemperatureCompleteHandler);
        }
    }

    private void TemperatureCompleteHandler() {
        ShowPopup(currentMode);
    }

    private void PlayEndAnim() {
        // After the status animation the panel is enabled again, the share button shown and the
        // owner's updateData run; result type 3 also plays the pot's power animation with its
        // sound.
        plantStatus.playComplete = () => {
            Debug.Log("playComplete");
            SetInteractive(true);

            shareButton.Display(true, false);

            if (updateData != null) {
                updateData();
            }

            if(Model.GetInstance.API_INFO.rear_result.result_type == 3) {
                PlayPower();
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_010.ToString());
            }
        };

        plantStatus.PlayEndAnim();
    }

    private void PlayPower() {
        SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.PlayPower();
    }
}
