using System;

/// <summary>
/// コーム進化種リストJSON
/// </summary>
[Serializable]
public class CormSeedJson
{
    /// <summary>
    /// コーム進化種リストデータ
    /// </summary>
	public CormSeedData[] data;

    /// <summary>
    /// リストデータ
    /// </summary>
    [Serializable]
	public class CormSeedData : BaseData
	{
        /// <summary>
        /// 種ID .
        /// </summary>
		public int m_seed_id;
        /// <summary>
        /// たね種ID .
        /// </summary>
        public int m_seeding_id;
        /// <summary>
        /// 排出確率.
        /// </summary>
		public int probability;
	}
}
