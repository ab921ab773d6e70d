using System;

/// <summary>
/// ミッションリストJSON
/// </summary>
[Serializable]
public class MissionJson
{
    /// <summary>
    /// ミッションリストデータ
    /// </summary>
    public MissionData[] data;

    /// <summary>
    /// リストデータ
    /// </summary>
    [Serializable]
    public class MissionData : BaseData
    {
        /// <summary>
        /// ミッション名称
        /// </summary>
        public string name;
        /// <summary>
        /// イメージリソース
        /// </summary>
        public string image_resource;
        /// <summary>
        /// 難易度
        /// </summary>
        public int difficulty;
        /// <summary>
        /// 報酬種別
        /// </summary>
        public int reward_type;
        /// <summary>
        /// 報酬id
        /// </summary>
        public int reward_id;
        /// <summary>
        /// 個数
        /// </summary>
        public int num;
        /// <summary>
        /// 実施条件ｘｘｘ
        /// </summary>
        public int mission_type;
        /// <summary>
        /// アクション種別
        /// </summary>
        public int action_type;
        /// <summary>
        /// 評価値
        /// </summary>
        public int value;
    }
}
