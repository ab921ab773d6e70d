using System;

namespace FenteLio
{
	/// <summary>
	/// Owned count of one item.
	/// </summary>
	[Serializable]
	public class ItemInfo
	{
		public int m_item_id;	// アイテムID
		public int num;			// 所持数
	}
}
