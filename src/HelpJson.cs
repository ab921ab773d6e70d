using CSV;
using System;
using System.Collections.Generic;

/// <summary>
/// ヘルプリストJSON
/// </summary>
[Serializable]
public class HelpJson
{
	/// <summary>
	/// Not read from JSON: JsonManager.Awake fills this with CSVManager's help list.
	/// </summary>
	public List<HelpData> data = null;

    /// <summary>
    /// リストデータ
    /// </summary>
    [Serializable]
    public class HelpData : BaseData
    {
        /// <summary>
        /// メニュー名称
        /// </summary>
        [CsvColumn(CanBeNull = true)]
        public string menu_name = null;
        /// <summary>
        /// 説明
        /// </summary>
        [CsvColumn(CanBeNull = true)]
        public string description = null;
    }
}
