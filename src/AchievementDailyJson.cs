using CSV;
using System;
using UnityEngine;

/// <summary>
/// 実績リストJSON .
/// </summary>
[Serializable]
public class AchievementDailyJson
{
    /// <summary>
    /// Rows deserialize as AchievementJson.AchievementData, not the nested AchievementDailyData;
    /// JsonUtility leaves target_type and target_id at 0 when a daily row lacks them.
    /// </summary>
    public AchievementJson.AchievementData[] data = null;

    /// <summary>
    /// リストデータ.
    /// </summary>
    [Serializable]
    public class AchievementDailyData : BaseData
    {
        /// <summary>
        /// 実績名称.
        /// </summary>
        public string name;
        /// <summary>
        /// 実績説明.
        /// </summary>
        public string description;
        /// <summary>
        /// 必要リソースタイプ.
        /// </summary>
        public int need_resource_type;
        /// <summary>
        /// 必要リソース数.
        /// </summary>
        public int need_resource_num;
        /// <summary>
        /// 報酬アイテムID.
        /// </summary>
        public int reward_item_id;
        /// <summary>
        /// 報酬アイテム数
        /// </summary>
        public int reward_item_num;
        /// <summary>
        /// 開始時間.
        /// </summary>
        public int start_at;
        /// <summary>
        /// 終了時間.
        /// </summary>
        public int end_at;
    }
}
