using System;

namespace FenteLio
{
	/// <summary>
	/// One owned voice, illustration or animation: id is its master-data id, get_at the Unix time
	/// it was obtained.
	/// </summary>
	[Serializable]
	public class MemorialData : BaseData
	{
		public int get_at;	// 取得日時
	}
}
