using System;

/// <summary>
/// アニメ演出リストJSON: the steps of one animation bundle, its "&lt;bundle&gt;_json" text asset.
/// </summary>
[Serializable]
public class AnimationDetailJson
{
    public AnimationDetailData[] data;

    /// <summary>
    /// One variant of one step: rows with the same sub_animation_id and order_id are the
    /// variants of a step, picked by percentage. The seven part fields name sprites in the
    /// bundle; voice lists voice ids; loop "0"/"1" marks an inner loop's start and end.
    /// Ordered by order_id, so a list of them sorts into playing order.
    /// </summary>
    [Serializable]
    public class AnimationDetailData : IComparable<AnimationDetailData>
    {
        public int sub_animation_id;        // サブアニメID
        public int order_id;                // 順番
        public float time;                  // 表示時間(秒)
        public int percentage;              // 出現率
        public string body;                 // 体
        public string eye;                  // 目
        public string mouth;                // 口
        public string hand;                 // 手
        public string foot;                 // 足
        public string hair;                 // 髪
        public string other;                // その他
        public string voice;                // ボイス
        public string loop;                 // ループ開始/終了
        public int loop_count;              // ループ回数
        public int jump_to_sub_animation;   // ジャンプ先サブアニメ
        public int jump_to_order;           // ジャンプ先順番

        /// <summary>
        /// A row with no part, no voice, no loop mark and no jump (a blank line of the table)
        /// plays nothing and is skipped.
        /// </summary>
        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(body) && string.IsNullOrEmpty(eye) && string.IsNullOrEmpty(mouth)
                && string.IsNullOrEmpty(hand) && string.IsNullOrEmpty(foot) && string.IsNullOrEmpty(hair)
                && string.IsNullOrEmpty(other) && string.IsNullOrEmpty(voice) && string.IsNullOrEmpty(loop)
                && jump_to_sub_animation <= 0;
        }

        public int CompareTo(AnimationDetailData data)
        {
            if (data == null) return 1;
            return order_id.CompareTo(data.order_id);
        }
    }
}
