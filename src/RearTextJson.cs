using System;

/// <summary>
/// 飼育テキストリストJSON
/// </summary>
public class RearTextJson
{
    /// <summary>
    /// 飼育テキストリストデータ
    /// </summary>
    public RearTextData[] data;

    /// <summary>
    /// リストデータ
    /// </summary>
    [Serializable]
    public class RearTextData : BaseData
    {
        /// <summary>
        /// アクション種別
        /// </summary>
        public int action_type;
        /// <summary>
        /// 結果種別
        /// </summary>
        public int result_type;
        /// <summary>
        /// テキスト
        /// </summary>
        public string text;
        /// <summary>
        /// 演出対象タイプ
        /// </summary>
        public int target_type;
        /// <summary>
        /// 演出対象ＩＤ
        /// </summary>
        public int target_id;
    }
}
