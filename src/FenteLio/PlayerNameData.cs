using System;

namespace FenteLio
{
	/// <summary>
	/// Body of signup (SignupLogic).
	/// </summary>
	[Serializable]
	public class PlayerNameData
	{
		public string name;	// プレイヤー名
	}
}
