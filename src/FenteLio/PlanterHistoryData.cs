using System;

namespace FenteLio
{
	/// <summary>
	/// Serializable record of one planter's theme, accessory and rarity.
	/// </summary>
	[Serializable]
	public class PlanterHistoryData
	{		
		public int pl_id;    // プランターID
		public int t_type;   // テーマ種類
		public int t_id;     // テーマID
		public int a_type;   // アクセサリ種類
		public int a_value;  // アクセサリ値
		public int r_type;   // レアリティ

	}

}
