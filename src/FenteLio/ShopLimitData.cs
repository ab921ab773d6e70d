/*
 * Serializable count of exchanges already made for one limited-shop ID.
 */
using System;

namespace FenteLio
{
	[Serializable]
	public class ShopLimitData : BaseData
	{
		public int m_exchange_id;		//限定ショップID
		public int num;					//交換済み数
	}
}
