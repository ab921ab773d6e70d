using System;
using System.Collections.Generic;

/// <summary>
/// 花リストJSON
/// </summary>
[Serializable]
public class FlowerJson
{
    /// <summary>
    /// A List, so GetDictionary's List overload throws on a repeated flower id.
    /// </summary>
    public List<FlowerData> data = null;

    /// <summary>
    /// リストデータ
    /// </summary>
    [Serializable]
    public class FlowerData : BaseSeedSeedingFlowerData
    {
    }
}
