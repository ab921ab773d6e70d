using CSV;
using System;

/// <summary>
/// 交尾演出JSON .
/// </summary>
[Serializable]
public class CombineAnimationJson
{
    /// <summary>
    /// 交尾演出データリスト .
    /// </summary>
	public CombineAnimationData[] data;

    /// <summary>
    /// ids joins two IDs, e.g. "3_7"; lookup tries both orders, so one row serves both.
    /// </summary>
    [Serializable]
    public class CombineAnimationData : BaseData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public string ids;
        /// <summary>
        /// 交尾種別ＩＤ .
        /// </summary>
        public int animation_id;
    }
}
