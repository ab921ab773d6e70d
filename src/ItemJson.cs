using System;

/// <summary>
/// アイテムリストJSON
/// </summary>
[Serializable]
public class ItemJson
{
    /// <summary>
    /// アイテムリストデータ
    /// </summary>
	public ItemData[] data;

    /// <summary>
    /// リストデータ
    /// </summary>
	[Serializable]
	public class ItemData : BaseData
	{
        /// <summary>
        /// アイテム名称
        /// </summary>
		public string name;
        /// <summary>
        /// 工賃 
        /// </summary>
        public int price;
        /// <summary>
        /// 説明文
        /// </summary>
		public string description;
        /// <summary>
        /// イメージリソース
        /// </summary>
		public string image_resource;
        /// <summary>
        /// 個数
        /// </summary>
		public int num;
	}
}
