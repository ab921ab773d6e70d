using System;

namespace FenteLio
{
	/// <summary>
	/// A memorial got by shipping: target_type picks the table (voice, illustration or
	/// animation, as DepotKohaiResult reads it) and target_id the row.
	/// </summary>
	[Serializable]
	public class SaleMemorialInfo
	{
		public int target_type;	// 種別
		public int target_id;	// ID
	}
}
