/// <summary>
/// Wraps shop rows keyed by target type and level, each with a SOL cost. Every row carries two sets
/// of text: a title and description for the shop list, and a title, description and confirm text
/// for the popup.
/// </summary>
[System.Serializable]
public class ShopOtherJson {
    public ShopOtherData[] data;

    [System.Serializable]
    public class ShopOtherData : BaseData {
        public int target_type;
        public int lv;
        public int need_sol_num;
        public string base_title;
        public string base_description;
        public string popup_title;
        public string popup_description;
        public string popup_confirm;
    }
}
