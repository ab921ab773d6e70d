/*
 * Wraps a list of seeding entries; SeedingData adds nothing to BaseSeedSeedingFlowerData.
 */
using System.Collections.Generic;

[System.Serializable]
public class SeedingJson
{
    public List<SeedingData> data;

    [System.Serializable]
    public class SeedingData : BaseSeedSeedingFlowerData
    {
    }
}
