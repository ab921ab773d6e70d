using System;

namespace FenteLio
{
	/// <summary>
	/// One line of the update notice dialog.
	/// </summary>
	[Serializable]
	public class NoticeInfoData
	{
		public string text;	// 本文
	}
}
