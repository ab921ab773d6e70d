/*
 * Counts down to the current planter's sleep_time, measured against server time. When time remains
 * it schedules a sleep notification; otherwise it stops at once.
 */
using UnityEngine;
using FenteLio;

public class SleepTime : LeftTime
{
    private PlanterInfo planterInfo;
    public override bool StartTime()
    {
        planterInfo = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];
        remainTime = GetRemainTime();
        if (remainTime <= 0) {
            StopTime();
        }
        else {
            isCountDown = true;
            NotificationExcutor.SetSleep(remainTime);
        }
        // The return value tells callers whether a countdown is now running.
        return isCountDown;
    }

    protected override int GetRemainTime()
    {
        int currentTime = TimeUtil.GetCurrentServerTimeStamp();
        planterInfo = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];
        // For example, sleep_time 1000 and server time 940 give 60. The raw difference, which can
        // be negative, is returned, while remainTime is clamped at 0.
        int count = planterInfo.sleep_time - currentTime;
        remainTime = Mathf.Max(0, count);
        return count;
    }
}
