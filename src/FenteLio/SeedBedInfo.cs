using System;

namespace FenteLio
{
	/// <summary>
	/// One seed-bed slot; status is -1 locked, 0 empty, 1 a corm (bed), 2 a seed (bed_seed).
	/// </summary>
	[Serializable]
	public class SeedBedInfo : BaseData
	{
		public int bed;			// 球根ID
		public int bed_seed;	// 種ID
		public int index;		// 位置
		public int time;		// 完了日時
		public int status;		// 状態
	}
}
