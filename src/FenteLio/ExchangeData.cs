using System;

namespace FenteLio
{
	/// <summary>
	/// Body of charge/exchange (ExchangeLogic).
	/// </summary>
	[Serializable]
	public class ExchangeData
	{
		public int m_exchange_id;	// 交換ID
	}
}
