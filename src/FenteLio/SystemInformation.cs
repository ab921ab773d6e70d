using System;

namespace FenteLio
{
	/// <summary>
	/// system_info of a reply: the server clock (Unix seconds) and the badge counters.
	/// </summary>
	[Serializable]
	public class SystemInformation
	{
		public MarkInfo mark;		// バッジ
		public int current_time;	// サーバー時刻
	}

	/// <summary>
	/// Counters that grow when there is something new; the client keeps the last seen value and
	/// shows a badge while the server's is higher.
	/// </summary>
	[Serializable]
	public class MarkInfo
	{
		public int mission;			// ミッション
		public int mypage_change;	// マイページ切替
	}
}
