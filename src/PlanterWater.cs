/*
 * Estimates the current planter's water level from its last watering time, and reports it once at
 * Start and then about once a second.
 */
using UnityEngine;
using FenteLio;  
using UnityEngine.Events;

public class PlanterWater : MonoBehaviour
{
    public const int SECONDS = 1800;
    public const int POINT = 5;
    public const int MIN_POINT = 10;
    PlanterInfo planterInfo;
    public UnityAction<int> sendWater;
    public UnityAction<int> updateWater;
    private float currentTime;

    int GetReduceWater()
    {
        // Integer division takes off 5 points per whole 1800 seconds elapsed; for example, 4000
        // seconds gives 4000 / 1800 = 2, so 10 points.
        return (TimeUtil.GetCurrentServerTimeStamp() - planterInfo.water_time) / SECONDS * POINT;
    }

    public int GetWater()
    {
        planterInfo = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];
        int water = planterInfo.water - GetReduceWater();
        // The result never drops below 10, however long ago the planter was watered.
        if(water < MIN_POINT)
        {
            water = MIN_POINT;
        }
        return water;
    }

    void Start()
    {
        if (updateWater != null)
        {
            updateWater(GetWater());
        }
    }

    void Update()
    {
        currentTime += Time.deltaTime;
        if(currentTime > 1f)
        {
            currentTime = 0;
            SendWater();
        }
    }

    void SendWater()
    {
        if (sendWater != null)
        {
            sendWater(GetWater());
        }
    }
}
