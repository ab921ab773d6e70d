/// <summary>
/// Wraps tip messages, each with an integer probability.
/// </summary>
[System.Serializable]
public class TipsJson {
    public TipsData[] data;

    [System.Serializable]
    public class TipsData : BaseData {
        public string message;
        public int probability;
    }
}
