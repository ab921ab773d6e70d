/*
 * Wraps a list of seed entries for deserialization; SeedData adds nothing to
 * BaseSeedSeedingFlowerData.
 */
using System.Collections.Generic;

[System.Serializable]
public class SeedJson {
    public List<SeedData> data;

    [System.Serializable]
    public class SeedData : BaseSeedSeedingFlowerData {
    }
}
