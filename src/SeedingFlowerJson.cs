/// <summary>
/// Holds rows that link a seeding id to a flower id with an integer probability, on top of
/// BaseData.
/// </summary>
[System.Serializable]
public class SeedingFlowerJson {
    public SeedingFlowerData[] data;

    [System.Serializable]
    public class SeedingFlowerData : BaseData {
        public int m_seeding_id;
        public int m_flower_id;
        public int probability;
    }
}
