using System;

/// <summary>
/// コーム進化リストJSON
/// </summary>
[Serializable]
public class CormJson
{
    /// <summary>
    /// コーム進化リストデータ
    /// </summary>
	public CormData[] data;

    /// <summary>
    /// リストデータ
    /// </summary>
	[Serializable]
	public class CormData : BaseData
	{
        /// <summary>
        /// 称号  
        /// </summary>
		public string title;
        /// <summary>
        /// 待ち時間  
        /// </summary>
        public int waiting_time;
        /// <summary>
        /// 必要数 
        /// </summary>
		public int num;
        /// <summary>
        /// 認可日時   
        /// </summary>
        public int get_at;
    }
}
