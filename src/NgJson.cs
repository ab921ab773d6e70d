using System;

/// <summary>
/// NGリストJSON
/// </summary>
[Serializable]
public class NgJson
{
    /// <summary>
    /// NGリストデータ
    /// </summary>
	public NgData[] data;

    /// <summary>
    /// リストデータ
    /// </summary>
	[Serializable]
	public class NgData : BaseData
	{
        /// <summary>
        /// 名称
        /// </summary>
		public string name;
	}
}
