using System;

namespace FenteLio
{
	/// <summary>
	/// Outcome of one care action: the heart and the cared-for value (temperature, water...)
	/// before and after. result_type 3 also plays the power effect.
	/// </summary>
	[Serializable]
	public class RearResultInfo
	{
		public int result_type;	// 結果種別
		public int heart_from;	// ハート(前)
		public int heart_to;	// ハート(後)
		public int target_from;	// 対象値(前)
		public int target_to;	// 対象値(後)
	}
}
