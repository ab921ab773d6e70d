/*
 * Profile page that rebuilds all of its contents from Model.GetInstance.UPDATE_INFO on every
 * enable. That covers name, player code, days since the account was created, four planter slots,
 * collection counts and the account-migration buttons. Start wires the tab toggles once, and
 * ToggleHandler switches between the left and right panels and recolours the tabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FenteLio;

/// <summary>
/// プロフィールページ
/// </summary>
public class Profile : BasePage
{
    public Text nameText;
    public Text idText;
    public Text dayText;
    public List<Image> iconList;
    public List<Image> imageList;
    public Text type1;
    public Text type2;
    public Text type3;
    public Text type;
    public List<ShopToggle> shopToggleList;
    public GameObject left;
    public GameObject right;
    public Button btn_changename;
    public Button btn_migration;

    public Button btn_issue_migration;  //引継ぎID発行

    public InputField input_migration;

    private MigrationLogic mMigrationLogic;
    private IssueMigrationLogic mIssueMigrationLogic;   //引継ぎID発行通信
    void OnEnable()
    {
        SingleMonoBehaviour<MyPage>.GetInstance().PlayBGMVoice(BGMSound.BGM_005.ToString());


        nameText.text = Model.GetInstance.UPDATE_INFO.player.name;
        idText.text =  Model.GetInstance.UPDATE_INFO.player.p_code;
        // Shows the day count between the current server timestamp and created_at, as computed by
        // TimeUtil.GetDays.
        dayText.text = string.Format("{0}日", TimeUtil.GetDays(TimeUtil.GetCurrentServerTimeStamp(), Model.GetInstance.UPDATE_INFO.player.created_at));

        var planterList = Model.GetInstance.UPDATE_INFO.planter_list;
        var planterLength = planterList.Count;
        // Exactly four slots are drawn. Planters beyond the fourth are not shown, and a missing
        // planter or one with target_type 0 leaves its slot showing the empty frame.
        for (int i = 0; i < 4; i++)
        {
            if (i < planterLength && planterList[i] != null && planterList[i].target_type != 0)
            {
                iconList[i].gameObject.SetActive(true);
                // For a filled slot, both the slot's Image and its parent's Image are disabled,
                // and the head sprite for the planter's target type and id goes into imageList[i].
                iconList[i].enabled = false;
                iconList[i].transform.parent.GetComponent<Image>().enabled = false;
                imageList[i].sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetHeadIcon((HeadSpriteType)planterList[i].target_type, planterList[i].target_id);
            }
            else
            {
                iconList[i].gameObject.SetActive(false);
                iconList[i].transform.parent.GetComponent<Image>().enabled = true;
            }
        }

        // Memorials are counted per target_type 1, 2 and 3 and shown against the row counts of the
        // seed, seeding and flower tables.
        int type1Num = GetTypeNum(1);
        int type2Num = GetTypeNum(2);
        int type3Num = GetTypeNum(3);

        var instance = SingleMonoBehaviour<JsonManager>.GetInstance();
        type1.text = string.Format("{0}    {1}", "タネコ", string.Format("{0}/{1}種類", type1Num, instance.seedJson.data.Count));
        type2.text = string.Format("{0}    {1}", "コナエ", string.Format("{0}/{1}種類", type2Num, instance.seedingJson.data.Count));
        type3.text = string.Format("{0}    {1}", "オハナ", string.Format("{0}/{1}種類", type3Num, instance.flowerJson.data.Count));
        
        UpdateInformation update = Model.GetInstance.UPDATE_INFO;
        // Owned voices, illustrations and animations added together, e.g. 3 + 5 + 2 = 10, shown
        // against the memorial rows of the three tables, the only rows that can be owned.
        var allLength = update.player_voice_list.Count + update.player_illust_list.Count + update.player_animation_list.Count;
        var sizeLength =  instance.voiceJson.data.Count(d => d.is_memorial == 1) +  instance.illustrationJson.data.Count(d => d.is_memorial == 1) +  instance.animationJson.data.Count(d => d.is_memorial == 1);
        type.text = string.Format("{0}/{1}種類", allLength, sizeLength);

        // An existing MigrationLogic component is reused; one is added only if the object has
        // none.
        mMigrationLogic = this.GetComponent<MigrationLogic>();
        if (mMigrationLogic == null)
        {
            mMigrationLogic = this.gameObject.AddComponent<MigrationLogic>();
        }

        // The private field is empty on the first enable, so the component is added then and
        // reused on later enables.
        if (mIssueMigrationLogic == null)
        {
            mIssueMigrationLogic = this.gameObject.AddComponent<IssueMigrationLogic>();
        }

        // Listeners are replaced on every enable, so each button keeps one handler.
        if (btn_changename != null)
        {
            btn_changename.onClick.RemoveAllListeners();
            btn_changename.onClick.AddListener(() =>
            {
                SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<ChangeNameDialog>();
            });
        }
        if (btn_migration != null)
        {
            btn_migration.onClick.RemoveAllListeners();
            btn_migration.onClick.AddListener(()=>
            {
                // The trimmed input must be non-empty; blank or whitespace-only input shows the
                // prompt dialog instead.
                if (!string.IsNullOrEmpty(input_migration.text.Trim()))
                {
                    mMigrationLogic.data = new MigrationData();
                    mMigrationLogic.data.code = input_migration.text.Trim();
                    // The completion callback is set before SendAPI so it is in place when the
                    // request finishes. It clears actionYes before loading the Splash scene, so
                    // the shared dialog does not reload the scene on a later "yes".
                    mMigrationLogic.complete = () =>
                    {
                        SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog.ShowMessage("IDを認証しました", "ゲームを再起動します。", false, true);
                        SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog.actionYes = () =>
                        {
                            SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog.actionYes = null;
                            SingleMonoBehaviour<SceneCombineManager>.GetInstance().LoadScene(SceneEnum.Splash, false);
                        };
                    };
                    mMigrationLogic.SendAPI();
                    // The sound plays as soon as the request is sent, not when it completes.
                    SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
                }

                else
                {
                    SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog.ShowMessage("入力を確認できません", "入力を行ってください。", false, true);
                }
            });
        }

        //引継ぎID発行
        if (btn_issue_migration != null)
        {
            btn_issue_migration.onClick.RemoveAllListeners();
            btn_issue_migration.onClick.AddListener(()=>
            {
                // An unexpired code needs no new request: it must exist (code_end_at > 0) and its
                // end must not have passed.
                if(Model.GetInstance.UPDATE_INFO.player.code_end_at > 0 &&
                 TimeUtil.GetCurrentServerTimeStamp() < Model.GetInstance.UPDATE_INFO.player.code_end_at)
                        {   //有効期限内
                            var dialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<IssueMigrationDialog>();
                        }else
                        {
                            // When no valid code exists, a new one is requested first, and the
                            // dialog opens only in the completion callback.
                            mIssueMigrationLogic.complete = ()=>{
                                 var dialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<IssueMigrationDialog>();
                            };
                            mIssueMigrationLogic.SendAPI();
                        }
            });
        }
    }

    /// <summary>
    /// Counts the player's memorials with the given target_type. For example, three memorials of
    /// type 2 return 3.
    /// </summary>
    private int GetTypeNum(int type)
    {
        return Model.GetInstance.UPDATE_INFO.player_memorials.Where(result => result.target_type == type).Count();
    }

    /// <summary>
    /// Each toggle reports its name to ToggleHandler.
    /// </summary>
    void Start () {
	    var length = shopToggleList.Count;
        for (int i = 0; i < length; i++)
        {
            shopToggleList[i].unityAction = ToggleHandler;
        }
	}
    
    /// <summary>
    /// Only the names "Left" and "Right" are handled; any other name changes nothing.
    /// </summary>
    void ToggleHandler(string toggleName)
    {
        switch (toggleName)
        {
            case "Left":
                left.SetActive(true);
                right.SetActive(false);
                SetColor(tabTextList[0], tabImageList[0]);
                break;
            case "Right":
                left.SetActive(false);
                right.SetActive(true);
                SetColor(tabTextList[1], tabImageList[1]);
                break;
        }
    }

    public List<Sprite> sprite_backs;
    public List<Text> tabTextList;
    public List<Image> tabImageList;

    /// <summary>
    /// Every tab is reset to white first, so only the selected tab ends up with orange text (255,
    /// 179, 59) and a fully transparent image.
    /// </summary>
    private void SetColor(Text text, Image image)
    {
        foreach (var obj in tabTextList)
        {
            obj.color = Color.white;
        }

        foreach (var obj in tabImageList)
        {
            obj.color = Color.white;
        }

        text.color = new Color(255 / 255f, 179 / 255f, 59 / 255f);
        image.color = new Color(1, 1, 1, 0);
    }
}
