namespace FenteLio
{
    /// <summary>
    /// Values are explicit and sparse (1, 6-19, 110-135, 201-341, 501); no member is 0, so the default value
    /// names no action.
    /// </summary>
    public enum CharacterAcitonType
    { 
        /// <summary>
        /// Numbering starts at 1; values 2 to 5 are unused.
        /// </summary>
        SeedFirstToPlanterTop = 1, //アイテム使用で新規の品種発芽→プランターへ移動
        IdleStart = 6,          //アイドル開始（最初の待機挙動）
        Evolution = 7,          //使用アイテムによる進化
        LookMenu = 8,           //メニュー操作
        ChangeWater = 9,        //おみずやりによる水分含有量変更
        RareNormal = 10,      //通常のコモン以外の高レアリティ品種発見（5％～30％）
        RareHigh = 11,        //高レアリティ品種発見（31％～50％）
        RareVeryHigh = 12,    //超高レアリティ品種発見（51％～100％）
        Ill = 13,               //ねな土の栄養素が足りていない期間が続いている
        WakeUp = 14,           //ねな土の栄養素が足りていない後の起床挙動
        OneWeekToPlanterTop = 15, //オープニングアクション(1週間連続ログインで起きた時に開墾しなかった場合)
        IdleLongTime = 16,     //長時間アイドル状態
        IdleLongTime1 = 17,     //長時間アイドル状態
        IdleLongTime2 = 17,     //長時間アイドル状態
        SkinShipBegin = 18,    //なでる挙動
        SkinShipTouch = 19,    //なで続け挙動
        /// <summary>
        /// From here values jump to 110 instead of following 19; pick unused numbers when adding.
        /// </summary>
        PlanterHearFull = 110,  //プランターでハートがマックスになった時の喜びの表現時の挙動
        /// <summary>
        /// CommunicationBegin through CommunicationComplete4 run without gaps from 111 to 135, so a
        /// range check can select them.
        /// </summary>
        CommunicationBegin = 111,   //お手紙開けて会話可能状態になる→見つめて話しかけ状態へ
        CommunicationBegin1 = 112,  //まだ通信できる状態かの確認
        CommunicationBegin2 = 113,  //まだ通信できる状態かの確認
        CommunicationHandle0 = 114, //通常の通信状態→見つめて話しかけ状態
        CommunicationHandle1 = 115, //指で遊んであげたー状態
        CommunicationHandle2 = 116, //悩み相談ー状態
        CommunicationHandle3 = 117, //日記ー状態
        CommunicationHandle4 = 118, //けなそーしゃべりかけーステート
        CommunicationHandle4_1 = 119, //はげましそーしゃべりかけーステート
        CommunicationHeartFull1 = 120, //ハートMAX状態→ハートWAIT
        CommunicationHeartFull2 = 121, //アイテム使用ｂｇｍハート見つめ
        CommunicationHeartFull2_1 = 122, //アイテム使用後の話しはじめ
        CommunicationHeartFull3 = 123, //会話で使用ｂｇｍハート見つめ
        CommunicationHeartFull3_1 = 124, //会話した状態でのハートマックス見つめ
        CommunicationHeartFull3_2 = 125, //会話して悩み事相談状態でのハートマックス見つめ
        CommunicationHeartFull4 = 126, //指で遊ぶ状態でのハート見つめ→ハートWAIT
        CommunicationHeartFull4_1 = 127, //ひなそー状態ｂｇｍ通信ハート見つめ
        CommunicationHeartFull4_2 = 128,//はげまそー状態ｂｇｍ通信ハート見つめ
        CommunicationHeartFull4_3 = 129,//ひらめき状態ｂｇｍ通信ハート見つめ
        CommunicationTimeUp = 130,  //時間切れ状態
        CommunicationComplete = 131,  //タマゴの時の通信・ドキドキ状態（ちょこちょこ話しかけチェック）
        CommunicationComplete1 = 132,  //タマゴの時の通信・眺める状態（ちょこちょこ話しかけ）(話しかけチェックそのまま)
        CommunicationComplete2 = 133,  //通信待機状態
        CommunicationComplete3 = 134,  //変化後の通信
        CommunicationComplete4 = 135,  //変化後の眺める状態（ちょこちょこ話しかけ）(話しかけチェックそのまま)
        /// <summary>
        /// Stands apart at 501, well above the communication block.
        /// </summary>
        Communication_Party = 501,  //贈り物を送る
        /// <summary>
        /// Illustration-only actions that MyPage lists in illustrationActions. Numbered by group:
        /// 201-203, 211-215, then 300 + 10 * (planter - 1) + story for the planter stories.
        /// </summary>
        FirstHomeAchievementFirst1 = 201,
        FirstHomeAchievementFirst2 = 202,
        FirstHomeAchievementFirst3 = 203,
        FriendPlanetFirst1 = 211,
        FriendPlanetFirst2 = 212,
        FriendPlanetFirst3 = 213,
        FriendPlanetFirst4 = 214,
        FriendPlanetFirst5 = 215,
        Planter1Story1 = 301,
        Planter1Story2 = 302,
        Planter1Story3 = 303,
        Planter1Story4 = 304,
        Planter1Story5 = 305,
        Planter2Story1 = 311,
        Planter2Story2 = 312,
        Planter2Story3 = 313,
        Planter2Story4 = 314,
        Planter3Story1 = 321,
        Planter3Story2 = 322,
        Planter3Story3 = 323,
        Planter3Story4 = 324,
        Planter4Story1 = 331,
        Planter4Story2 = 332,
        Planter4Story3 = 333,
        Planter4Story4 = 334,
        Planter5Story1 = 341,
    }

    /// <summary>
    // 会話内容の種別
    /// </summary>
    public enum MemorialType
    {
        /// <summary>ボイス</summary>
        Voice = 1,

        /// <summary>イラスト</summary>
        Illustration,

        /// <summary>アニメーション</summary>
        Animation
    }

    /// <summary>
    // 会話イベントの種別
    /// </summary>
    public enum NoviceAction
    {
        /// <summary>チュートリアル</summary>
        NoviceBegin = 10001,

		/// <summary>こかす</summary>
		KokoyuBegin,

		/// <summary>こかす爆発</summary>
		KokoyuBall
	}

    /// <summary>
    // 植え替え時の吹き出し結果の種別
    /// </summary>
    public enum RearResultType
    {
        /// <summary>水</summary>
        Water,

        /// <summary>土</summary>
        Soil,

        /// <summary>気温</summary>
        Temperatur
    }
}
