using System;
using System.Collections.Generic;

/// <summary>
/// アニメリストJSON
/// </summary>
[Serializable]
public class AnimationJson
{
    public AnimationData[] data;

    /// <summary>
    /// One animation of the plants that target_id lists ("12|15"). action_type is the
    /// CharacterAcitonType it plays for; animation_id picks the plant's bundle (seed 3 with
    /// animation 2 is "seed_3_2") and sub_animation_id lists its sub-animations ("1|2").
    /// </summary>
    [Serializable]
    public class AnimationData : BaseData
    {
        public int target_type;         // 目標種別 1種、2たね、3花
        public string target_id;        // 目標ID
        public int action_type;         // アクション種別
        public string name;             // 名称
        public string description;      // 説明文
        public string memo;             // メモ
        public int rarity;              // レアリティ
        public int is_memorial;         // メモリアルフラグ
        public string assetbundle;      // AssetBundle名
        public int animation_id;        // アニメID
        public string sub_animation_id; // サブアニメID
        public int loop_mode;           // ループ種別
        public int loop_count;          // ループ回数
        public int get_at;              // 取得日時

        /// <summary>
        /// Steps of the sub-animation being played, grouped by order_id; built at run time by
        /// AnimationController, not read from the table.
        /// </summary>
        public List<List<AnimationDetailJson.AnimationDetailData>> orderedDetails;
    }
}
