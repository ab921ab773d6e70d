using System;

/// <summary>
/// One planter. target_type is 0 for an empty planter, else 1 seed, 2 seedling, 3 flower;
/// status is 0 healthy, 1 ill, 2 asleep; heart runs from 0 to 100; the times are Unix seconds.
/// </summary>
[Serializable]
public class PlanterInfo : BaseData
{
    public int target_type;         // 植物の種別
    public int target_id;           // 植物のID
    public int status;              // 状態
    public int heart;               // ハート
    public int color;               // プランターの色
    public int m_soil_id;           // 土ID
    public int temperature;         // 温度
    public int water;               // 水分
    public int water_time;          // 水やり日時
    public int sleep_time;          // 睡眠日時
    public int transplant_time;     // 植え替え日時
}
