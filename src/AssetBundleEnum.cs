/// <summary>
/// Two enums of asset bundle identifiers. Members are numbered from zero in declaration order, so
/// inserting or reordering members changes the numbers of the members after them.
/// </summary>
public enum AssetBundleEnum
{
    csv,
    lua,
    ads_sprite
}

public enum AssetBundleName
{
    card_thumbnail,
    card_detail,
    card_thumbnail_frame,
    card_detail_frame,
    downloading_local,
    tutorial,
    tutorial_image,
    gacha_banner,
    game_icon,
    sound,
    csv,
    sound_local,
    csv_local,
    login_bonus,
    confirm_dialogue,
    gold_icon,
    loading_local,
    menu_local,
    game_countdown,
    GachaPanel,
    item_icon,
    event_image,
    huge,
    popup_local,
    home,
    common,
    role_image,
    game_skill
}
