/*
 * Loads the game's master tables from JSON files when the singleton component wakes, indexes them
 * by id, and links voice, illustration and animation records onto seed, seedling and flower
 * entries. Awake fills the public table fields through GetJson, takes the help list from
 * CSVManager instead of a file, then calls Init. Init must build the id dictionaries before the
 * Insert and Refresh steps, since those reach seedDic, seedingDic and flowerDic through
 * GetPlantData. The Refresh methods then copy the player's memorial data from the model's
 * UPDATE_INFO onto the same entries, setting get_at and attaching owned records.
 */
using System.Collections.Generic;
using UnityEngine;
using CSV;
/// <summary>
/// Json形式ファイル管理者.
/// </summary>
public class JsonManager : SingleMonoBehaviour<JsonManager>
{
    /// <summary>
    /// コーム進化リスト名 .
    /// </summary>
    public const string JSON_CORM = "m_corm";

    /// <summary>
    /// コーム進化種リスト名 .
    /// </summary>
    public const string JSON_CORM_SEED = "m_corm_seed";

    /// <summary>
    /// 種リスト名 .
    /// </summary>
    public const string JSON_SEED = "m_seed";
    /// <summary>
    /// 種の種リスト名 .
    /// </summary>
    public const string JSON_SEED_SEEDING = "m_seed_seeding";
    /// <summary>
    /// 種リスト名 .
    /// </summary>
    public const string JSON_SEEDING = "m_seeding";
    /// <summary>
    /// 種の種の花リスト名 .
    /// </summary>
    public const string JSON_SEEDING_FLOWER = "m_seeding_flower";
    /// <summary>
    /// 花の花リスト名 .
    /// </summary>
    public const string JSON_FLOWER = "m_flower";
    /// <summary>
    /// NGリスト名 .
    /// </summary>
    public const string JSON_NG = "m_ng";
    /// <summary>
    /// 音声リスト名 .
    /// </summary>
    public const string JSON_VOICE = "m_voice";
    /// <summary>
    /// アニメリスト名 .
    /// </summary>
    public const string JSON_ANIMATION = "m_animation";

    /// <summary>
    /// 図鑑リスト名 .
    /// </summary>
    public const string JSON_ILLUSTRATION = "m_illustration";
    /// <summary>
    /// アイテムリスト名 .
    /// </summary>
    public const string JSON_ITEM = "m_item";

    /// <summary>
    /// ミッションリスト名 .
    /// </summary>
    public const string JSON_MISSION = "m_mission";
    /// <summary>
    /// パラメータリスト名 .
    /// </summary>
    public const string JSON_PARAMETER = "m_parameter";
    /// <summary>
    /// 土タイプリスト名 .
    /// </summary>
    public const string JSON_SOIL = "m_soil";
    /// <summary>
    /// アニメ演出リスト名 .
    /// </summary>
    public const string JSON_ANIMATION_DETAIL = "m_animation_detail";
    /// <summary>
    /// 飼育テキストリスト名 .
    /// </summary>
    public const string JSON_REARING_TEXT = "m_rearing_text";
    /// <summary>
    /// 各種コイン支払い .
    /// </summary>
    public const string JSON_SHOP_OTHER = "m_shop_other";
    /// <summary>
    /// エサと昆虫ゼリー交換 .
    /// </summary>
    public const string JSON_SHOP_EXCHANGE = "m_shop_exchange";
    /// <summary>
    /// 実績リスト .
    /// </summary>
    public const string JSON_ACHIEVEMENT = "m_achievement";
    /// <summary>
    /// デイリー実績リスト .
    /// </summary>
    public const string JSON_ACHIEVEMENT_DAILY = "m_achievement_daily";
    /// <summary>
    /// ヒントリスト .
    /// </summary>
    public const string JSON_TIPS = "m_tips";
    /// <summary>
    /// 通販リスト .
    /// </summary>
    public const string JSON_PRODUCT = "m_product";
    /// <summary>
    /// 交尾リスト .
    /// </summary>
    public const string JSON_COMBINE_ANIMATION = "m_combine_animation";
    /// <summary>
    /// セリフリスト .
    /// </summary>
    public const string JSON_SERIF = "m_serif";
    /// <summary>
    /// コーム進化リスト.
    /// </summary>
    public CormJson cormJson = null;
    /// <summary>
	/// コーム進化種リスト.
    /// </summary>
    public CormSeedJson cormSeedJson = null;
    /// <summary>
    /// 種リスト.
    /// </summary>
    public SeedJson seedJson = null;
    /// <summary>
    /// 種の種リスト.
    /// </summary>
    public SeedSeedingJson seedSeedingJson = null;
    /// <summary>
    /// 種リスト.
    /// </summary>
    public SeedingJson seedingJson = null;
    /// <summary>
    /// 種の種の花リスト.
    /// </summary>
    public SeedingFlowerJson seedingFlowerJson = null;
    /// <summary>
    /// 花リスト.
    /// </summary>
    public FlowerJson flowerJson = null;
    /// <summary>
    /// NGリスト.
    /// </summary>
    public NgJson ngJson = null;
    /// <summary>
    /// 音声リスト.
    /// </summary>
    public VoiceJson voiceJson = null;
    /// <summary>
    /// アニメリスト.
    /// </summary>
    public AnimationJson animationJson = null;
    
    /// <summary>
    /// 図鑑リスト.
    /// </summary>
    public IllustrationJson illustrationJson = null;
    /// <summary>
    /// アイテムリスト.
    /// </summary>
    public ItemJson itemJson = null;
    /// <summary>
    /// 土リスト.
    /// </summary>
    public SoilJson soilJson = null;
    /// <summary>
    /// アニメ演出リスト.
    /// </summary>
    public AnimationDetailJson animationDetailJson = null;
    /// <summary>
    /// 飼育テキストリスト .
    /// </summary>
    public RearTextJson rearTextJson;
    /// <summary>
    /// ヘルプリスト .
    /// </summary>
    public HelpJson helpJson;
    /// <summary>
    /// 各種コイン支払い .
    /// </summary>
    public ShopOtherJson shopOtherJson;
    /// <summary>
    /// エサと昆虫ゼリー交換 .
    /// </summary>
    public ShopExchangeJson shopExchangeJson;
    /// <summary>
    /// 実績リスト .
    /// </summary>
    public AchievementJson achievementJson;
    /// <summary>
    /// デイリー実績リスト .
    /// </summary>
    public AchievementDailyJson achievementDailyJson;
    /// <summary>
    /// 通販リスト .
    /// </summary>
    public ProductJson productJson;
    /// <summary>
    /// 交尾演出リスト .
    /// </summary>
    public CombineAnimationJson combineAnimationJson;
    /// <summary>
    /// セリフリスト .
    /// </summary>
    public SerifJson serifJson;
    /// <summary>
    /// ヒントリスト; InitTips turns its probabilities into running totals.
    /// </summary>
    public TipsJson tipsJson;

    /// <summary>
    /// The id-keyed dictionaries from here down are filled by Init from the loaded tables and stay
    /// null until Awake has run.
    /// </summary>
    public Dictionary<int, CormJson.CormData> cormDic = null;
    public Dictionary<int, SeedJson.SeedData> seedDic = null;
    public Dictionary<int, SeedingJson.SeedingData> seedingDic = null;
    public Dictionary<int, FlowerJson.FlowerData> flowerDic = null;
    public Dictionary<int, VoiceJson.VoiceData> voiceDic = null;
    public Dictionary<int, IllustrationJson.IllustrationData> illustrationDic = null;
    /// <summary>
    /// Holds one entry per illustration whose target_id parses to more than one id;
    /// InsertIllustrationData fills it and Init resets it to empty first.
    /// </summary>
    public List<MutiFlowerIllustrationData> mutiFlowerIllustration;
    public Dictionary<int, AnimationJson.AnimationData> animationDic = null;
    public Dictionary<int, SoilJson.SoilData> soilDic = null;
    public Dictionary<int, ItemJson.ItemData> itemDic = null;
    /// <summary>
    /// Rearing texts grouped first by target_type, then by target_id; each list keeps the rows in
    /// file order.
    /// </summary>
    public Dictionary<int, Dictionary<int, List<RearTextJson.RearTextData>>> typeIdMapedReartextDic = null;
    /// <summary>
    /// Serif rows grouped by serif_group_id, in file order, built by InitSerif.
    /// </summary>
    public Dictionary<int, List<SerifJson.SerifData>> serifDic = null;
    /// <summary>
    /// 交尾演出データ IDS -> Data .
    /// </summary>
    public Dictionary<string, CombineAnimationJson.CombineAnimationData> combineAnimationDic = null;

    /// <summary>
    /// 複数花IDのイラスト.
    /// </summary>
    public class MutiFlowerIllustrationData
    {
        /// <summary>
        /// The ids parsed from the illustration's target_id, in the order they appear.
        /// </summary>
        public List<int> ids;
        /// <summary>
        /// The same illustration object stored in illustrationDic, not a separate copy made here.
        /// </summary>
        public IllustrationJson.IllustrationData illustrationData;
    }

    /// <summary>
    /// Every GetJson call below runs before Init, so each table must load without error or the null
    /// container breaks the indexing that follows.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        cormJson = GetJson<CormJson>(JSON_CORM);
		cormSeedJson = GetJson<CormSeedJson>(JSON_CORM_SEED);
        seedJson = GetJson<SeedJson>(JSON_SEED);
        seedSeedingJson = GetJson<SeedSeedingJson>(JSON_SEED_SEEDING);
        seedingJson = GetJson<SeedingJson>(JSON_SEEDING);
        seedingFlowerJson = GetJson<SeedingFlowerJson>(JSON_SEEDING_FLOWER);
        flowerJson = GetJson<FlowerJson>(JSON_FLOWER);
        ngJson = GetJson<NgJson>(JSON_NG);
        voiceJson = GetJson<VoiceJson>(JSON_VOICE);
        animationJson = GetJson<AnimationJson>(JSON_ANIMATION);
        illustrationJson = GetJson<IllustrationJson>(JSON_ILLUSTRATION);
        itemJson = GetJson<ItemJson>(JSON_ITEM);
        soilJson = GetJson<SoilJson>(JSON_SOIL);
        animationDetailJson = GetJson<AnimationDetailJson>(JSON_ANIMATION_DETAIL);
        rearTextJson = GetJson<RearTextJson>(JSON_REARING_TEXT);
        shopOtherJson = GetJson<ShopOtherJson>(JSON_SHOP_OTHER);
        shopExchangeJson = GetJson<ShopExchangeJson>(JSON_SHOP_EXCHANGE);
        achievementJson = GetJson<AchievementJson>(JSON_ACHIEVEMENT);
        achievementDailyJson = GetJson<AchievementDailyJson>(JSON_ACHIEVEMENT_DAILY);
        productJson = GetJson<ProductJson>(JSON_PRODUCT);
        combineAnimationJson = GetJson<CombineAnimationJson>(JSON_COMBINE_ANIMATION);
        serifJson = GetJson<SerifJson>(JSON_SERIF);
        // The help list comes from CSVManager rather than a JSON file, so CSVManager's instance
        // must already have its helpList ready when this component wakes.
        helpJson = new HelpJson();
        helpJson.data = CSVManager.GetInstance().helpList;
        // Init runs last because it needs every table above except tips, which InitTips loads
        // itself.
        Init();
    }

    /// <param name="fileName">Resourceにあるファイル名.</param>
    /// <typeparam name="T">型Class.</typeparam>
    public T GetJson<T>(string fileName)
    {
        // The path is the client JSON folder plus the bare name, so "m_item" becomes
        // CLIENT_JSON_PATH + "/m_item.json"; JsonUtility maps the top-level "data" key onto each
        // container's public data field.
        string jsonString = FileManager.ReadString(PathConstant.CLIENT_JSON_PATH + "/" + fileName + ".json");
        return JsonUtility.FromJson<T>(jsonString);
    }

	/// <summary>
	/// Jsonリストを配列に変換する.
	/// </summary>
	/// <returns>配列.</returns>
	/// <param name="list">Jsonリスト.</param>
	/// <typeparam name="T">型Class.</typeparam>
	public Dictionary<int, T> GetDictionary<T>(List<T> list) where T : BaseData
	{
		Dictionary<int, T> dic = new Dictionary<int, T>();
		foreach (T data in list)
		{
			// Dictionary.Add throws ArgumentException on a repeated id, so with this List overload
			// a duplicate id stops the whole build; flowerJson.data is a List and goes through
			// here.
			dic.Add(data.id, data);
		}
		return dic;
	}
	/// <summary>
	/// Jsonリストを配列に変換する.
	/// </summary>
	/// <returns>配列.</returns>
	/// <param name="list">Jsonリスト.</param>
	/// <typeparam name="T">型Class.</typeparam>
	public Dictionary<int, T> GetDictionary<T>(T[] list) where T : BaseData
	{
		Dictionary<int, T> dic = new Dictionary<int, T>();
		foreach (T data in list)
        {
            // With the array overload the first row with an id wins; later rows with the same id
            // are only logged and dropped.
            if (!dic.ContainsKey(data.id))
            {
                dic.Add(data.id, data);
            }
            else
            {
                Debug.Log("<color=yellow>Multi key:" + typeof(T) + data.id + "</color>");
            }
        }
		return dic;
	}
    /// <summary>
    /// 指定したIDのデータを取得する.
    /// </summary>
    /// <returns>そのクラスのオブジェクト.</returns>
    /// <param name="id">指定ID.</param>
    /// <typeparam name="T">型Class.</typeparam>
    public T GetData<T>(int id, Dictionary<int, T> data) where T : BaseData
    {
        // Returns null and logs when the id is absent, so every caller must check for null before
        // using the result, as the Insert and Refresh methods do.
        if (data.ContainsKey(id))
        {
            return data[id];
        }
        Debug.Log("<color=red>id:" + id + " not existing!</color>");
        return null;
    }
    public CombineAnimationJson.CombineAnimationData GetCombineAnimationByIds(int id, int id1)
    {
        // The pair is looked up in either order: for (3, 7) it tries "3_7" and then "7_3",
        // returning null only if neither key was loaded.
        string ids = id + "_" + id1;
        if (combineAnimationDic.ContainsKey(ids))
        {
            return combineAnimationDic[ids];
        }
        ids = id1 + "_" + id;
        if (combineAnimationDic.ContainsKey(ids))
        {
            return combineAnimationDic[ids];
        }
        return null;
    }
    public BaseSeedSeedingFlowerData GetPlantData(int type, int id)
    {
        // The type picks which dictionary the id is looked up in; any value other than SEED or
        // SEEDLING, including FLOWER, resolves against flowerDic.
        switch (type)
        {
            case (int)FenteLio.Constant.ConstantType.TYPE.SEED:
                return GetData<SeedJson.SeedData>(id, seedDic);
            case (int)FenteLio.Constant.ConstantType.TYPE.SEEDLING:
                return GetData<SeedingJson.SeedingData>(id, seedingDic);
            case (int)FenteLio.Constant.ConstantType.TYPE.FLOWER:
                return GetData<FlowerJson.FlowerData>(id, flowerDic);
            default:
                return GetData<FlowerJson.FlowerData>(id, flowerDic);
        }
    }
    public SeedJson.SeedData GetSeedData(int id)
    {
        return GetData<SeedJson.SeedData>(id, seedDic);
    }
    private void Init()
    {
		// These dictionaries must exist before the Insert loops below, because GetPlantData reads
		// seedDic, seedingDic and flowerDic.
		cormDic = GetDictionary(cormJson.data);
        seedDic = GetDictionary(seedJson.data);
        seedingDic = GetDictionary(seedingJson.data);
        flowerDic = GetDictionary(flowerJson.data);
        itemDic = GetDictionary(itemJson.data);
        voiceDic = GetDictionary(voiceJson.data);
        illustrationDic = GetDictionary(illustrationJson.data);
        animationDic = GetDictionary(animationJson.data);
        soilDic = GetDictionary(soilJson.data);
        // Reset here so a repeated Init does not keep entries from an earlier run before
        // InsertIllustrationData adds to it.
        mutiFlowerIllustration = new List<MutiFlowerIllustrationData>();
        for (int i = 0; i < voiceJson.data.Length; i++)
        {
            InsertVoiceData(voiceJson.data[i]);
        }
        for (int i = 0; i < illustrationJson.data.Length; i++)
        {
            InsertIllustrationData(illustrationJson.data[i]);
        }
        for (int i = 0; i < animationJson.data.Length; i++)
        {
            InsertAnimationData(animationJson.data[i]);
        }
        // The memorial refresh comes after the Insert loops so the voice, illustration and
        // animation dictionaries it reads are already built.
        InitRearText();
        RefreshUserMemorials();
        InitTips();
        InitSerif();
        // Keys are the raw ids strings such as "3_7"; on a repeated key the first row is kept and
        // later rows are skipped without a log.
        combineAnimationDic = new Dictionary<string, CombineAnimationJson.CombineAnimationData>();
        for (int i = 0; i < combineAnimationJson.data.Length; i++)
        {
            if (!combineAnimationDic.ContainsKey(combineAnimationJson.data[i].ids))
            {
                combineAnimationDic.Add(combineAnimationJson.data[i].ids, combineAnimationJson.data[i]);
            }
        }
    }
    public void RefreshOwnPlantMemorials()
    {
        // Returns quietly when the model, its update info or the memorial list is missing, leaving
        // plant data as the master tables gave it.
        if (FenteLio.Model.GetInstance == null || FenteLio.Model.GetInstance.UPDATE_INFO == null
            || FenteLio.Model.GetInstance.UPDATE_INFO.player_memorials == null)
        {
            return;
        }
        for (int i = 0; i < FenteLio.Model.GetInstance.UPDATE_INFO.player_memorials.Count; i++)
        {
            var memorialData = FenteLio.Model.GetInstance.UPDATE_INFO.player_memorials[i];
            var data = JsonManager.GetInstance().GetPlantData(memorialData.target_type, memorialData.target_id);
            if (data != null)
            {
                // Copies the acquisition time onto the shared plant entry, so every later reader
                // of seedDic, seedingDic or flowerDic sees it.
                data.get_at = memorialData.get_at;
                data.ClearOwn();
            }
        }
    }
    public void RefreshOwnVoiceMemorials()
    {
        if (FenteLio.Model.GetInstance == null || FenteLio.Model.GetInstance.UPDATE_INFO == null
            || FenteLio.Model.GetInstance.UPDATE_INFO.player_voice_list == null)
        {
            return;
        }
        for (int i = 0; i < FenteLio.Model.GetInstance.UPDATE_INFO.player_voice_list.Count; i++)
        {
            var memorialData = FenteLio.Model.GetInstance.UPDATE_INFO.player_voice_list[i];
            VoiceJson.VoiceData voiceData;
            // Memorials whose id is not in voiceDic are skipped without a log.
            if (JsonManager.GetInstance().voiceDic.TryGetValue(memorialData.id, out voiceData))
            {
                voiceData.get_at = memorialData.get_at;
                // target_id may list several plants joined by '|'; for "12|15|x" the voice is
                // attached to plants 12 and 15, and "x" is ignored because it fails int.TryParse.
                string[] ids = voiceData.target_id.Split('|');
                for (int j = 0; j < ids.Length; j++)
                {
                    int id1;
                    if (int.TryParse(ids[j], out id1))
                    {
                        var data = JsonManager.GetInstance().GetPlantData(voiceData.target_type, id1);
                        if (data != null)
                        {
                            data.AddOwnVoiceData(voiceData);
                        }
                    }
                }
            }
        }
    }
    public void RefreshUserMemorials()
    {
        // Only the model and UPDATE_INFO are checked here; the two Refresh calls below each check
        // their own list.
        if (FenteLio.Model.GetInstance == null || FenteLio.Model.GetInstance.UPDATE_INFO == null)
        {
            return;
        }
        RefreshOwnPlantMemorials();
        RefreshOwnVoiceMemorials();
        // Each owned illustration gets its get_at from the memorial, then is attached to every
        // plant its target_id names, parsed with GetIds.
        for (int i = 0; i < FenteLio.Model.GetInstance.UPDATE_INFO.player_illust_list.Count; i++)
        {
            var memorialData = FenteLio.Model.GetInstance.UPDATE_INFO.player_illust_list[i];
            IllustrationJson.IllustrationData illustrationData;
            if (JsonManager.GetInstance().illustrationDic.TryGetValue(memorialData.id, out illustrationData))
            {
                illustrationData.get_at = memorialData.get_at;
                List<int> ids = GetIds(illustrationData.target_id, '|');
                Debug.Log(illustrationData.target_id);
                for (int j = 0; j < ids.Count; j++)
                {
                    var data = JsonManager.GetInstance().GetPlantData(illustrationData.target_type, ids[j]);
                    if (data != null)
                    {
                        data.AddOwnIllustrationData(illustrationData);
                    }
                }
            }
        }
        // Owned animations follow the same steps as illustrations: set get_at, split target_id on
        // '|', attach to each plant found.
        for (int i = 0; i < FenteLio.Model.GetInstance.UPDATE_INFO.player_animation_list.Count; i++)
        {
            var memorialData = FenteLio.Model.GetInstance.UPDATE_INFO.player_animation_list[i];
            AnimationJson.AnimationData animationData;
            if (JsonManager.GetInstance().animationDic.TryGetValue(memorialData.id, out animationData))
            {
                animationData.get_at = memorialData.get_at;
                List<int> ids = GetIds(animationData.target_id, '|');
                for (int j = 0; j < ids.Count; j++)
                {
                    var data = JsonManager.GetInstance().GetPlantData(animationData.target_type, ids[j]);
                    if (data != null)
                    {
                        data.AddOwnAnimationData(animationData);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 飼育テキスト初期化 .
    /// </summary>
    private void InitRearText()
    {
        // Built fresh on each call; for rows (type 1, id 5), (1, 5) and (1, 6) the result has
        // dic[1][5] with two rows and dic[1][6] with one.
        typeIdMapedReartextDic = new Dictionary<int, Dictionary<int, List<RearTextJson.RearTextData>>>();
        foreach (var data in rearTextJson.data)
        {
            if (!typeIdMapedReartextDic.ContainsKey(data.target_type))
            {
                typeIdMapedReartextDic.Add(data.target_type, new Dictionary<int, List<RearTextJson.RearTextData>>());
            }
            if (!typeIdMapedReartextDic[data.target_type].ContainsKey(data.target_id))
            {
                typeIdMapedReartextDic[data.target_type].Add(data.target_id, new List<RearTextJson.RearTextData>());
            }
            typeIdMapedReartextDic[data.target_type][data.target_id].Add(data);
        }
    }
    /// <summary>
    /// 音声データをストックする.
    /// </summary>
    /// <param name="data">音声データ.</param>
    private void InsertVoiceData(VoiceJson.VoiceData data)
    {
        // Splits target_id on '|' and parses each part; parts that are not integers and ids that
        // GetPlantData cannot find are skipped, so one voice row can attach to several plants or
        // none.
        string[] ids = data.target_id.Split(new char[] { '|' });
        for (int i = 0; i < ids.Length; i++)
        {
            int id;
            if (int.TryParse(ids[i], out id))
            {
                var plantData = JsonManager.GetInstance().GetPlantData(data.target_type, id);
                if (plantData != null)
                {
                    plantData.AddVoiceData(data);
                }
            }
        }
    }
    /// <summary>
    /// 図鑑データをストックする.
    /// </summary>
    /// <param name="data">図鑑データ.</param>
    private void InsertIllustrationData(IllustrationJson.IllustrationData data)
    {
        List<int> ids = GetIds(data.target_id, '|');
        // The count is of parsed ids, so "3|x" yields one id and does not go into
        // mutiFlowerIllustration, while "3|4" does.
        if (ids.Count > 1)
        {
            var mdata = new MutiFlowerIllustrationData();
            mdata.ids = ids;
            mdata.illustrationData = data;
            mutiFlowerIllustration.Add(mdata);
        }
        // Whether or not it was recorded above, the illustration is also attached to each plant it
        // names.
        for (int j = 0; j < ids.Count; j++)
        {
            var plantData = JsonManager.GetInstance().GetPlantData(data.target_type, ids[j]);
            if (plantData != null)
            {
                plantData.AddIllustrationData(data);
            }
        }
    }
    /// <summary>
    /// アニメーションデータをストックする.
    /// </summary>
    /// <param name="data">アニメーションデータ.</param>
    private void InsertAnimationData(AnimationJson.AnimationData data)
    {
        // An animation row is attached to each plant named in its '|'-separated target_id;
        // unparsable parts and unknown ids are skipped.
        List<int> ids = GetIds(data.target_id, '|');
        for (int j = 0; j < ids.Count; j++)
        {
            var plantData = JsonManager.GetInstance().GetPlantData(data.target_type, ids[j]);
            if (plantData != null)
            {
                plantData.AddAnimationData(data);
            }
        }
    }
    public static List<List<int>> GetIllustrationVoiceIds(string text)
    {
        // Splits into groups on '|' and each group into ids on '_': "1_2|3" gives [[1, 2], [3]],
        // and an empty group gives an empty inner list rather than being dropped.
        string[] groups = text.Split('|');
        List<List<int>> ids = new List<List<int>>();
        foreach (var group in groups)
        {
            List<int> groupIds = GetIds(group, '_');
            ids.Add(groupIds);
        }
        return ids;
    }
    public static List<int> GetIds(string text, char splitChar)
    {
        // Non-numeric parts are dropped, so "4||5" gives [4, 5] and an empty string gives an empty
        // list.
        string[] parts = text.Split(splitChar);
        List<int> ids = new List<int>();
        for (int j = 0; j < parts.Length; j++)
        {
            int id;
            if (int.TryParse(parts[j], out id))
            {
                ids.Add(id);
            }
        }
        return ids;
    }
    private void InitTips()
    {
        // Tips are read from file here rather than in Awake; each call deserializes a new object,
        // so the running totals below never add onto totals from an earlier call.
        tipsJson = GetJson<TipsJson>(JSON_TIPS);
        int oldProb = 0;
        for (int i = 0; i < tipsJson.data.Length; i++)
        {
            // Rewrites each probability as a running total: weights 10, 30, 60 become 10, 40, 100,
            // so the last entry holds the sum of all weights.
            oldProb = oldProb + tipsJson.data[i].probability;
            tipsJson.data[i].probability = oldProb;
        }
    }
    private void InitSerif()
    {
        var data = serifJson.data;
        // Group lists keep the order of serifJson.data; a group id seen once still gets a one-item
        // list.
        serifDic = new Dictionary<int, List<SerifJson.SerifData>>();
        for (int i = 0; i < data.Count; i++)
        {
            if (!serifDic.ContainsKey(data[i].serif_group_id))
            {
                serifDic.Add(data[i].serif_group_id, new List<SerifJson.SerifData>());
            }
            serifDic[data[i].serif_group_id].Add(data[i]);
        }
    }
}
