using System;

namespace FenteLio
{
	/// <summary>
	/// Progress of the player. CurrentPlantID is the index into planter_list of the planter on
	/// the home page; the client sets it when a carousel slot is chosen.
	/// </summary>
	[Serializable]
	public class PlayerInfo
	{
		public int CurrentPlantID;		// 表示中のプランター(planter_listの添字)
		public int ap;					// AP
		public int last_use_ap_at;		// 最後にAPを使った日時
		public int bed_lv;				// 苗床レベル
		public int planter_lv;			// プランターレベル
		public int rear_days;			// 飼育日数
		public int rear_num;			// 飼育回数
	}
}
