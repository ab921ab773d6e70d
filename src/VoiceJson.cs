/// <summary>
/// Wraps voice entries tied to a flower id and to a target type and a string target id. Each also
/// holds a name, tips, rarity, integer flags for sound effect, music and memorial, an action type,
/// description, asset bundle name and get_at.
/// </summary>
[System.Serializable]
public class VoiceJson {
    public VoiceData[] data;

    [System.Serializable]
    public class VoiceData : BaseData {
        public int m_flower_id;
        public int target_type;
        public string target_id;
        public string name;
        public string tips;
        public int rarity;
        public int is_se;
        public int is_bgm;
        public int is_memorial;
        public int action_type;
        public string description;
        public string assetbundle_name;
        public int get_at;
    }
}
