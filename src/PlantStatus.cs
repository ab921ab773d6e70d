/*
 * Binds the current planter's data to the header's status widgets and chains its end animation.
 * SetData fills the clock, heart and temperature, and routes PlanterWater's periodic value into
 * the water slider. PlayEndAnim plays the heart first, then the clock, then calls playComplete.
 */
using UnityEngine;
using DG.Tweening;
using FenteLio;
using UnityEngine.Events;

public class PlantStatus : MonoBehaviour
{
    public TimeBase timeBase;
    public TextSlider water;
    public TextSlider temperature;
    public Heart heart;
    PlanterInfo planterInfo;
    public PlanterWater planterWater;
    public UnityAction playComplete;

    public void SetData()
    {
        // Reads, on each call, the planter indexed by the player's current plant id from the
        // shared model.
        planterInfo = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];
        timeBase.Show(planterInfo);
        heart.HeartValue = planterInfo.heart;
        if (null != planterWater)
        {
            planterWater.sendWater = (int value) =>
            {
                water.SetValue(value);
            };
        }
        temperature.SetValue(planterInfo.temperature);
    }

    public void SetHeart(bool isShow)
    {
        heart.SetHeart(isShow);
    }

    public void PlayEndAnim()
    {
        planterInfo = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];
        // The callbacks are assigned, not added, so each call replaces any earlier chain.
        heart.playHeartComplete = () =>
        {
            timeBase.playTimeBaseComplete = () =>
            {
                if (playComplete != null)
                {
                    playComplete();
                }
            };
            timeBase.PlayValue(planterInfo);
        };
        heart.PlayValue(planterInfo.heart);
    }
}
