using CSV;
using System;
using UnityEngine;

/// <summary>
/// 実績リストJSON .
/// </summary>
[Serializable]
public class AchievementJson
{
    /// <summary>
    /// JsonUtility fills this from the top-level "data" array. AchievementDailyJson also stores its
    /// rows as this type, so field changes here affect both tables.
    /// </summary>
    public AchievementData[] data = null;

    /// <summary>
    /// リストデータ.
    /// </summary>
    [Serializable]
    public class AchievementData : BaseData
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
        /// <summary>
        /// 目標種別.
        /// </summary>
        public int target_type;
        /// <summary>
        /// target_id .
        /// </summary>
        public int target_id;
    }
}
