using System;
using System.Collections.Generic;

namespace FenteLio
{
	/// <summary>
	/// Results of the last call that carried them (api_info of a reply).
	/// </summary>
	[Serializable]
	public class ApiInformation
	{
		public RearResultInfo rear_result;				// 飼育結果
		public WaterInfo player_basicwater;				// 売却で得た蜜
		public List<NoticeInfoData> notice_info;		// 更新のお知らせ
		public List<SaleMemorialInfo> memorial_info;	// 出荷で得たメモリアル
		public bool can_charge;							// 購入可能か(月額上限)
	}
}
