using System;

namespace FenteLio
{
	/// <summary>
	/// One plant the player has raised (seed, seedling or flower by target_type), with the Unix
	/// time it was first obtained.
	/// </summary>
	[Serializable]
	public class PlayerMemorialInfo
	{
		public int target_type;	// 種別
		public int target_id;	// ID
		public int get_at;		// 取得日時
	}
}
