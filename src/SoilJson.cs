/// <summary>
/// Wraps soil rows, each with a title, a needed count and an evolution range from evolution_min to
/// evolution_max.
/// </summary>
[System.Serializable]
public class SoilJson {
    public SoilData[] data;

    [System.Serializable]
    public class SoilData : BaseData {
        public string title;
        public int need_num;
        public int evolution_min;
        public int evolution_max;
    }
}
