using System;

namespace FenteLio
{
	/// <summary>
	/// Body of charge/update_coin (PurchaseLogic): the store's receipt of a purchase.
	/// </summary>
	[Serializable]
	public class UpdatePurchaseData
	{
		public string currency;		// 通貨
		public string signed_data;	// 署名対象データ
		public string signature;	// 署名
		public string receipt;		// レシート
		public string product_id;	// 商品ID
	}
}
