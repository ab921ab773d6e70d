using System;

/// <summary>
/// 図鑑JSON
/// </summary>
[Serializable]
public class IllustrationJson
{
    /// <summary>
    /// 図鑑リストデータ
    /// </summary>
	public IllustrationData[] data;


    /// <summary>
    /// リストデータ
    /// </summary>
    [Serializable]
	public class IllustrationData : BaseData
	{
        /// <summary>
        /// 目標種別  1種、2たね、3花
        /// </summary>
		public int target_type;
        /// <summary>
        /// 目標ID 
        /// </summary>
        public string target_id;
        /// <summary>
        /// 名称
        /// </summary>
		public string name;
        /// <summary>
        /// 説明文
        /// </summary>
        public string tips;
        /// <summary>
        /// レアリティ
        /// </summary>
        public int rarity;
        /// <summary>
        /// アクション種別
        /// </summary>
        public int action_type;
        /// <summary>
        /// ホワイトアウトフラグ
        /// </summary>
        public int whiteout;
        /// <summary>
        /// ボイスＩＤ
        /// </summary>
        public string voice_id;
        /// <summary>
        /// 説明文
        /// </summary>
        public string description;
        /// <summary>
        /// 画像AssetBundle名 
        /// </summary>
        public string assetbundle_name;
        /// <summary>
        /// メモリアル記念ボイスフラグ
        /// </summary>
        public int is_memorial;
        /// <summary>
        /// 演出フラグ
        /// </summary>
        public int is_effect;
        /// <summary>
        /// セリフグループＩＤ
        /// </summary>
        public int serif_group_id;

        /// <summary>
        /// 認可日時   
        /// </summary>
        public int get_at;
    }
    
}
