using System;

namespace FenteLio
{
	/// <summary>
	/// The account: sol is the coin balance; the times are Unix seconds.
	/// </summary>
	[Serializable]
	public class Player
	{
		public string name;				// プレイヤー名
		public int sol;					// 所持SOL
		public string p_code;			// プレイヤーコード
		public string device_id;		// デバイスID
		public string migration_code;	// 引継ぎコード
		public int code_end_at;			// 引継ぎコード有効期限
		public int created_at;			// 登録日時
	}
}
