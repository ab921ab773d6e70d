using System;

/// <summary>
/// パラメータリストJSON
/// </summary>
[Serializable]
public class ParameterJson
{
    /// <summary>
    /// パラメータリストデータ
    /// </summary>
    public ParameterData[] data;

    /// <summary>
    /// リストデータ
    /// </summary>
    [Serializable]
    public class ParameterData : BaseData
    {
        /// <summary>
        /// キー名
        /// </summary>
        public string key;

        /// <summary>
        /// 値
        /// </summary>
        public string value;

        /// <summary>
        /// 説明
        /// </summary>
        public string description;
    }
}
