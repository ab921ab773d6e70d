/// <summary>
/// A deserialization wrapper for an array of entries, each adding a name, price, description and
/// image resource name to BaseData.
/// </summary>
[System.Serializable]
public class SeedSeedingJson {
    public SeedSeedingData[] data;

    [System.Serializable]
    public class SeedSeedingData : BaseData {
        public string name;
        public int price;
        public string description;
        public string image_resource;
    }
}
