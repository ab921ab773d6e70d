using CSV;
using System;

/// <summary>
/// リストデータ基底.
/// </summary>
[Serializable]
public class BaseData
{
    /// <summary>
    /// ID.
    /// </summary>
    [CsvColumn(CanBeNull = true)]
    public int id;
}
