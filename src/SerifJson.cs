/*
 * Wraps a list of dialogue lines, each with a group id, a float time and the text.
 */
using System.Collections.Generic;

[System.Serializable]
public class SerifJson {
    public List<SerifData> data;

    [System.Serializable]
    public class SerifData : BaseData {
        public int serif_group_id;
        public float time;
        public string serif;
    }
}
