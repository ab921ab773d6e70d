using System;
using System.Collections.Generic;

namespace FenteLio
{
	/// <summary>
	/// The player's whole state (update_info of a reply). The three memorial lists start empty
	/// because MyPage.MemorialToServer adds to them before any reply has carried them.
	/// </summary>
	[Serializable]
	public class UpdateInformation
	{
		public Player player;									// プレイヤー
		public PlayerInfo player_info;							// プレイヤー情報
		public List<PlanterInfo> planter_list;					// プランター
		public List<SeedBedInfo> seedbed_list;					// 苗床
		public WaterInfo player_basicwater;						// 所持している水
		public ParameterData parameters;						// サーバーパラメータ
		public List<MemorialData> player_voice_list = new List<MemorialData>();		// 取得済みボイス
		public List<MemorialData> player_illust_list = new List<MemorialData>();	// 取得済みイラスト
		public List<MemorialData> player_animation_list = new List<MemorialData>();	// 取得済みアニメ
		public List<PlayerMemorialInfo> player_memorials;		// 取得済み品種
		public AdBonusNum ad_bonus_num;							// 広告ボーナス
		public List<AchievementDaily> achievement_list;			// 実績
		public List<AchievementDaily> achievement_daily_list;	// デイリー実績
		public List<ItemInfo> player_items;						// 所持アイテム
		public List<FriendData> friend_list;					// フレンド
		public List<PlanterHistoryData> planter_history_list;	// 飼育履歴
		public List<ShopLimitData> player_shop_limit;			// 限定ショップ交換数
		public List<DepotData> player_depot_list;				// 倉庫
		public List<InformationData> information_list;			// お知らせ
		public EventIllutList player_event_illust_list;			// 配布済みイベント
		public int open_soil_id;								// 解放済みの土ID
	}
}
