using System;
using System.Collections.Generic;

/// <summary>
/// A row of the seed, seedling or flower table, plus what JsonManager attaches to the plant:
/// every voice, illustration and animation whose target_id lists it, by id (voiceDic...) and by
/// action_type (actionVoiceDic...; the first row of an action wins), and which of them the
/// player owns. complete is true once the plant has memorial entries and all of them are owned.
/// </summary>
[Serializable]
public class BaseSeedSeedingFlowerData : BaseData
{
    public string name;                 // 名称
    public string description;          // 説明文
    public string similar;              // 似ているもの
    public int size;                    // 大きさ
    public string character;            // 性格
    public int best_temperature;        // 適温
    public int best_water;              // 適した水分
    public string likes;                // 好きなもの
    public string dislikes;             // 嫌いなもの
    public string cv;                   // 声優
    public string assetbundle;          // 画像AssetBundle名
    public string cutin_assetbundle;    // カットインAssetBundle名
    public string voice_assetbundle;    // ボイスAssetBundle名
    public int num;                     // 数
    public int get_at;                  // 取得日時
    public bool complete;               // メモリアルコンプリート

    public Dictionary<int, VoiceJson.VoiceData> voiceDic = new Dictionary<int, VoiceJson.VoiceData>();
    public Dictionary<int, VoiceJson.VoiceData> actionVoiceDic = new Dictionary<int, VoiceJson.VoiceData>();
    public Dictionary<int, IllustrationJson.IllustrationData> illustrationDic = new Dictionary<int, IllustrationJson.IllustrationData>();
    public Dictionary<int, IllustrationJson.IllustrationData> actionIllustrationDic = new Dictionary<int, IllustrationJson.IllustrationData>();
    public Dictionary<int, AnimationJson.AnimationData> animationDic = new Dictionary<int, AnimationJson.AnimationData>();
    public Dictionary<int, AnimationJson.AnimationData> actionAnimationDic = new Dictionary<int, AnimationJson.AnimationData>();

    private HashSet<int> ownVoiceIds = new HashSet<int>();
    private HashSet<int> ownIllustrationIds = new HashSet<int>();
    private HashSet<int> ownAnimationIds = new HashSet<int>();

    public void AddVoiceData(VoiceJson.VoiceData data)
    {
        if (!voiceDic.ContainsKey(data.id)) voiceDic.Add(data.id, data);
        if (!actionVoiceDic.ContainsKey(data.action_type)) actionVoiceDic.Add(data.action_type, data);
        RefreshComplete();
    }

    public void AddIllustrationData(IllustrationJson.IllustrationData data)
    {
        if (!illustrationDic.ContainsKey(data.id)) illustrationDic.Add(data.id, data);
        if (!actionIllustrationDic.ContainsKey(data.action_type)) actionIllustrationDic.Add(data.action_type, data);
        RefreshComplete();
    }

    public void AddAnimationData(AnimationJson.AnimationData data)
    {
        if (!animationDic.ContainsKey(data.id)) animationDic.Add(data.id, data);
        if (!actionAnimationDic.ContainsKey(data.action_type)) actionAnimationDic.Add(data.action_type, data);
        RefreshComplete();
    }

    public void AddOwnVoiceData(VoiceJson.VoiceData data)
    {
        ownVoiceIds.Add(data.id);
        RefreshComplete();
    }

    public void AddOwnIllustrationData(IllustrationJson.IllustrationData data)
    {
        ownIllustrationIds.Add(data.id);
        RefreshComplete();
    }

    public void AddOwnAnimationData(AnimationJson.AnimationData data)
    {
        ownAnimationIds.Add(data.id);
        RefreshComplete();
    }

    public bool IsOwnVoiceData(int id)
    {
        return ownVoiceIds.Contains(id);
    }

    public bool IsOwnIllustrationData(int id)
    {
        return ownIllustrationIds.Contains(id);
    }

    public bool IsOwnAnimationData(int id)
    {
        return ownAnimationIds.Contains(id);
    }

    /// <summary>
    /// Forgets what the player owns; the attached voices, illustrations and animations stay.
    /// </summary>
    public void ClearOwn()
    {
        ownVoiceIds.Clear();
        ownIllustrationIds.Clear();
        ownAnimationIds.Clear();
        RefreshComplete();
    }

    /// <summary>
    /// Counts the entries the memorial page lists: is_memorial set, and for animations a
    /// rarity other than 0.
    /// </summary>
    private void RefreshComplete()
    {
        int memorials = 0;
        bool allOwned = true;
        foreach (VoiceJson.VoiceData data in voiceDic.Values)
        {
            if (data.is_memorial <= 0) continue;
            memorials++;
            allOwned &= ownVoiceIds.Contains(data.id);
        }
        foreach (IllustrationJson.IllustrationData data in illustrationDic.Values)
        {
            if (data.is_memorial <= 0) continue;
            memorials++;
            allOwned &= ownIllustrationIds.Contains(data.id);
        }
        foreach (AnimationJson.AnimationData data in animationDic.Values)
        {
            if (data.is_memorial <= 0 || data.rarity == 0) continue;
            memorials++;
            allOwned &= ownAnimationIds.Contains(data.id);
        }
        complete = memorials > 0 && allOwned;
    }
}
