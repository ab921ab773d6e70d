/*
 * Runs the seed-bed page: it builds a grid of bed slots, redraws them from
 * Model.GetInstance.UPDATE_INFO.seedbed_list, and lets the player plant an empty bed by choosing
 * amounts from five CCNEKTL stocks, evolve or speed up a growing corm, move a seed to a planter,
 * or sell seeds. Each server action fills the data of a sibling SeedBed*Logic component, sets its
 * complete callback and calls SendAPI; most callbacks then call ResetData to redraw the page from
 * the Model. Slot i in items always stands for seedbed_list[i]. Selections are shown by
 * reparenting objects onto img_mask, with mMaskedObjects recording each object's original parent.
 * Awake runs before OnEnable, so Init has created the slots before the first redraw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace FenteLio
{
    public class Naedoko : BasePage
    {
        public Text txt_coin;
        public Text txt_level;
        public Text txt_maxCCNEKTL;
        /// <summary>
        /// Upper limit handed to the colour slider; SetCCNEKTLs overwrites it on every redraw
        /// according to how many stocks are non-zero, so the inspector value only matters until the
        /// first redraw.
        /// </summary>
        public int maxCCNEKTL = 30;
        public Text txt_max_subCCNEKTL;
        public int maxSubCCNEKTL = 10;
        public Text txt_sale;
        /// <summary>
        /// Least total the five chosen amounts must reach before the confirm button is enabled;
        /// SetCCNEKTLs also sets it on every redraw.
        /// </summary>
        private int mMinCCNEKTL = 15;

        public Button btn_coin;
        public Button btn_sell;
        public Button btn_jyoro;
        public Button btn_closemask;
        public Button btn_confirm;
        public GameObject sell;
        /// <summary>
        /// Five stock buttons; index 0..4 matches water1..water5, the entries of mColorValues and
        /// colorSprites.
        /// </summary>
        public List<Button> ccnektls;
        public Text txt_num;

        public Image img_subslider;
        public Image img_mask;

        public Sprite[] colorSprites;

        public Slider subSlider;
        public ColorSlider slider;
        public GameObject itemPrefab;
        public Transform[] groups;
        /// <summary>
        /// Filled by Init in group order, four per group, so the list index lines up with the
        /// seedbed_list index used throughout.
        /// </summary>
        public List<NaedokoItem> items;
        public Image img_item_count;
        public Text txt_item_count;

        /// <summary>
        /// Real-time moment of the next countdown refresh; Update pushes it one second ahead each
        /// time it fires.
        /// </summary>
        float mNextUpdateTime;

        /// <summary>
        /// The stock button whose sub-slider is open, or null when none is open; OnCcnetktlClick
        /// and OnMaskClick use it to tell opening from committing.
        /// </summary>
        public GameObject mSelectCcnetktl;
        int mSelectCcnetktlId;

        int mTotal;

        SeedBedPlantLogic mSeedBedPlantLogic;
        SeedBedTransPlantLogic mSeedBedTransPlantLogic;
        SeedBedEvolutionLogic mSeedBedEvolutionLogic;
        SeedBedItemUseLogic mSeedBedItemUseLogic;
        SeedBedSellLogic mSeedBedSellLogic;

        NaedokoItem mSelectEmptyItem;
        NaedokoItem mSelectCormItem;

        /// <summary>
        /// Chosen amount per stock, five entries in button order; OnConfirmClick sends them joined
        /// by commas.
        /// </summary>
        List<int> mColorValues;

        /// <summary>
        /// True between the first and second press of the sell button, while seeds can be picked
        /// for sale.
        /// </summary>
        bool mIsSellSelected;

        /// <summary>
        /// Created fresh each time sell mode starts, so it stays null until the sell button has
        /// been pressed once.
        /// </summary>
        List<NaedokoItem> mSelectSeeds;

        NaedokoItem mCurrentNaedokoItem;

        /// <summary>
        /// Maps each object lifted onto img_mask to the parent it came from, so HideMask can put it
        /// back.
        /// </summary>
        Dictionary<Transform, Transform> mMaskedObjects;

        float mPreBGMVolume;
        float mPreSEVolume;
        float mPreVOICEVolume;

        public RainEffect rain;

        public GameObject dustPrefab;

        MenuContainer mMenuContainer;

        public AdsChecker adsChecker;

        /// <summary>
        /// Sets up once: hides the template prefab, builds the slots, wires the buttons and picks
        /// up the logic components that live on the same GameObject. The sub-slider starts hidden
        /// until a stock button is picked.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            itemPrefab.SetActive(false);

            mMenuContainer = GetComponentInChildren<MenuContainer>(true);

            Init();

            btn_coin.onClick.AddListener(OnAddCoin);

            btn_confirm.onClick.AddListener(OnConfirmClick);
            btn_sell.onClick.AddListener(OnSellClick);
            if (btn_jyoro != null)
                btn_jyoro.onClick.AddListener(OnJyoro);
            btn_closemask.onClick.AddListener(OnCloseMaskClick);

            mSeedBedPlantLogic = GetComponent<SeedBedPlantLogic>();
            mSeedBedTransPlantLogic = GetComponent<SeedBedTransPlantLogic>();
            mSeedBedEvolutionLogic = GetComponent<SeedBedEvolutionLogic>();
            mSeedBedItemUseLogic = GetComponent<SeedBedItemUseLogic>();
            mSeedBedSellLogic = GetComponent<SeedBedSellLogic>();

            subSlider.onValueChanged.AddListener(OnSubSliderValueChange);
            subSlider.gameObject.SetActive(false);
        }

        /// <summary>
        /// Creates four slots in each group and routes their click callbacks back to this page.
        /// Each group's HorizontalLayoutGroup is run once by hand and then disabled, so slot
        /// positions stay fixed when slots are later hidden or their children are moved onto the
        /// mask.
        /// </summary>
        void Init()
        {
            for (int i = 0; i < groups.Length; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    var temp = GameObject.Instantiate(itemPrefab);
                    temp.SetActive(true);
                    temp.transform.SetParent(groups[i]);
                    temp.transform.localScale = Vector3.one;
                    temp.transform.localPosition = Vector3.zero;
                    var item = temp.GetComponent<NaedokoItem>();
                    item.cormAction = OnCormClick;
                    item.seedAction = OnSeedClick;
                    // Empty beds get a click sound here; OnEmptyClick itself stays silent because
                    // SetBeds also calls it to make the first empty bed the default choice.
                    item.emptyAction = (NaedokoItem nae) => {
                        SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
                        OnEmptyClick(nae);
                    };
                    items.Add(item);
                }
            }

            foreach (Transform group in groups)
            {
                HorizontalLayoutGroup hlg = group.GetComponent<HorizontalLayoutGroup>();
                hlg.CalculateLayoutInputHorizontal();
                hlg.CalculateLayoutInputVertical();
                hlg.SetLayoutHorizontal();
                hlg.SetLayoutVertical();
                hlg.enabled = false;
            }
        }

        /// <summary>
        /// Redraws the stock buttons and then the beds from the current Model; every server
        /// callback on this page ends up here.
        /// </summary>
        void ResetData()
        {
            SetCCNEKTLs();
            SetBeds();
        }


        /// <summary>
        /// Resets the selection state on every show. mColorValues must exist before ResetData,
        /// because SetCCNEKTLs zeroes it and passes it to the slider.
        /// </summary>
        void OnEnable()
        {
            txt_level.text = "苗床レベル\r\n<size=54>" + Model.GetInstance.UPDATE_INFO.player_info.bed_lv.ToString() + "</size>";
            txt_coin.text = Model.GetInstance.UPDATE_INFO.player.sol + "";

            mIsSellSelected = false;
            btn_confirm.enabled = false;

            btn_confirm.GetComponent<Image>().color = Color.grey;

            subSlider.value = 0;
            mColorValues = new List<int>();
            mColorValues.Add(0);
            mColorValues.Add(0);
            mColorValues.Add(0);
            mColorValues.Add(0);
            mColorValues.Add(0);
            slider.SetValue(mColorValues, maxCCNEKTL);

            mSelectEmptyItem = null;

            ResetData();

            SingleMonoBehaviour<MyPage>.GetInstance().PlayBGMVoice(BGMSound.BGM_001.ToString());

            // The tutorial coroutine starts only when TutorialNaedoko(true) returns false.
            if (!SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().TutorialNaedoko(true))
            {
                StartCoroutine(_DelayTutorial());
            }
        }

        /// <summary>
        /// Blocks UI input, waits one frame and then one second, fills the tutorial dialog's three
        /// parallel lists with one entry each, shows it and turns input back on.
        /// </summary>
        IEnumerator _DelayTutorial()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().SendTutorialStatus(1);
            SingleMonoBehaviour<MyPage>.GetInstance().DisableUIEvent();

            yield return null;

            yield return new WaitForSeconds(1);

            List<string> sprite_names = new List<string>();
            sprite_names.Add("1");
            List<string> titles = new List<string>();
            titles.Add("育成方法(苗床)");
            List<string> msgs = new List<string>();
            msgs.Add("ココネクタルを組み合わせて種球を生成しよう！\n孵化するとタネコが産まれるよ！\nタネコが産まれたらタップでプランターに移してあげよう！");

            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().sprite_names = sprite_names;
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().titles = titles;
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().msgs = msgs;
            SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<TutorialPhase1Dialog>();

            SingleMonoBehaviour<MyPage>.GetInstance().EnableUIEvent();
        }

        /// <summary>
        /// Hides the NaedokoBeginDialog if MyPage has one, so it does not stay up after the page is
        /// closed.
        /// </summary>
        void OnDisable()
        {
            Debug.Log("OnDisable");

            if( SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<NaedokoBeginDialog>() != null)
            {
                SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<NaedokoBeginDialog>().gameObject.SetActive(false);
            }
            
        }

        /// <summary>
        /// Countdowns refresh once per second of real time, so a changed Time.timeScale does not
        /// slow them. The stock number label and the item badge are updated every frame.
        /// </summary>
        void Update()
        {
            if(mNextUpdateTime < Time.realtimeSinceStartup)
            {
                mNextUpdateTime = Time.realtimeSinceStartup + 1f;
                RefreshSeedBed();
            }

            txt_num.text = Mathf.RoundToInt(subSlider.value).ToString();

            // The badge shows the count that ItemUseDialog.GetItemNum(6) returns and is hidden
            // when that count is zero or less.
            if(ItemUseDialog.GetItemNum(6)<=0)
            {
                img_item_count.gameObject.SetActive(false);
            }
            else
            {
                txt_item_count.text = ItemUseDialog.GetItemNum(6) + "";
                img_item_count.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Only beds with bed &gt; 0 get a countdown. A positive remainder is split into time/60
        /// and time%60, each padded to two digits: 125 gives 02:05, and a value of 6000 or more
        /// gives a three-digit first field. A remainder of zero or less shows 00:00 with the
        /// time-over image instead.
        /// </summary>
        void RefreshSeedBed()
        {
            var seedbeds = Model.GetInstance.UPDATE_INFO.seedbed_list;
            for (int i = 0; i < seedbeds.Count; i++)
            {
                if(seedbeds[i].bed > 0)
                {                                                                
                    var time = GetTimeRemain(seedbeds[i]);
                    if (time > 0)
                    {
                        items[i].img_time.gameObject.SetActive(true);
                        items[i].img_timeover.gameObject.SetActive(false);
                        string hourStr = (time / 60 >= 10 ? (time / 60) + "" : "0" + (time / 60));
                        string minStr = (time % 60 >= 10 ? (time % 60) + "" : "0" + (time % 60));
                        items[i].txt_time.text = hourStr + ":" + minStr;
                        // Color takes 0..1 floats, so each byte value is divided by 255.
                        items[i].txt_time.color = new Color(255 / (float)255, 179 / (float)255, 59 / (float)255);
                    }
                    else
                    {
                        items[i].txt_time.text = "00:00";
                        items[i].img_time.gameObject.SetActive(false);
                        items[i].img_timeover.gameObject.SetActive(true);
                        items[i].txt_time.color = new Color(255 / (float)255, 94 / (float)255, 94 / (float)255);
                    }
                }
            }
        }

        /// <summary>
        /// Counts the non-zero stocks, since SetCCNEKTL returns 1 for each of them, and picks the
        /// slider limits from that count. For example, three non-zero stocks give max 30 and min
        /// 15. With zero or one stock, every button is shadowed and disabled again, including one
        /// that SetCCNEKTL has just enabled. With zero stocks the 999 limit blanks the max label.
        /// </summary>
        void SetCCNEKTLs()
        {
            int count = 0;
            count += SetCCNEKTL(ccnektls[0], Model.GetInstance.UPDATE_INFO.player_basicwater.water1);
            count += SetCCNEKTL(ccnektls[1], Model.GetInstance.UPDATE_INFO.player_basicwater.water2);
            count += SetCCNEKTL(ccnektls[2], Model.GetInstance.UPDATE_INFO.player_basicwater.water3);
            count += SetCCNEKTL(ccnektls[3], Model.GetInstance.UPDATE_INFO.player_basicwater.water4);
            count += SetCCNEKTL(ccnektls[4], Model.GetInstance.UPDATE_INFO.player_basicwater.water5);

            switch (count)
            {
                case 0:
                    maxCCNEKTL = 999;
                    mMinCCNEKTL = 0;
                    foreach (var btn in ccnektls)
                    {
                        btn.transform.FindChild("Shadow").gameObject.SetActive(true);
                        btn.enabled = false;
                    }
                    break;
                case 1:
                    maxCCNEKTL = 10;
                    mMinCCNEKTL = 10;
                    foreach (var btn in ccnektls)
                    {
                        btn.transform.FindChild("Shadow").gameObject.SetActive(true);
                        btn.enabled = false;
                    }
                    break;
                case 2:
                    maxCCNEKTL = 30;
                    mMinCCNEKTL = 15;
                    break;
                case 3:
                    maxCCNEKTL = 30;
                    mMinCCNEKTL = 15;
                    break;
                case 4:
                    maxCCNEKTL = 40;
                    mMinCCNEKTL = 25;
                    break;
                case 5:
                    maxCCNEKTL = 50;
                    mMinCCNEKTL = 25;
                    break;
            }

            if(maxCCNEKTL == 999)
            {
                txt_maxCCNEKTL.text = string.Empty;
            }
            else
            {
                txt_maxCCNEKTL.text = maxCCNEKTL + "";
            }

            // Any earlier choice is thrown away: the confirm button goes grey and inactive, and
            // all five amounts return to zero.
            btn_confirm.GetComponent<Image>().color = Color.grey;
            btn_confirm.enabled = false;

            for (int i = 0; i < mColorValues.Count; i++)
            {
                mColorValues[i] = 0;
            }

            slider.SetValue(mColorValues, maxCCNEKTL);
        }

        /// <summary>
        /// Shows what would be left in a stock while its sub-slider is dragged.
        /// </summary>
        void SetTempCCNEKTL(Button btn, int num)
        {
            btn.transform.FindChild("Left").GetComponent<Text>().text = num.ToString();
            btn.transform.FindChild("Right").GetComponent<Text>().text = "/200";
        }

        /// <summary>
        /// Returns 1 when the stock is positive and 0 otherwise, so summing the five calls counts
        /// the usable stocks.
        /// </summary>
        int SetCCNEKTL(Button btn, int num)
        {
            if (num <= 0)
            {
                DisableCCNEKTL(btn, num);
                return 0;
            }

            EnableCCNEKTL(btn, num);//when set data is non zero
            return 1;
        }

        void EnableCCNEKTL(Button btn, int num)
        {
            btn.transform.FindChild("Left").GetComponent<Text>().text = num.ToString();
            btn.transform.FindChild("Right").GetComponent<Text>().text = "/200";
            btn.transform.FindChild("Shadow").gameObject.SetActive(false);
            btn.enabled = true;
        }

        /// <summary>
        /// Zero or negative stocks show an empty left label and "0" on the right; positive stocks
        /// keep the "n /200" form. Both cases are shadowed and made unclickable.
        /// </summary>
        void DisableCCNEKTL(Button btn, int num)
        {
            if (num <= 0)
            {//when set data zero
                btn.transform.FindChild("Left").GetComponent<Text>().text = string.Empty;
                btn.transform.FindChild("Right").GetComponent<Text>().text = "0";
            }
            else
            {//When set data is non zero
                btn.transform.FindChild("Left").GetComponent<Text>().text = num.ToString();
                btn.transform.FindChild("Right").GetComponent<Text>().text = "/200";
            }
            
            btn.transform.FindChild("Shadow").gameObject.SetActive(true);
            btn.enabled = false;
        }

        /// <summary>
        /// Builds a SeedBedInfo whose time is the whole-second game time plus 1 or 2, because
        /// Random.Range with int arguments excludes its upper bound.
        /// </summary>
        SeedBedInfo GetSeedBedInfo(int bed, int bed_seed, int index)
        {
            return new SeedBedInfo
            {
                bed = bed,
                bed_seed = bed_seed,
                index = index,
                time = (int)Time.time + Random.Range(1, 3)
            };
        }
        /// <summary>
        /// Draws every slot from its status: -1 not open, 0 empty, 1 corm with its icon, 2 seed
        /// with its sprite. The sell button stays grey and disabled unless at least one status 2
        /// bed exists. mSelectEmptyItem is cleared first, so the first empty bed found becomes the
        /// selected target. If there is no empty bed, every stock button is disabled, whatever
        /// SetCCNEKTLs decided.
        /// </summary>
        void SetBeds()
        {
            var seedbeds = Model.GetInstance.UPDATE_INFO.seedbed_list;

            mSelectEmptyItem = null;
            btn_sell.GetComponent<Image>().color = Color.grey;
            btn_sell.transform.FindChild("Image").GetComponent<Image>().color = Color.grey;
            btn_sell.enabled = false;
            bool hasEmpty = false;
            for (int i = 0; i < seedbeds.Count; i++)
            {
                var item = items[i];
                item.gameObject.SetActive(true);
                if (seedbeds[i].status == -1)
                {
                    //Show half of them
                    if(i%2==0)
                    { 
                        // Even indices show the not-open look; odd indices are hidden. Because
                        // layout is frozen, the hidden slots leave gaps instead of pulling their
                        // neighbours over.
                        item.ShowNotOpen();
                    }
                    else
                    {
                        item.gameObject.SetActive(false);
                    }
                }
                else if (seedbeds[i].status == 0)
                {
                    hasEmpty = true;
                    item.ShowEmpty();
                    if (mSelectEmptyItem == null)
                        OnEmptyClick(item);
                }
                else if (seedbeds[i].status == 1)
                {
                    item.ShowCorm();
                    item.img_cormicon.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetHeadIcon(HeadSpriteType.Corm, seedbeds[i].bed);
                }
                else if (seedbeds[i].status == 2)
                {
                    btn_sell.GetComponent<Image>().color = Color.white;
                    btn_sell.transform.FindChild("Image").GetComponent<Image>().color = Color.white;
                    btn_sell.enabled = true;
                    item.ShowSeed();
                    item.img_seed.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetStaticCharaSprite(1, seedbeds[i].bed_seed, 0);
                }
            }

            if (!hasEmpty)
            {
                foreach (var btn in ccnektls)
                {
                    btn.transform.FindChild("Shadow").gameObject.SetActive(true);
                    btn.enabled = false;
                }
            }

            // Masked-object bookkeeping starts empty after a redraw.
            mMaskedObjects = new Dictionary<Transform, Transform>();

            RefreshSeedBed();
        }

        /// <summary>
        /// Clamps the dragged value to the amount actually held in the selected stock and previews
        /// the remainder on its button. For example, with 12 held and a drag to 20.4, val rounds to
        /// 20 and is clamped to 12, and the button shows 0. Writing subSlider.value fires this
        /// listener once more with the clamped value, which then stays the same.
        /// </summary>
        void OnSubSliderValueChange(float value)
        {
            if (mSelectCcnetktl != null)
            {
                int total = 0;
                switch (mSelectCcnetktlId)
                {
                    case 0:
                        total = Model.GetInstance.UPDATE_INFO.player_basicwater.water1;
                        break;
                    case 1:
                        total = Model.GetInstance.UPDATE_INFO.player_basicwater.water2;
                        break;
                    case 2:
                        total = Model.GetInstance.UPDATE_INFO.player_basicwater.water3;
                        break;
                    case 3:
                        total = Model.GetInstance.UPDATE_INFO.player_basicwater.water4;
                        break;
                    case 4:
                        total = Model.GetInstance.UPDATE_INFO.player_basicwater.water5;
                        break;
                }
                int val = Mathf.RoundToInt(value);
                val = Mathf.Min(total, val);
                subSlider.value = val;
                txt_num.text = val.ToString();
                SetTempCCNEKTL(mSelectCcnetktl.GetComponent<Button>(), total - val);
            }
        }
        /// <summary>
        /// Closes an open sub-slider and commits its rounded value to the selected stock. It then
        /// sums all five amounts to decide the confirm state. For example, amounts 10,5,0,0,0 make
        /// 15, which enables confirm when the minimum is 15.
        /// </summary>
        public void OnMaskClick()
        {
            if(mSelectCcnetktl != null)
            {
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_003.ToString());
                HideMask();
                subSlider.gameObject.SetActive(false);
                mSelectCcnetktl = null;

                mColorValues[mSelectCcnetktlId] = Mathf.RoundToInt(subSlider.value);
                slider.SetValue(mColorValues, maxCCNEKTL);

                mTotal = 0;
                foreach(var val in mColorValues)
                {
                    mTotal += val;
                }

                if (mTotal >= mMinCCNEKTL)
                {
                    btn_confirm.GetComponent<Image>().color = Color.white;
                    btn_confirm.enabled = true;
                }
                else
                {
                    btn_confirm.GetComponent<Image>().color = Color.grey;
                    btn_confirm.enabled = false;
                }
            }            
        }

        /// <summary>
        /// The first press opens the sub-slider for this stock, tinted with its sprite, and lifts
        /// the pressed button above the mask. A later press while a stock is open commits the value
        /// the same way OnMaskClick does. The close button is hidden while a stock is open, so the
        /// mask or a stock button has to end the selection.
        /// </summary>
        public void OnCcnetktlClick(int id)
        {
            if (mSelectCcnetktl != null && EventSystem.current.currentSelectedGameObject)
            {
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_003.ToString());
                HideMask();
                subSlider.gameObject.SetActive(false);
                mSelectCcnetktl = null;

                mColorValues[id] = Mathf.RoundToInt(subSlider.value);
                slider.SetValue(mColorValues, maxCCNEKTL);

                mTotal = 0;
                foreach (var val in mColorValues)
                {
                    mTotal += val;
                }

                if(mTotal >= mMinCCNEKTL)
                {
                    btn_confirm.GetComponent<Image>().color = Color.white;
                    btn_confirm.enabled = true;
                }
                else
                {
                    btn_confirm.GetComponent<Image>().color = Color.grey;
                    btn_confirm.enabled = false;
                }
            }
            else
            {
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
                // The pressed button is read from the EventSystem, since the id argument only
                // carries the index.
                mSelectCcnetktl = EventSystem.current.currentSelectedGameObject;
                mSelectCcnetktlId = id;
                img_subslider.sprite = colorSprites[id];

                List<Transform> transList = new List<Transform>();
                transList.Add(EventSystem.current.currentSelectedGameObject.transform);
                ShowMask(transList);
                btn_closemask.gameObject.SetActive(false);

                subSlider.value = mColorValues[id];
                subSlider.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Plants the selected empty bed. The request carries that bed's id and the five amounts
        /// joined by commas, for example "10,5,0,0,0". This relies on mSelectEmptyItem being one of
        /// items, because its list index picks the bed.
        /// </summary>
        void OnConfirmClick()
        {
            Debug.Log("OnConfirmClick");
            mSeedBedPlantLogic.data = new SeedBedPlant();
            mSeedBedPlantLogic.data.id = Model.GetInstance.UPDATE_INFO.seedbed_list[items.IndexOf(mSelectEmptyItem)].id;
            string temp = string.Empty;
            for (int i = 0; i < mColorValues.Count; i++)
            {
                temp += mColorValues[i];
                if (i < mColorValues.Count - 1)
                    temp += ",";
            }
            mSeedBedPlantLogic.data.item = temp;
            // The slot index is captured before the request is sent, so the cloud plays on the
            // same slot after ResetData has redrawn everything.
            var tempIndex = items.IndexOf(mSelectEmptyItem);
            mSeedBedPlantLogic.complete = () => {
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_006.ToString());
                ResetData();
                Debug.Log(items.Count);
                items[tempIndex].PlayCloud();
            };
            mSeedBedPlantLogic.SendAPI();
        }

        /// <summary>
        /// Works only on beds with bed &gt; 0. When no time remains, the corm is evolved right
        /// away; otherwise the item dialog is offered, and OnItemUse runs if the player accepts.
        /// </summary>
        void OnCormClick(NaedokoItem item)
        {
            mSelectCormItem = item;
            var seedbeds = Model.GetInstance.UPDATE_INFO.seedbed_list;
            
            if(seedbeds[items.IndexOf(item)].bed > 0)
            {
                if (GetTimeRemain(seedbeds[items.IndexOf(item)]) <= 0)
                {
                    Evolution(item);
                }
                else
                {
                    SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
                    ItemUseDialog itemUseDialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<ItemUseDialog>();
                    itemUseDialog.actionYes = OnItemUse;
                    itemUseDialog.ShowKokoyu(null);
                }
            }       
            
        }
        /// <summary>
        /// Sends the evolution request for mSelectCormItem's bed; on completion it plays a sound,
        /// then the cloud, then redraws.
        /// </summary>
        void Evolution(NaedokoItem item)
        {
            SeedBedEvolution seedBedEvolution = new SeedBedEvolution();
            seedBedEvolution.id = Model.GetInstance.UPDATE_INFO.seedbed_list[items.IndexOf(mSelectCormItem)].id;
            mSeedBedEvolutionLogic.data = seedBedEvolution;
            mSeedBedEvolutionLogic.complete = () =>
            {                
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_006.ToString());
                ShowDustEffect();
            };
            mSeedBedEvolutionLogic.SendAPI();
        }

        /// <summary>
        /// The cloud plays on the stored slot object, which ResetData reuses rather than recreates.
        /// </summary>
        void ShowDustEffect()
        {
            mSelectCormItem.PlayCloud();
            ResetData();
        }

        /// <summary>
        /// Makes a copy of a slot parented to this page at its local origin and at unit scale.
        /// </summary>
        GameObject CloneNaedokoItem(NaedokoItem item)
        {
            GameObject temp = GameObject.Instantiate(item.gameObject);
            temp.transform.SetParent(this.transform);
            temp.transform.localScale = Vector3.one;
            temp.transform.localPosition = Vector3.zero;
            return temp;
        }

        /// <summary>
        /// Sends an item-use request with mode 1 for the corm chosen in OnCormClick, then redraws
        /// when it completes.
        /// </summary>
        void OnItemUse()
        {
            SeedBedItemUse seedBedItemUse = new SeedBedItemUse();
            seedBedItemUse.id = Model.GetInstance.UPDATE_INFO.seedbed_list[items.IndexOf(mSelectCormItem)].id;
            seedBedItemUse.mode = 1;
            mSeedBedItemUseLogic.data = seedBedItemUse;
            mSeedBedItemUseLogic.complete = () =>
            {
                ResetData();
            };
            mSeedBedItemUseLogic.SendAPI();
        }

        /// <summary>
        /// Stored finish time minus the current server timestamp; a positive result means the bed
        /// is still growing.
        /// </summary>
        int GetTimeRemain(SeedBedInfo seedBedInfo)
        {
            return seedBedInfo.time - TimeUtil.GetCurrentServerTimeStamp();
        }

        /// <summary>
        /// In sell mode a click toggles the seed in mSelectSeeds. The first pick lifts btn_sell
        /// onto the mask, recording its parent only once. Removing the last pick puts the button
        /// back as the first child of that parent and drops its entry. Outside sell mode, a move
        /// dialog opens only when MyPage reports an empty planter; otherwise the click only plays a
        /// sound.
        /// </summary>
        void OnSeedClick(NaedokoItem item)
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());

            if (mIsSellSelected)
            {
                if (!mSelectSeeds.Contains(item))
                {
                    mSelectSeeds.Add(item);
                    item.img_seedselect.gameObject.SetActive(true);
                    sell.SetActive(true);
                    if (!mMaskedObjects.ContainsKey(btn_sell.transform))
                    {
                        mMaskedObjects.Add(btn_sell.transform, btn_sell.transform.parent);
                        btn_sell.transform.SetParent(img_mask.transform);
                    }
                }
                else
                {
                    mSelectSeeds.Remove(item);
                    item.img_seedselect.gameObject.SetActive(false);
                    if (mSelectSeeds.Count == 0)
                    {
                        sell.SetActive(false);
                        btn_sell.transform.SetParent(mMaskedObjects[btn_sell.transform]);
                        btn_sell.GetComponent<RectTransform>().SetSiblingIndex(0);
                        mMaskedObjects.Remove(btn_sell.transform);
                    }
                }
            }
            else
            {
                if (SingleMonoBehaviour<MyPage>.GetInstance().HasEmptyPlanter())
                {
                    var dialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<PlantMoveDialog>();
                    dialog.actionYes = MoveToPlant;
                    int index = items.IndexOf(item);
                    var sbi = Model.GetInstance.UPDATE_INFO.seedbed_list[index];
                    var sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetHeadIcon(HeadSpriteType.Seed, sbi.bed_seed);
                    // MoveToPlant reads the seed from here, because the dialog callback takes no
                    // argument.
                    mCurrentNaedokoItem = item;
                    dialog.Show("プランターにうつす", "このタネコをプランターにうつします。よろしいですか？", sprite, MoveToPlant);
                }
            }
        }
        /// <summary>
        /// Sends the transplant request for the seed remembered by OnSeedClick; sbi is captured so
        /// the log in the callback still has it after the redraw.
        /// </summary>
        void MoveToPlant()
        {
            int index = items.IndexOf(mCurrentNaedokoItem);
            var sbi = Model.GetInstance.UPDATE_INFO.seedbed_list[index];
            SeedBedTransPlant stp = new SeedBedTransPlant();
            stp.id = sbi.id;
            mSeedBedTransPlantLogic.data = stp;
            mSeedBedTransPlantLogic.complete = () =>
            {
                ResetData();
                Debug.Log("sbi.bed_seed:" + sbi.bed_seed);
            };
            mSeedBedTransPlantLogic.SendAPI();
        }

        /// <summary>
        /// Opens the shop page and calls Goto(0) on it.
        /// </summary>
        void OnAddCoin()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().ShowPage<Shop>(false).Goto(0);
        }

        /// <summary>
        /// Keeps only one empty bed highlighted: the old highlight is turned off before the new
        /// item is stored and lit. Passing null just clears the highlight.
        /// </summary>
        void OnEmptyClick(NaedokoItem item)
        {
            if (mSelectEmptyItem != null)
                mSelectEmptyItem.img_emptyselect.gameObject.SetActive(false);
            mSelectEmptyItem = item;
            if(mSelectEmptyItem != null)
                mSelectEmptyItem.img_emptyselect.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// The ad check starts only when at least one bed with bed &gt; 0 still has time remaining.
        /// After the ad completes the rain effect plays, and EnableJyoro runs when it ends.
        /// </summary>
        void OnJyoro()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
            var seedbeds = Model.GetInstance.UPDATE_INFO.seedbed_list;
            bool hasGrowingBulb = false;
            for (int i = 0; i < seedbeds.Count; i++)
            {
                if (seedbeds[i].bed > 0)
                {
                    var time = GetTimeRemain(seedbeds[i]);
                    if (time > 0)
                    {
                        hasGrowingBulb = true;
                    }
                }
            }
            if (hasGrowingBulb)
            {
                adsChecker.Check(2, AdsPlayCompleteHandler);
            }
        }

        void AdsPlayCompleteHandler()
        {
            rain.Play(EnableJyoro);
        }

        void EnableJyoro()
        {
            btn_jyoro.enabled = true;
        }

        /// <summary>
        /// The first press enters sell mode: it lifts every visible seed onto the mask and shows
        /// the close button and the sale text. A second press with at least one seed picked builds
        /// the bed ids, for example "12,15" after the trailing comma is cut, and opens the sale
        /// dialog. With nothing picked, the second press does nothing.
        /// </summary>
        void OnSellClick()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
            if (mIsSellSelected)
            {
                if(mSelectSeeds.Count > 0)
                {
                    string ids = string.Empty;
                    foreach (var item in mSelectSeeds)
                    {
                        var index = items.IndexOf(item);
                        var seedBedInfo = Model.GetInstance.UPDATE_INFO.seedbed_list[index];
                        ids += seedBedInfo.id + ",";
                    }
                    ids = ids.Remove(ids.Length - 1);
                    var dialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<PlantSaleDialog>();
                    // A single seed shows its own sprite and uses the single-sale check type;
                    // several seeds use a fixed sprite id 1 and the multi-sale check type.
                    if (mSelectSeeds.Count == 1)
                    {
                        var index = items.IndexOf(mSelectSeeds[0]);
                        var seedBedInfo = Model.GetInstance.UPDATE_INFO.seedbed_list[index];
                        dialog.SetPlant(1, seedBedInfo.bed_seed, () => {
                            SeedBedSell seedBedSell = new SeedBedSell();
                            seedBedSell.ids = ids;
                            mSeedBedSellLogic.seedBedSell = seedBedSell;
                            // After a sale the mask is closed, the result dialog shows the
                            // returned stock values, the beds are redrawn, and the carousel is
                            // rebuilt only if it is active.
                            mSeedBedSellLogic.complete = () =>
                            {
                                OnCloseMaskClick();
                                var dialog1 = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<SaleResultDialog>();
                                dialog1.ShowDialog(Model.GetInstance.API_INFO.player_basicwater, 0);
                                ResetData();
                                if ( SingleMonoBehaviour<MyPage>.GetInstance().GetPage<CarouselUI>().gameObject.activeInHierarchy)
                                {
                                    SingleMonoBehaviour<MyPage>.GetInstance().GetPage<CarouselUI>().InitData();
                                }
                                
                                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_006.ToString());
                            };
                            mSeedBedSellLogic.SendAPI();
                        },true, DialogCheckedType.NaedokoSaleSingle);
                    }
                    else
                    {
                        dialog.SetPlant(1, 1, () =>
                        {
                            SeedBedSell seedBedSell = new SeedBedSell();
                            seedBedSell.ids = ids;
                            mSeedBedSellLogic.seedBedSell = seedBedSell;
                            mSeedBedSellLogic.complete = () =>
                            {
                                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_004.ToString());
                                OnCloseMaskClick();
                                var dialog1 = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<SaleResultDialog>();
                                dialog1.ShowDialog(Model.GetInstance.API_INFO.player_basicwater, 0);
                                ResetData();
                                if (SingleMonoBehaviour<MyPage>.GetInstance().GetPage<CarouselUI>().gameObject.activeInHierarchy)
                                {
                                    SingleMonoBehaviour<MyPage>.GetInstance().GetPage<CarouselUI>().InitData();
                                }
                            };
                            mSeedBedSellLogic.SendAPI();
                        },false, DialogCheckedType.NaedokoSaleMulti);
                    }                                        
                    txt_sale.gameObject.SetActive(false);
                }
            }
            else
            {
                mSelectSeeds = new List<NaedokoItem>();
                List<Transform> transList = new List<Transform>();
                foreach (var item in items)
                {
                    if (item.seed.activeInHierarchy)
                        transList.Add(item.seed.transform);
                }
                btn_closemask.gameObject.SetActive(true);
                ShowMask(transList);
                mIsSellSelected = true;
                txt_sale.gameObject.SetActive(true);
            }
        }
    
        /// <summary>
        /// Leaves sell mode: it clears every pick highlight, empties the list, restores all lifted
        /// objects and hides the sale text. The null check is needed because mSelectSeeds is only
        /// created once sell mode has started.
        /// </summary>
        void OnCloseMaskClick()
        {
            sell.SetActive(false);
            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_003.ToString());
            if (mIsSellSelected)
            {
                if (mSelectSeeds != null)
                {
                    foreach (var item in mSelectSeeds)
                    {
                        item.img_seedselect.gameObject.SetActive(false);                                            
                    }
                    mSelectSeeds.Clear();
                }
                mIsSellSelected = false;
            }
            HideMask();
            txt_sale.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the menu and moves each given transform under img_mask so it draws above the mask,
        /// recording the original parent first. This starts a new dictionary, so only the current
        /// set is tracked.
        /// </summary>
        void ShowMask(List<Transform> transList)
        {
            mMenuContainer.gameObject.SetActive(false);
            mMaskedObjects = new Dictionary<Transform, Transform>();
            foreach (var trans in transList)
            {
                mMaskedObjects.Add(trans, trans.parent);
                trans.SetParent(img_mask.transform);
            }
            img_mask.gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows the menu again and returns every recorded transform to its original parent; the
        /// dictionary entries themselves are kept.
        /// </summary>
        void HideMask()
        {
            mMenuContainer.gameObject.SetActive(true);
            img_mask.gameObject.SetActive(false);
            foreach (var item in mMaskedObjects.Keys)
            {
                item.SetParent(mMaskedObjects[item]);
            }
        }
    }
}
