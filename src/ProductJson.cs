using System;

/// <summary>
/// 通販リストJSON
/// </summary>
[Serializable]
public class ProductJson
{
    /// <summary>
    /// 通販リストデータ
    /// </summary>
    public ProductData[] data;

    /// <summary>
    /// リストデータ
    /// </summary>
    [Serializable]
    public class ProductData : BaseData
    {
        /// <summary>
        /// プロダクトＩＤ
        /// </summary>
        public string product_id;
        /// <summary>
        /// プラットフォーム種別
        /// </summary>
        public int platform_type;
        /// <summary>
        /// プラットフォーム名）
        /// </summary>
        public string platform_name;
        /// <summary>
        /// 商品名称
        /// </summary>
        public string name;
        /// <summary>
        /// 商品説明
        /// </summary>
        public string description;
        /// <summary>
        /// 画像リソース名
        /// </summary>
        public string image_resouce_name;
        /// <summary>
        /// 購入コイン
        /// </summary>
        public int coin;
        /// <summary>
        /// フリーコイン
        /// </summary>
        public int free_coin;
        /// <summary>
        /// 顧客表示価格（税込み日本円)
        /// </summary>
        public int jpy_amount;
    }
}
