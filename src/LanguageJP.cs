/// <summary>
/// Holds the game's Japanese UI text as public string constants, grouped by screen or dialog. The
/// groups cover dialog titles and bodies, shop labels, error and purchase results, push notices, ad
/// prompts and tutorial lines. Several entries are fragments that a caller joins to a name. Others
/// carry {0}-style placeholders that the caller must fill with matching arguments. Many contain \n,
/// \r or \r\n line breaks and Unity rich-text color tags. Because the members are const, their
/// values are copied into calling code at compile time, so an edit only takes effect where that
/// code is rebuilt.
/// </summary>
public class LanguageJP {
    public const string MAINTENANCE_TITLE = "メンテナンス情報";

    // ------------------------------   tips用メッセージ START
    // バージョンアップ、タイトル（コンテンツアップデート）
    public const string UPDATE_RESOURCES_VERSION_TITLE = "コンテンツ更新";
    /// <summary>
    /// Paired with the title above, this body tells the player the app goes back to the title
    /// screen because content was updated.
    /// </summary>
    public const string UPDATE_RESOURCES_VERSION_CONTENT = "コンテンツの更新があるため、タイトル画面に戻ります。";

    // アプリ再起動メッセージ：日付変更
    public const string RESTART_APP_TITLE = "日付変更";
    /// <summary>
    /// Used when the day rolls over; the body says the app returns to the start screen to refresh
    /// data.
    /// </summary>
    public const string RESTART_APP_CONTENT = "日付が変わりました、データ更新のためスタート画面に戻ります。";

    // 通信エラー
    public const string NET_ERROR_TITLE = "通信エラー";
    /// <summary>
    /// The \n splits the message over two lines in the dialog.
    /// </summary>
    public const string NET_ERROR_CONTENT = "通信に失敗しました。\n通信環境をお確かめのうえ、再度お試しください。";
    // ------------------------------   tips用メッセージ END

    // ------------------------------   入力用メッセージ START
    #region 入力文字系メッセージ
    public const string NAME_ERROR_TITLE = "入力を確認できません";
    /// <summary>
    /// The titles and bodies pair by suffix: NAME_ERROR_TITLE with NAME_ERROR for empty input,
    /// TITLE1 with ERROR1 for too many characters, and TITLE2 with ERROR2 for banned words.
    /// </summary>
    public const string NAME_ERROR = "入力を行ってください。";
    public const string NAME_ERROR_TITLE1 = "制限文字数を超過しています";
    public const string NAME_ERROR1 = "制限文字数を超過してると入力内容を登録する\nことはできません。\n入力内容をご確認ください。";
    public const string NAME_ERROR_TITLE2 = "禁止語句が含まれています";
    public const string NAME_ERROR2 = "禁止話句が含まれていると入力内容の登録をする\nことはできません。\n入力内容をご確認ください。";
    #endregion
    #region あそびをやめる
    public const string NAME_COMMUNICATION_PAUSE_TITLE = "あそびをやめる";
    public const string NAME_COMMUNICATION_PAUSE_CONTENT = "フレアイを中止すると獲得した\n「メモリアル」に保管されず。\nハートのデータはリセットされます。";
    public const string NAME_COMMUNICATION_PAUSE_OK = "あそびをやめる";

    public const string NAME_COMMUNICATION_RESULT_TITLE = "あそび結果";
    /// <summary>
    /// Result dialog body, shown under NAME_COMMUNICATION_RESULT_TITLE, saying a new memorial was
    /// stored.
    /// </summary>
    public const string NAME_COMMUNICATION_RESULT_CONTENT = "新しいメモリアルを保管しました";
    #endregion
    #region プランター画面
    public const string NAME_CAROUSEL_LEVEL = "プランター\n強化レベル";
    #endregion
    #region 水を買う 金を買う(ショップ画面)
    public const string NAME_HAS_NUM = "所持数";
    public const string NAME_NEED_NUM = "必要数";

    public const string NAME_BUY = "購入";
    public const string NAME_BUY_ASK = "購入しますか？";
    /// <summary>
    /// Message shown when the player does not hold enough SOL to buy.
    /// </summary>
    public const string NAME_BUY_CANNOT = "SOLが足リません";

    public const string NAME_SOL_BUY_DESC = "SOL購入说明文";
    public const string NAME_SOL_BUY_CONFIRM = "購入しますか?";


    public const string NAME_INJECT = "注射";
    public const string NAME_INJECT_DESC = "注射を打つと回復時間が\n短縮されます。";
    /// <summary>
    /// NAME_INJECT_DESC explains that an injection shortens recovery time, and this line is the
    /// confirmation question that follows it.
    /// </summary>
    public const string NAME_INJECT_DESC1 = "注射を打ちますか？";
    #endregion
    #region 僵尸出荷（出荷買了之后的画面の文字）
    public const string NAME_NAEDOKO_SELL_RESULT_TITLE = "出荷結果";
    public const string NAME_NAEDOKO_SELL_RESULT_TITLE1 = "フレアイ結果";
    #endregion

    // 移行確認のダイアログメッセージ
    public const string NAME_PLANTERMOVETODEPOT = "保管庫";
    /// <summary>
    /// The reset warning sits inside a color tag, so it renders tinted. The tag must keep its
    /// closing &lt;/color&gt;, or the markup spills into the rest of the text.
    /// </summary>
    public const string NAME_PLANTERMOVETODEPOT_DESC = "オナハを保管庫に移します。\n<color=#FF5E5E>メンタル評価、ハート値はリセットされます。</color>\nよろしいですか？";
    public const string NAME_DEPOTTOPLANTER = "プランターにうつす";
    public const string NAME_DEPOTTOPLANTER_DESC = "オハナをプランターにうつします\nよろしいですか？";

    /// <summary>
    /// A maintenance notice title held separately from MAINTENANCE_TITLE, whose text differs.
    /// </summary>
    public const string NAME_OTHER = "メンテナンスのお知らせ";

    // プランター履歴記録のダイアログメッセージ
    public const string NAME_PLANTER_HISTORY = "育成履歴";
    public const string NAME_PLANTER_HISTORY_EMPTY = "育成が行われていません。";

    // 解放ダイアログメッセージ
    public const string NAME_OPEN = "解放";
    // 「を解放しますか？」
    public const string NAME_OPEN_ASK = "を解放しますか？";

    // 病気の状態のメッセージ
    public const string NAME_ILL = "病気中";

    // 苗床
    public const string NAME_NAEDOKO = "苗床レベル";
    // 苗床画面の内容
    public const string NAME_NAEDOKO1 = "苗床";

    // カルーセル画面
    public const string NAME_CAROUSEL_TO_NAEDOKO = "このプランターには\nココネがいません";
    public const string NAME_CAROUSEL_TO_SHOP = "このプランターは\nまだ未開放です";

    public const string NAME_SHOP = "ショップ";
    /// <summary>
    /// Like NAME_OPEN_ASK, this is a suffix meaning "not owned", so the caller puts the item name
    /// in front of it.
    /// </summary>
    public const string NAME_NO_ITEM = "を所持していません";

    public const string NAME_MEMORIAL = "メモリアル";
    public const string NAME_MEMORIAL_DESC = "スライドで好きなココネをチェック";

    public const string NAME_COLORCHANGE = "プランター色変え";
    public const string NAME_COLORCHANGE_MSG = "プランターの色を選んでください。";

    public const string NAME_SOILNAME = "プランターレベル";

    public const string NAME_REAR_RESULT = "育成結果";
    public const string NAME_REAR_RESULT_WATER = "水をあげました。";
    public const string NAME_REAR_RESULT_SOIL = "肥料をあげました。土が良質な土になりました。";
    public const string NAME_REAR_RESULT_TEMPERATUR = "温度を変更しました。";

    public const string NAME_TOUCH_RESULT = "スキンシップを行いました。";
    public const string NAME_TOUCH_RESULT1 = "ココネはとても嬉しそうです。";

    public const string NAME_USE = "使用";
    /// <summary>
    /// A suffix asking whether to use the named item, placed after the item name.
    /// NAME_DIALOG_NOT_SHOW2 is the "don't show this dialog again" label that goes with it.
    /// </summary>
    public const string NAME_DIALOG_NOT_SHOW1 = "を使用しますか?";
    public const string NAME_DIALOG_NOT_SHOW2 = "以降このダイアログを表示しない";

    // 苗床画面のダイアログメッセージ
    // プランターにうつす
    public const string NAME_PLANTMOVE_TITLE = "プランターにうつす";
    public const string NAME_PLANTMOVE_CONTECT = "このタネコをプランターにうつします。よろしいですか？";
    /// <summary>
    /// The move dialog's opt-out label is its own constant with its own text, separate from
    /// NAME_DIALOG_NOT_SHOW2.
    /// </summary>
    public const string NAME_PLANTMOVE_CHECK = "以降にのダイアロダを表示しない";
    // 出荷確認
    public const string NAME_PLANTSALE = "出荷確認";
    /// <summary>
    /// The name is needed twice. It is prepended, because the text opens with "を出荷します", and it is
    /// also passed as {0} for the red line saying that one will be gone.
    /// </summary>
    public const string NAME_PLANTSALE_MSG = "を出荷します。\n<color=#FF5E5E>出荷すると{0}はいなくなります。</color>\nよろしいですか？";

    /// <summary>
    /// NAME_SEED, NAME_SEEDING and NAME_FLOWER name the three growth stages. PROFILE_TYPE_NAME_1 to
    /// 3 repeat the same words as independent constants, so each set must be edited on its own.
    /// </summary>
    public const string NAME_SEED = "タネコ";
    public const string NAME_SEEDING = "コナエ";
    public const string NAME_FLOWER = "オハナ";
    // ------------------------------   入力用メッセージ END

    // ------------------------------   エラー用メッセージ START
    // エラーメッセージのタイトル
    public const string WRONG_TITLE = "エラー";

    public const string CODE_1001_WRONG_CONTENT = "ユーザーデータが見つかりませんでした。";
    /// <summary>
    /// The number in each error name is the only link to an error code; nothing in this class maps
    /// codes to messages.
    /// </summary>
    public const string CODE_2006_WRONG_CONTENT = "エラーが発生しました。\nアプリ再起動します。";
    // 新しいバージョンが見つかります
    public const string CODE_2002_WRONG_TITLE = "アプリバージョンアップ";
    public const string CODE_2002_WRONG_CONTENT = "新しいバージョンのアプリが見つかりました。\nバージョンアップを行ってください。";
    // ------------------------------   エラー用メッセージ END
    // ------------------------------   購入結果用メッセージ START

    public const string PURCHASE_SUCCESS_TITLE = "購入成功";
    public const string PURCHASE_SUCCESS_CONTENT = "購入成功しました。";
    public const string PURCHASE_FAIL_TITLE = "購入失敗";
    public const string PURCHASE_FAIL_CONTENT = "購入失敗しました。";
    // ------------------------------   購入結果用メッセージ END
    // ------------------------------   図鑑収集用メッセージ START
    public const string PROFILE_TYPE_NAME_1 = "タネコ";
    public const string PROFILE_TYPE_NAME_2 = "コナエ";
    public const string PROFILE_TYPE_NAME_3 = "オハナ";
    /// <summary>
    /// Joins two values with four spaces, e.g. "タネコ" and "A" give "タネコ    A".
    /// </summary>
    public const string PROFILE_TYPE_NAME = "{0}    {1}";
    /// <summary>
    /// Formats a collected count over a total, e.g. 3 and 12 give "3/12種類".
    /// </summary>
    public const string PROFILE_TYPE = "{0}/{1}種類";

    // ------------------------------   図鑑収集用メッセージ END

    public const string DAY = "日";

    /// <summary>
    /// The suffixes 0, 1 and 2 stand for healthy, ill and asleep, but nothing in this class maps a
    /// status number to them.
    /// </summary>
    public const string PLANTER_STATUS_0 = "元気";
    /// <summary>
    /// Same text as NAME_ILL, yet a separate constant, so changing one leaves the other as it is.
    /// </summary>
    public const string PLANTER_STATUS_1 = "病気中";
    public const string PLANTER_STATUS_2 = "睡眠中";

    // お問い合わせ用メッセージ
    public const string MAIL_ADDRESS = "support@contact.example";
    public const string MAIL_SUBJECT = "【お問い合わせ】";
    /// <summary>
    /// Five placeholders in order: user name, user ID, app version (after "ver "), device model and
    /// OS. The leading \r\n and dashes start a block the user is asked to send without deleting.
    /// </summary>
    public const string MAIL_CONTENT = "\r\n------\r\n下記の情報は消さずにメール送信してください。\r\n・ユーザー名:{0}\r\n・ユーザーID:{1}\r\n・アプリバージョン:ver {2}\r\n・端末機種情報:{3}\r\n・OS情報:{4}";

    /// <summary>
    /// The four SHOP_ state labels share one color tag and take the level as {0}, e.g. 3 gives
    /// "Lv.3" above "解放済".
    /// </summary>
    public const string SHOP_UNLOCKED = "<color=#763a3a>Lv.{0}\n解放済</color>";
    public const string SHOP_UNLOCKABLE = "<color=#763a3a>Lv.{0}\n解放可能</color>";
    public const string SHOP_ENHANCED = "<color=#763a3a>Lv.{0}\n強化済</color>";
    public const string SHOP_ENHANCABLE = "<color=#763a3a>Lv.{0}\n強化可能</color>";
    public const string SHOP_LV = "Lv.{0}";
    /// <summary>
    /// {0} is the held count, e.g. 5 gives "所持数 5個".
    /// </summary>
    public const string SHOP_ITEM_NUM = "所持数 {0}個";

    // 引き継ぎメッセージ
    public const string NAME_MIGRATION = "引き継ぎIDを発行しました";
    public const string NAME_MIGRATION_DESC = "新しい端末で「引き継ぎID入力」を選択しゲーム\nデータを引き継いでください。";

    public const string NAME_MIGRATION_SUCCESS = "IDを認証しました";
    /// <summary>
    /// Follows NAME_MIGRATION_SUCCESS and tells the player the game will restart.
    /// </summary>
    public const string NAME_MIGRATION_SUCCESS_DESC = "ゲームを再起動します。";

    public const string PLUS = "+";

    // プッシュ通知メッセージ
    public const string NOTIFICATION_ILL = "ココネが病気になっちゃったよ！";
    /// <summary>
    /// One notification body per event: illness, loneliness, full nutrition, sleep, an intrusion
    /// event and a simultaneous-raising event.
    /// </summary>
    public const string NOTIFICATION_PLAY = "ココネが寂しがってるよ！";
    public const string NOTIFICATION_AP = "栄養が満タンになったよ！";
    public const string NOTIFICATION_SLEEP = "ココネを起こしてあげよう！";
    public const string NOTIFICATION_CHAOS = "乱入イベント発生中！";
    public const string NOTIFICATION_SAMETIME = "同時育成イベント発生中";

    // 報酬獲得
    public const string NOTICE_ACHIEVEMENT = "新しいアチーブメントを達成したよ！";
    public const string NOTICE_MEMORIAL = "新しいメモリアルを獲得したよ！";

    // ショップ表示用メッセージ
    public const string SHOP_UNIT = "円";

    // アチーブメントメッセージ
    public const string ACHIEVEMENT_TITLE = "アチーブメント";
    public const string ACHIEVEMENT_CONTENT = "アチーブメント達成報酬を受け取りました。";

    // 動画広告メッセージ
    public const string ADVERT_TITLE = "ココ";
    public const string ADVERT_TITLE1 = "ココ湯シャワー";
    public const string ADVERT_CONTENT = "動画を視聴するとココが消費している栄養をすべて回復してくれます。";
    /// <summary>
    /// ADVERT_CONTENT pairs with ADVERT_TITLE and ADVERT_CONTENT2 with ADVERT_TITLE1. CONTENT1 and
    /// CONTENT3 hold the same question as separate constants.
    /// </summary>
    public const string ADVERT_CONTENT1 = "動画広告を視聴しますか？";
    public const string ADVERT_CONTENT2 = "動画を視聴すると苗床にいる全ての種球の孵化までにかかる時間を短縮することができます。";
    public const string ADVERT_CONTENT3 = "動画広告を視聴しますか？";
    /// <summary>
    /// {0} is the number of ad plays left today, e.g. 2 gives "本日の残り再生回数は2回です。".
    /// </summary>
    public const string ADVERT_CONTENT4 = "本日の残り再生回数は{0}回です。";

    // 課金単位
    public const string COIN_UNIT = "JPY";
    // 購入限定
    public const string PURCHASE_LIMIT_TITLE = "限度額超過";
    public const string PURCHASE_LIMIT_CONTENT = "１ヶ月の上限金額を超えるため購入することはできません。";

    // 動画広告再生失敗
    public const string ADS_PLAY_FAIL_TITLE = "動画広告";
    /// <summary>
    /// Shown when the ad cannot be played yet, asking the player to try again later.
    /// </summary>
    public const string ADS_PLAY_FAIL_CONTENT = "広告を準備中です。しばらくして再度おためしください。";
    // 動画広告再生上限
    public const string ADS_EXCEED = "再生上限に達したため、本日は使用できません。\n<color=#FF5E5E>明日になるとまた使用できます。</color>";
    // 動画広告再生のインターバル
    public const string ADS_PLAY_INTERVAL_CONTENT1 = "ココ湯シャワーは現在使用できません。\n<color=#FF5E5E>次に使用できるのは{0}分後です。</color>";
    /// <summary>
    /// This and ADS_PLAY_INTERVAL_CONTENT1 differ only in the feature they name, and both take the
    /// wait in minutes as {0}.
    /// </summary>
    public const string ADS_PLAY_INTERVAL_CONTENT = "ココの栄養回復は現在使用できません。\n<color=#FF5E5E>次に使用できるのは{0}分後です。</color>";

    #region チュートメッセージ
    //育成前
    public const string TUTORIAL_MSG = "お、やっと来た。\r\nキミが今日からCCNE（ココネ）の育成を始める <color=red>”user_name”</color> だね～よろしくな～。";
    /// <summary>
    /// TUTORIAL_MSG above holds the name as the literal token ”user_name” inside a red color tag,
    /// not as a {0} placeholder, so formatting will not fill it in.
    /// </summary>
    public const string TUTORIAL_MSG1 = "ぇ？　ウチは誰って？　ん～…何やろ……キミのCCNE育成をサポートする…精霊、かな？　まぁ、何でもえぇんやない？";
    public const string TUTORIAL_MSG2 = "細かいことは気にせず、ココネ育成始めてこー";
    public const string TUTORIAL_MSG3 = "まずはココネ育成の基本中の基本、<color=red>苗床（なえどこ）</color>について説明するわ";
    /// <summary>
    /// This and later tutorial lines break text with a lone \r, unlike the \n used in dialog text.
    /// </summary>
    public const string TUTORIAL_MSG4 = "苗床ではココネの元になる蜜\rココネクタルを配合して作る\r種球(たねたま)を土に植えて、\rココネの赤ちゃん・タネコを育てる\r場所なんよ";
    public const string TUTORIAL_MSG5 = "って、言葉で説明してもわかりづらいやろうから、実際にやりながら覚えてこ";
    public const string TUTORIAL_MSG6 = "最初に種球を植えるとこを選んでタップして決めるやけど……\rん～、今回はここにしよっか\r";
    public const string TUTORIAL_MSG7 = "んで、つぎに配合するココネクタルを選ぶ。もう「赤」と「青」と「緑」のココネクタルはうちからのプレゼントや！\r";
    public const string TUTORIAL_MSG8 = "それじゃ、まずは「赤」から選んでみよー\r";
    public const string TUTORIAL_MSG9 = "それじゃ、まずは「赤」の ココネクタルを選んでみよー 今回は・・・特別におまけのおまけで 10ml !でどうや! これで種植えしてみよー";
    public const string TUTORIAL_MSG10 = "あ、ちなみに、「白」と「黒」の ココネクタルはなかなか手に入らない 貴重なもんやから、配合したら 貴重なココネが生まれるかもしれんな~!";

    public const string TUTORIAL_MSG11 = "んじゃ、種球についてもうちょっとだけ\r詳しく説明するな";
    public const string TUTORIAL_MSG12 = "種球は配合によっていろんな色に\rなったり、タネコになる時間が異なったり\rするんやけど、それはどのタネコが\r生まれるかの目安でしかないから\r気にしすぎんようにな~";
    public const string TUTORIAL_MSG13 = "それでもパパッと育てたい! \rっていうせっかちなキミには、これや!";
    public const string TUTORIAL_MSG14 = "ココ湯を使えばなんと、時間を短縮して\rすぐにタネコになるんや!\rココ湯、すごない?\r\rほな、早速使ってみよー";
    public const string TUTORIAL_MSG15 = "ほい、生まれたのがタネコや\rかわええやろ?\r\rタネコを育てるには苗床じゃせまいから、\rプランターに移さなきゃあかんねん";
    public const string TUTORIAL_MSG16 = "タネコをタップして移してあげよー\rあ、ちなみにプランターが空いてないと\r移せないから気をつけてな";
    public const string TUTORIAL_MSG17 = "無事にプランターに移せたみたいやね。\rそれじゃあウチらもプランターに\r行ってみよー";
    #endregion

    #region チュートリアルメッセージ
    public const string TUTORIAL_MSG18 = "";
    public const string TUTORIAL_MSG19 = "";
    public const string TUTORIAL_MSG20 = "";
    public const string TUTORIAL_MSG21 = "";
    public const string TUTORIAL_MSG22 = "";
    public const string TUTORIAL_MSG23 = "";
    public const string TUTORIAL_MSG24 = "";
    public const string TUTORIAL_MSG25 = "";
    public const string TUTORIAL_MSG26 = "";
    public const string TUTORIAL_MSG27 = "";
    public const string TUTORIAL_MSG28 = "";
    public const string TUTORIAL_MSG29 = "";
    public const string TUTORIAL_MSG30 = "";
    public const string TUTORIAL_MSG31 = "";
    #endregion

    public const string TUTORIAL_PHASE1_TITLE1 = "育成方法(苗床)";
    /// <summary>
    /// Each TUTORIAL_PHASE1 title pairs with the MSG of the same number, e.g. TITLE3 with MSG3.
    /// TITLE3 and TITLE4 share the same text.
    /// </summary>
    public const string TUTORIAL_PHASE1_MSG1 = "ココネクタルを組み合わせて種球を生成しよう！\n孵化するとタネコが産まれるよ！\nタネコが産まれたらタップでプランターに移してあげよう！";

    public const string TUTORIAL_PHASE1_TITLE2 = "Pretty Plantって?";
    public const string TUTORIAL_PHASE1_MSG2 = "大きくなるほど可愛い仕草が\nたくさん見れちゃう!\nココネたちを大きく育てよう!";

    public const string TUTORIAL_PHASE1_TITLE3 = "育成方法(プランター)";
    public const string TUTORIAL_PHASE1_MSG3 = "ココネの育成は全部で４種類！\nハートを満タンにしたら長押ししよう！\nココネが進化するよ！"; 

    public const string TUTORIAL_PHASE1_TITLE4 = "育成方法(プランター)";
    public const string TUTORIAL_PHASE1_MSG4 = "画面をダブルタッフでスキンシップ!\nココネが気付いて近づいてくる!\n撫でてあげると・・・";

    public const string TUTORIAL_PHASE1_TITLE5 = "病気になっちゃった?!";
    public const string TUTORIAL_PHASE1_MSG5 = "ココネは時々病気になっちゃうよ!\n病気のココネをタップして寝かせてあげよう!\n注射をすればどんな病気も一発完治!";

    public const string TUTORIAL_PHASE1_TITLE6 = "ハートシェアって？";
    public const string TUTORIAL_PHASE1_MSG6 = "タップ、⻑押しで目指せハート5つ！\nハートシェアだけの\nオリジナルボイス・イラストをゲットしよう！";

    public const string TUTORIAL_PHASE1_TITLE7 = "メモリアルって?";
    public const string TUTORIAL_PHASE1_MSG7 = "ココネの仕草は全部メモリアルに保存されるよ!\n育成やメモリアルゲットのヒント\nココネの好き嫌いが分かっちゃうよ!";

    public const string TUTORIAL_PHASE1_TITLE8 = "保管庫って?";
    /// <summary>
    /// Unlike its neighbours, this message separates its sentences with spaces rather than \n.
    /// </summary>
    public const string TUTORIAL_PHASE1_MSG8 = "育てたオハナを保管できちゃう! 2体以上保管するとフレアイができるように・・・ まずは2体のオハナを保管しよう!";

    public const string TUTORIAL_PHASE1_TITLE9 = "フレアイしよう!";
    /// <summary>
    /// The warning that the flower disappears uses the named color red, not a hex code.
    /// </summary>
    public const string TUTORIAL_PHASE1_MSG9 = "フレアイすると・・・?!\nオハナからココネクタルを大量プレゼント!\n<color=red>※フレアイするとオハナは消えちゃうよ</color>";

    public const string TUTORIAL_PHASE1_TITLE10 = "ココネットって?";
    public const string TUTORIAL_PHASE1_MSG10 = "たくさんのプレイヤーをフォローしよう!\nフォロー先で育てられている\nココネが遊びに来ることも・・・?!";

    public const string TUTORIAL_PHASE1_TITLE11 = "";
    public const string TUTORIAL_PHASE1_MSG11 = "";
    public const string TUTORIAL_PHASE1_TITLE12 = "";
    public const string TUTORIAL_PHASE1_MSG12 = "";
    public const string TUTORIAL_PHASE1_TITLE13 = "";
    public const string TUTORIAL_PHASE1_MSG13 = "";
}
