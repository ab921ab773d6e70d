/*
 * Shows a detail page for one plant of type 1, 2 or 3, with its profile texts and a character
 * sprite, and lets the user step through the entries of that type whose get_at is above zero. Show
 * stores the type and id, InitData builds that collected list and finds the entry, and SetData
 * fills the texts and rebuilds pooled grids for voices, illustrations and animations; the last two
 * are built only for types other than 1. Grid items are named after their data ids so the click
 * handlers can read the id back from the clicked hierarchy. Playing an illustration or animation
 * goes through the shared container_perform overlay, with mCurrentPlayIllustrationData and
 * mCurrentAnimationData carrying the chosen entry into the later callbacks. Toggle keeps one tab
 * button and its panel active at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;

namespace FenteLio
{
    public class MemorialDetail : BasePage
    {
        /// <summary>
        /// The entry currently displayed. Next and Previous replace it, and every Set* method and
        /// click handler reads its id and its voice, illustration and animation dictionaries.
        /// </summary>
        BaseSeedSeedingFlowerData mData;
        public Text txt_similar;
        public Text txt_title;
        public Text txt_disc;

        public Text txt_name;
        public Text txt_size;
        public Text txt_weight;
        public Text txt_character;
        public Text txt_best_temperature;
        public Text txt_best_water;
        public Text txt_likes;
        public Text txt_dislikes;
        public Text txt_cv;

        public Button btn_right;
        public Button btn_left;
        public Button btn_ask;
        public Button btn_toggle_boisu;
        public Button btn_toggle_irasuto;
        public Button btn_toggle_animation;
        

        public Image img_chara;       
        public Sprite sprite_active;
        public Sprite sprite_inactive;
        public Sprite sprite_n;
        public Sprite sprite_r;
        public Sprite sprite_sr;

        public GameObject panel_boisu;
        public GameObject panel_irasuto;
        public GameObject panel_animation;

        public GridLayoutGroup grid_boisu;
        public GameObject item_boisu;
        /// <summary>
        /// Pool of voice rows, reused by position on each SetBoisu call so that switching entries
        /// does not instantiate new rows when enough already exist.
        /// </summary>
        public List<GameObject> item_boisu_all;

        public GridLayoutGroup grid_irasuto;
        public GameObject item_irasuto;
        public List<GameObject> item_irasuto_all;

        public GridLayoutGroup grid_animation;
        public GameObject item_animation;
        public List<GameObject> item_animation_all;

        public GameObject container_perform;
        public Image img_illustration;
        public Button btn_illustration;
        public Button btn_animation;
        public Transform container_animation;
        public AnimationController animationController;
        public CanvasGroup canvas_perform;
        public Sprite[] sprite_default_illust_backs;
        /// <summary>
        /// Back sprite that container_perform had in the scene, captured in Awake so ShowAnimation
        /// can restore it after ShowIllustration has swapped in another back.
        /// </summary>
        Sprite mDefault_back;

        int mTargetType;
        int mTargetId;
        /// <summary>
        /// Position of mData inside datas, or -1 when the entry is not in the collected list;
        /// CheckLeftRightBtn uses it to decide which arrows to show.
        /// </summary>
        int mCurrentIndex = -1;
        /// <summary>
        /// Entries of the current type whose get_at was above zero when InitData ran, in the order
        /// of the loaded JSON data.
        /// </summary>
        List<BaseSeedSeedingFlowerData> datas;
        /// <summary>
        /// When true, locked entries are drawn and played as if collected, and tapping them does
        /// not show the hint dialog.
        /// </summary>
        bool mIsShowAll = false;
        Material mMat;
        IllustrationJson.IllustrationData mCurrentPlayIllustrationData;
        AnimationJson.AnimationData mCurrentAnimationData;
        /// <summary>
        /// Queue of sub animation ids still to play; PlayAnimations removes the head on each step
        /// and closes the overlay once it is empty.
        /// </summary>
        List<int> mSubAnimationIds;

        /// <summary>
        /// Currently selected tab button and panel; Toggle compares against the button to skip
        /// re-selecting it and hides the old panel when switching.
        /// </summary>
        Button mPreToggleBtn;
        GameObject mPreTogglePanel;
        /// <summary>
        /// Label colour for the selected tab; color_inaction is restored on the tab being
        /// deselected.
        /// </summary>
        public Color color_action = new Color(1f, 179f / 255f, 59f / 255f);
        public Color color_inaction = Color.white;


        protected override void Awake()
        {
            base.Awake();
            // Only a true value is copied; otherwise mIsShowAll keeps its default of false.
            if (Memorial.showALl)
            {
                mIsShowAll = Memorial.showALl;
            }

            btn_right.onClick.AddListener(Next);
            btn_left.onClick.AddListener(Previous);
            btn_toggle_boisu.onClick.AddListener(() =>
            {
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
                ToggleBoisu();
            });
            btn_toggle_irasuto.onClick.AddListener(() =>
            {
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
                ToggleIrasuto();
            });
            btn_toggle_animation.onClick.AddListener(() =>
            {
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
                ToggleAnimation();
            });
            btn_ask.onClick.AddListener(ShowDescription);


            txt_title.text = "メモリアル";
            txt_disc.text = "スライドで好きなココネをチェック";

            // The illustration image's own Button replaces whatever was assigned to
            // btn_illustration in the inspector.
            btn_illustration = img_illustration.GetComponent<Button>();
            btn_illustration.onClick.AddListener(() =>
            {
                // Turning off the raycast target stops further taps from restarting the fade while
                // it runs; OnIrasutoClick turns it back on before showing the next illustration.
                btn_illustration.GetComponent<Image>().raycastTarget = false;
                container_perform.GetComponent<Image>().enabled = false;
                // UI events stay disabled for the 1.2 second fade and are re-enabled only in the
                // OnComplete callback, after the overlay has been hidden.
                SingleMonoBehaviour<MyPage>.GetInstance().DisableUIEvent();
                img_illustration.DOFade(0.0f, 1.2f).OnComplete(() =>
                {
                    container_perform.SetActive(false);
                    SingleMonoBehaviour<MyPage>.GetInstance().EnableUIEvent();
                });
            });

            // The overlay itself acts as a tap-to-close button for animations; a Button is added
            // at runtime if the scene object lacks one. ShowIllustration disables it and
            // ShowAnimation enables it, so only one close handler responds at a time.
            btn_animation = container_perform.GetComponent<Button>();
            if (btn_animation == null)
            {
                btn_animation = container_perform.AddComponent<Button>();
            }
            mDefault_back = container_perform.GetComponent<Image>().sprite;
            container_perform.GetComponent<Image>().raycastTarget = true;
            btn_animation.onClick.AddListener(()=>
            {
                Debug.Log("container_perform");
                container_perform.SetActive(false);

            });


            // The search includes inactive children, so the controller is found even while its
            // object is hidden.
            animationController = GetComponentInChildren<AnimationController>(true);
            // The controller's parent is drawn at twice its size; PlayMemorialAnimation later
            // reparents the controller under container_animation, which is also scaled by 2.
            animationController.transform.parent.localScale = Vector3.one * 2f;
            container_perform.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Entry point of the page: type selects which JSON list to use (1, 2 or 3 in InitData) and
        /// id picks the entry within it. The voice tab is selected on each call.
        /// </summary>
        public void Show(int type, int id)
        {
            mTargetType = type;
            mTargetId = id; 
            InitData(type, id);
            // With index -1 both arrows are hidden, because a position outside the collected list
            // has no neighbours to compute.
            if (mCurrentIndex != -1)
            {
                CheckLeftRightBtn();
            }
            else
            {
                btn_left.gameObject.SetActive(false);
                btn_right.gameObject.SetActive(false);
            }
            // Selects the voice tab; if the voice tab is already selected Toggle returns at once
            // and leaves it as it is.
            ToggleBoisu();
        }

        /// <summary>
        /// Fills every text, places the character sprite and rebuilds the grids for the given
        /// entry. It reads mTargetType, so Show must have set the type first.
        /// </summary>
        void SetData(BaseSeedSeedingFlowerData data)
        {
            SingleMonoBehaviour<MyPage>.GetInstance().LoadCharacter(mTargetType, data.id);
            txt_name.text = data.name;
            txt_similar.text = data.similar;
            txt_size.text = data.size.ToString();
            txt_character.text = data.character;
            txt_best_temperature.text = data.best_temperature.ToString();
            txt_best_water.text = data.best_water.ToString();
            txt_likes.text = data.likes;
            txt_dislikes.text = data.dislikes;
            txt_cv.text = data.cv;

            img_chara.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetStaticCharaSprite(mTargetType, data.id,0);
            // After SetNativeSize the sprite's sizeDelta equals its pixel size, which the
            // positioning below relies on.
            img_chara.SetNativeSize();
            RectTransform rectTrans = img_chara.GetComponent<RectTransform>();
            if (mTargetType == 3 && data.id == 5)
            {
                // Raises the sprite by half its height so its bottom edge sits near the anchor.
                // For example a 600 pixel tall sprite gets y = 300 - 70 = 230 here, and y = 300 +
                // 10 = 310 in the branch below.
                rectTrans.anchoredPosition = new Vector2(0f, rectTrans.sizeDelta.y / 2f - 70);
            }
            else
            {
                rectTrans.anchoredPosition = new Vector2(0f, rectTrans.sizeDelta.y / 2f + 10);
            }

            SetBoisu();
            // Type 1 entries show only the voice tab; the illustration and animation grids are
            // left as they were and not rebuilt.
            if (mTargetType == 1)
            {
                btn_toggle_animation.gameObject.SetActive(false);
                btn_toggle_irasuto.gameObject.SetActive(false);

            } else {
                btn_toggle_animation.gameObject.SetActive(true);
                btn_toggle_irasuto.gameObject.SetActive(true);
                SetIrasuto();
                SetAnimation();
            }

        }

        /// <summary>
        /// Builds datas from the JSON list matching type, keeping only entries with get_at above
        /// zero, then shows the entry found by GetPlantData. A type other than 1, 2 or 3 leaves
        /// datas empty.
        /// </summary>
        void InitData(int type, int id)
        {
            datas = new List<BaseSeedSeedingFlowerData>();
            mData = SingleMonoBehaviour<JsonManager>.GetInstance().GetPlantData(type, id);
            switch (type)
            {
                case 1:
                    foreach (BaseSeedSeedingFlowerData plantData in SingleMonoBehaviour<JsonManager>.GetInstance().seedJson.data)
                    {
                        if (plantData.get_at > 0)
                        {
                            datas.Add(plantData);
                        }
                    }
                    break;
                case 2:
                    foreach (BaseSeedSeedingFlowerData plantData in SingleMonoBehaviour<JsonManager>.GetInstance().seedingJson.data)
                    {
                        if (plantData.get_at > 0)
                        {
                            datas.Add(plantData);
                        }
                    }
                    break;
                case 3:
                    foreach (BaseSeedSeedingFlowerData plantData in SingleMonoBehaviour<JsonManager>.GetInstance().flowerJson.data)
                    {
                        if (plantData.get_at > 0)
                        {
                            datas.Add(plantData);
                            Debug.Log(datas.Count);
                        }
                    }
                 
                    break;
            }

            // IndexOf returns -1 when mData is not in the collected list, for example when it has
            // not been collected yet; Show then hides both arrows.
            mCurrentIndex = datas.IndexOf(mData);
            // The entry is displayed even when it is not in the collected list.
            SetData(mData);


        }


        void ShowDescription()
        {
            // Shows the description of the entry currently displayed, so it follows Next and
            // Previous.
            SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<CommonDialog>().ShowMessage("紹介文", mData.description);
        }


        /// <summary>
        /// Advances to the next entry in datas and redraws. The right arrow is hidden at the last
        /// index by CheckLeftRightBtn, which keeps mCurrentIndex + 1 inside the list when this runs
        /// from that button.
        /// </summary>
        void Next()
        {
            mCurrentIndex++;
            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_005.ToString());
            int index = mCurrentIndex;
            bool isNext = true;

            while (isNext)
            {
                // datas only holds entries whose get_at was above zero when InitData ran, so this
                // check normally takes the else branch on the first pass and keeps the incremented
                // index.
                mData = datas[mCurrentIndex];
                if (mData.get_at == 0)
                {
                    if (index < (datas.Count - 1))
                    {
                        index++;
                    }
                    else
                    {
                        isNext = false;
                    }
                }
                else
                {
                    isNext = false;
                    mCurrentIndex = index;
                }
            }

            SetData(mData);
            CheckLeftRightBtn();
        }

        /// <summary>
        /// Steps back to the previous entry and redraws. The left arrow is hidden at index 0, which
        /// keeps mCurrentIndex - 1 at zero or above when this runs from that button.
        /// </summary>
        void Previous()
        {
            mCurrentIndex--;
            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_005.ToString());
            int index = mCurrentIndex;
            bool isPrevious = true;

            while (isPrevious)
            {
                mData = datas[mCurrentIndex];
                if (mData.get_at == 0)
                {
                    if (index >= 0)
                    {
                        index--;
                    }
                    else
                    {
                        isPrevious = false;

                    }
                }
                else
                {
                    isPrevious = false;
                    mCurrentIndex = index;
                }
            }

            SetData(mData);
            CheckLeftRightBtn();

        }

        /// <summary>
        /// Hides each arrow at its end of the list. For example, with 5 entries, index 0 hides only
        /// the left arrow, index 4 hides only the right arrow, and a single entry hides both.
        /// </summary>
        void CheckLeftRightBtn()
        {
            int count = datas.Count;
            Debug.Log("mCurrentIndex:" + mCurrentIndex + ";count:" + count);

            if (mCurrentIndex <= 0)
            {
                btn_left.GetComponent<Image>().color = Color.grey;
                btn_left.enabled = false;
                btn_left.gameObject.SetActive(false);
            }
            else
            {
                btn_left.GetComponent<Image>().color = Color.white;
                btn_left.enabled = true;
                btn_left.gameObject.SetActive(true);
            }

            if (mCurrentIndex >= count - 1)
            {
                btn_right.GetComponent<Image>().color = Color.grey;
                btn_right.enabled = false;
                btn_right.gameObject.SetActive(false);
            }
            else
            {
                btn_right.GetComponent<Image>().color = Color.white;
                btn_right.enabled = true;
                btn_right.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Rebuilds the voice grid for mData. It hides every pooled row first, then reuses rows by
        /// position or instantiates new ones, so rows beyond the new count stay hidden.
        /// </summary>
        void SetBoisu()
        {
            if (item_boisu_all == null)
            {
                item_boisu_all = new List<GameObject>();
            }
            int index = 0;
            foreach (GameObject boxObj in item_boisu_all)
            {
                boxObj.SetActive(false);
            }

            // With no voice dictionary every row stays hidden, and the grid size and scrolling
            // keep their previous values.
            if (mData.voiceDic != null)
            {
                foreach (VoiceJson.VoiceData data in mData.voiceDic.Values)
                {
                    // Voices not flagged for the memorial page get no row and do not advance
                    // index.
                    if (data.is_memorial == 0)
                    {
                        continue;
                    }

                    if (item_boisu_all.Count > index)
                    {
                        SetBoisuItem(item_boisu_all[index].transform, data);
                        // Renaming the reused row to the voice id keeps OnBoisuClick reading the
                        // id of the voice the row now shows.
                        item_boisu_all[index].name = data.id + string.Empty;
                    }
                    else
                    {
                        GameObject boxObj = Instantiate(item_boisu);
                        boxObj.name = data.id + string.Empty;
                        boxObj.transform.SetParent(grid_boisu.transform);
                        boxObj.transform.localScale = Vector3.one;
                        boxObj.transform.localPosition = Vector3.zero;
                        SetBoisuItem(boxObj.transform, data);
                        item_boisu_all.Add(boxObj);
                    }
                    index++;
                }

                // Each voice row is 125 units tall in a single column. With 4 rows the height is
                // 500, the grid is moved to y = (700 - 500) / 2 = 100, and scrolling is turned off
                // because 500 < 700; with 6 rows the height is 750, y = -25 and scrolling is on.
                grid_boisu.GetComponent<RectTransform>().sizeDelta = new Vector2(grid_boisu.GetComponent<RectTransform>().sizeDelta.x, 125 * index);
                grid_boisu.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,
                    (700 - grid_boisu.GetComponent<RectTransform>().sizeDelta.y) / 2);
                if (grid_boisu.GetComponent<RectTransform>().sizeDelta.y < 700)
                {
                    grid_boisu.transform.parent.GetComponent<ScrollRect>().enabled = false;
                } else {
                    grid_boisu.transform.parent.GetComponent<ScrollRect>().enabled = true;
                }
            }

        }

        /// <summary>
        /// Draws one row as unlocked or locked. Unlocked rows show the description, a new badge and
        /// a rarity sprite; locked rows show only the inactive child.
        /// </summary>
        void SetBoisuItem(Transform trans, VoiceJson.VoiceData data)
        {
            trans.gameObject.SetActive(true);
            if (data.get_at > 0 || mIsShowAll)
            {
                trans.FindChild("item/active").gameObject.SetActive(true);
                trans.FindChild("item/inactive").gameObject.SetActive(false);
                // Kind 4 is the voice category used for the new-badge check here and in
                // OnBoisuClick's AddLocalMemorial call.
                if (SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().IsFirstViewMemorial(4, data.id, data.get_at))
                {
                    trans.FindChild("item/active/img_new").gameObject.SetActive(true);
                }
                else
                {
                    trans.FindChild("item/active/img_new").gameObject.SetActive(false);
                }
                trans.FindChild("item/active/txt_name").GetComponent<Text>().text = data.description;
                // Rarity 1 maps to sprite_n and 2 to sprite_r; any other value, including 0, falls
                // through to sprite_sr.
                if (data.rarity == 1)
                {
                    trans.FindChild("item/active/img_rare").GetComponent<Image>().sprite = sprite_n;
                }
                else if (data.rarity == 2)
                {
                    trans.FindChild("item/active/img_rare").GetComponent<Image>().sprite = sprite_r;
                }
                else
                {
                    trans.FindChild("item/active/img_rare").GetComponent<Image>().sprite = sprite_sr;
                }
            }
            else
            {
                trans.FindChild("item/active").gameObject.SetActive(false);
                trans.FindChild("item/inactive").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Click handler for a voice row's button. The clicked object sits three levels below the
        /// pooled row root, whose name SetBoisu set to the voice id.
        /// </summary>
        public void OnBoisuClick()
        {
            GameObject clickItem = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
            string id = clickItem.transform.parent.parent.parent.name;

            int Id;
            // A name that does not parse as an integer, or an id no longer in the dictionary,
            // makes the click do nothing besides the log line.
            if (Int32.TryParse(id, out Id))
            {
                if (mData.voiceDic.ContainsKey(Id))
                {
                    // Locked voices show their tips in a hint dialog instead of playing.
                    if (mData.voiceDic[Id].get_at <= 0 && !mIsShowAll)
                    {
                        SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<CommonDialog>().ShowMessage("ヒント", mData.voiceDic[Id].tips);
                    }
                    else
                    {
                        if (SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().IsFirstViewMemorial(4, mData.voiceDic[Id].id, mData.voiceDic[Id].get_at))
                        {
                            // The badge is a sibling of the clicked object under item/active, so
                            // it is found through the parent. Recording the view here makes later
                            // IsFirstViewMemorial checks for this voice return false, so the badge
                            // stays hidden after the next rebuild.
                            clickItem.transform.parent.FindChild("img_new").gameObject.SetActive(false);
                            SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().AddLocalMemorial(4, mData.voiceDic[Id].id);
                        }

                        SingleMonoBehaviour<MyPage>.GetInstance().PlayVoice(mData.voiceDic[Id]);
                    }

                }
            }
            Debug.Log(id);
        }


        /// <summary>
        /// Rebuilds the illustration grid for mData in the same pooled way as SetBoisu, but lays
        /// the items out four to a row.
        /// </summary>
        void SetIrasuto()
        {
            if (item_irasuto_all == null)
            {
                item_irasuto_all = new List<GameObject>();
            }
            int index = 0;
            foreach (GameObject boxObj in item_irasuto_all)
            {
                boxObj.SetActive(false);
            }

            if (mData.illustrationDic != null)
            {
                foreach (IllustrationJson.IllustrationData data in mData.illustrationDic.Values)
                {
                    if (data.is_memorial == 0)
                    {
                        continue;
                    }
                    if (item_irasuto_all.Count > index)
                    {
                        SetIrasutoItem(item_irasuto_all[index].transform, data);
                        item_irasuto_all[index].name = data.id + string.Empty;
                    }
                    else
                    {
                        GameObject boxObj = Instantiate(item_irasuto);
                        boxObj.name = data.id + string.Empty;
                        boxObj.transform.SetParent(grid_irasuto.transform);
                        boxObj.transform.localScale = Vector3.one;
                        boxObj.transform.localPosition = Vector3.zero;
                        SetIrasutoItem(boxObj.transform, data);
                        item_irasuto_all.Add(boxObj);
                    }

                    index++;
                }

                // Height is 210 per row of four items, rounded up. For example 5 items give
                // CeilToInt(5 / 4f) = 2 rows, a height of 420, y = (700 - 420) / 2 = 140 and no
                // scrolling; 13 items give 4 rows, 840, y = -70 and scrolling on.
                grid_irasuto.GetComponent<RectTransform>().sizeDelta = new Vector2(grid_irasuto.GetComponent<RectTransform>().sizeDelta.x, 210 * Mathf.CeilToInt(index / 4f));
                grid_irasuto.GetComponent<RectTransform>().anchoredPosition = new Vector2(398.6f,
                    (700 - grid_irasuto.GetComponent<RectTransform>().sizeDelta.y) / 2);
                if (grid_irasuto.GetComponent<RectTransform>().sizeDelta.y < 700)
                {
                    grid_irasuto.transform.parent.GetComponent<ScrollRect>().enabled = false;
                }
                else
                {
                    grid_irasuto.transform.parent.GetComponent<ScrollRect>().enabled = true;
                }
            }
        }

        /// <summary>
        /// Draws one illustration cell, using its icon as the cell image when unlocked. Kind 6 is
        /// the illustration category for the new-badge checks.
        /// </summary>
        void SetIrasutoItem(Transform trans, IllustrationJson.IllustrationData data)
        {
            trans.gameObject.SetActive(true);
            if (data.get_at > 0 || mIsShowAll)
            {
                trans.FindChild("item/active").gameObject.SetActive(true);
                Image img_active = trans.FindChild("item/active").GetComponent<Image>(); 
                trans.FindChild("item/inactive").gameObject.SetActive(false);
                if (SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().IsFirstViewMemorial(6, data.id, data.get_at))
                {
                    trans.FindChild("item/active/img_new").gameObject.SetActive(true);
                }
                else
                {
                    trans.FindChild("item/active/img_new").gameObject.SetActive(false);
                }
                // The badge and rarity images stop catching raycasts so taps land on the active
                // image underneath, which OnIrasutoClick expects as the clicked object.
                trans.FindChild("item/active/img_new").GetComponent<Image>().raycastTarget = false;
                trans.FindChild("item/active/img_rare").GetComponent<Image>().raycastTarget = false;
                trans.FindChild("item/active/img_head").gameObject.SetActive(false);
                if (data.rarity == 1)
                {
                    trans.FindChild("item/active/img_rare").GetComponent<Image>().sprite = sprite_n;
                }
                else if (data.rarity == 2)
                {
                    trans.FindChild("item/active/img_rare").GetComponent<Image>().sprite = sprite_r;
                }
                else
                {
                    trans.FindChild("item/active/img_rare").GetComponent<Image>().sprite = sprite_sr;
                }

                string name = data.name;
                // With a single target id the icon name is built from the illustration name, which
                // must have at least three '_' separated parts and a first part of at least two
                // characters. For example "abfoo_x_bar" gives "foo" + "bar" + "_icon" =
                // "foobar_icon". With several targets separated by '|', "_icon" is simply
                // appended.
                if (data.target_id.IndexOf('|') == -1)
                {
                    string[] strs = name.Split('_');
                    name = strs[0].Substring(2) + strs[2] + "_icon";
                }
                else
                {
                    name = name + "_icon";
                }
                Sprite sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetIllustrationIcon(name);
                // If no icon matches the built name, the lookup is retried by the illustration id.
                if (sprite == null)
                {
                    sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetIllustrationIcon(data.id);
                }
                img_active.sprite = sprite;
            }
            else
            {
                trans.FindChild("item/active").gameObject.SetActive(false);
                trans.FindChild("item/inactive").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Click handler for an illustration cell. The clicked object is item/active itself, so the
        /// pooled root whose name is the id is two levels up.
        /// </summary>
        public void OnIrasutoClick()
        {
            Debug.Log("OnIrasutoClick");
            GameObject clickItem = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
            string id = clickItem.transform.parent.parent.name;

            int Id;
            if (Int32.TryParse(id, out Id))
            {
                if (mData.illustrationDic.ContainsKey(Id))
                {
                    if (mData.illustrationDic[Id].get_at <= 0 && !mIsShowAll)
                    {
                        SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<CommonDialog>().ShowMessage("ヒント", mData.illustrationDic[Id].tips);
                    }
                    else
                    {
                        if (SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().IsFirstViewMemorial(6, mData.illustrationDic[Id].id, mData.illustrationDic[Id].get_at))
                        {
                            // Here the badge is a child of the clicked object, not a sibling as in
                            // the voice and animation handlers.
                            clickItem.transform.FindChild("img_new").gameObject.SetActive(false);
                            SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().AddLocalMemorial(6, mData.illustrationDic[Id].id);
                        }
                        // Stored in a field because ShowIllustration and ShowIllustrationVoice may
                        // run later as whiteInOut callbacks and read the entry from here.
                        mCurrentPlayIllustrationData = mData.illustrationDic[Id];

                        // Re-arms the tap-to-close handler that Awake disables during its fade.
                        btn_illustration.GetComponent<Image>().raycastTarget = true;
                        // A whiteout of 1 runs the two steps through the white in/out transition;
                        // any other value shows the illustration and plays its voice at once.
                        if (mData.illustrationDic[Id].whiteout == 1)
                        {
                            SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut.Play(ShowIllustration, ShowIllustrationVoice);
                        }
                        else
                        {
                            ShowIllustration();
                            ShowIllustrationVoice();
                        }
                    }
                } 
            }
            Debug.Log(id);
        }


        /// <summary>
        /// Opens the overlay with the illustration in mCurrentPlayIllustrationData at double its
        /// native size over a back sprite chosen by IsMyPageIllustration.
        /// </summary>
        void ShowIllustration()
        {
            // Resets the alpha that the tap-to-close fade in Awake brought down to 0.
            img_illustration.color = Color.white;
            container_perform.SetActive(true);
            Image img_back = container_perform.GetComponent<Image>();
            // Illustrations for which IsMyPageIllustration is true use the first default back when
            // the array has any; all others use the character's illustration back.
            if (SingleMonoBehaviour<MyPage>.GetInstance().IsMyPageIllustration(mCurrentPlayIllustrationData) && sprite_default_illust_backs.Length > 0)
            {
                img_back.sprite = sprite_default_illust_backs[0];
            }
            else
            {
                img_back.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetCharacterBack(BackSpriteType.IllustBack, mData.id, mTargetType);
            }
            container_perform.GetComponent<Image>().enabled = true;

            img_illustration.gameObject.SetActive(true);
            // Disables the overlay's close button so a tap is handled by the illustration's own
            // fade-out handler instead.
            btn_animation.enabled = false;
            container_animation.gameObject.SetActive(false);
            img_illustration.material = null;
            img_illustration.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetIllustration(mCurrentPlayIllustrationData.id);
            img_illustration.SetNativeSize();
            // For example a 400 by 300 native size becomes 800 by 600.
            img_illustration.GetComponent<RectTransform>().sizeDelta *= 2f;
            if (SingleMonoBehaviour<MyPage>.GetInstance().IsMyPageIllustration(mCurrentPlayIllustrationData))
            {
                if (mTargetType == 3 && mData.id == 5)
                {
                    // The illustration is raised by half its doubled height. With a height of 600
                    // that gives y = 300, or 300 - 171 = 129 for type 3 id 5.
                    img_illustration.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, img_illustration.GetComponent<RectTransform>().sizeDelta.y / 2f - 171);
                }
                else
                {
                    img_illustration.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, img_illustration.GetComponent<RectTransform>().sizeDelta.y / 2f);
                }
            }
            else
            {
                img_illustration.transform.localScale = Vector2.one;
                // Offsets the parent's own y position so the illustration ends up at the parent's
                // anchor origin.
                img_illustration.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -img_illustration.transform.parent.GetComponent<RectTransform>().anchoredPosition.y);
            }
        }

        /// <summary>
        /// Makes sure the overlay and illustration are visible, since under a whiteout this runs as
        /// a separate callback after ShowIllustration, then starts the illustration's voice.
        /// </summary>
        void ShowIllustrationVoice() 
        {
            Debug.Log("ShowIllustrationVoice");

            int id = mCurrentPlayIllustrationData.id;

            container_perform.SetActive(true);
            container_perform.GetComponent<Image>().enabled = true;
            img_illustration.gameObject.SetActive(true);
            container_animation.gameObject.SetActive(false);
            img_illustration.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetIllustration(id);
            SingleMonoBehaviour<MyPage>.GetInstance().PlayIllustrationVoice(mCurrentPlayIllustrationData);
        }

        /// <summary>
        /// Plays the voice ids in order, one coroutine per id. It consumes the given list, which
        /// must not be empty when first called. Ids missing from the voice dictionary are skipped
        /// after a single frame.
        /// </summary>
        IEnumerator _PlayVoice(List<int> voices)
        {
            int id = voices[0];
            voices.RemoveAt(0);
            VoiceJson.VoiceData voiceData;
            if (SingleMonoBehaviour<JsonManager>.GetInstance().voiceDic.TryGetValue(id, out voiceData))
            {
                float delay = SingleMonoBehaviour<MyPage>.GetInstance().PlayVoice(voiceData);
                // Waits for the duration PlayVoice returns before the next voice starts.
                yield return new WaitForSeconds(delay);
            }
            yield return null;
            if (voices.Count > 0)
            {
                // Each step starts a new coroutine for the rest of the list, so the chain stops
                // once the list is empty.
                StartCoroutine(_PlayVoice(voices));
            }
        }


        /// <summary>
        /// Rebuilds the animation grid for mData in the same pooled way as SetBoisu, one item per
        /// row, with multi-target animations moved to the end.
        /// </summary>
        void SetAnimation()
        {
            if (item_animation_all == null)
            {
                item_animation_all = new List<GameObject>();
            }
            int index = 0;
            foreach (GameObject boxObj in item_animation_all)
            {
                boxObj.SetActive(false);
            }

            if (mData.animationDic != null)
            {
                List<AnimationJson.AnimationData> animDatas = new List<AnimationJson.AnimationData>();
                animDatas.AddRange(mData.animationDic.Values);
                int count = animDatas.Count;
                // Moves every entry whose target_id contains '|' to the end while keeping the
                // relative order of both groups. For example [A, B|, C] becomes [A, C, B|].
                for (int i = 0; i < count; i++)
                {
                    if (animDatas[i].target_id.IndexOf('|') != -1)
                    {
                        AnimationJson.AnimationData temp = animDatas[i];
                        animDatas.Remove(temp);
                        animDatas.Add(temp);
                        // The next entry has shifted into this slot, and the moved one is not visited again.
                        i--;
                        count--;
                    }
                }
                foreach (AnimationJson.AnimationData data in animDatas)
                {
                    // Entries with rarity 0 or not flagged for the memorial page get no item and
                    // do not advance index.
                    if (data.rarity == 0)
                    {
                        continue;
                    }
                    if (data.is_memorial <= 0)
                    {
                        continue;
                    }
                    if (item_animation_all.Count > index)
                    {
                        SetAnimationItem(item_animation_all[index].transform, data);
                        item_animation_all[index].name = data.id + string.Empty;
                    }
                    else
                    {
                        GameObject boxObj = Instantiate(item_animation);
                        boxObj.name = data.id + string.Empty;
                        boxObj.transform.SetParent(grid_animation.transform);
                        boxObj.transform.localScale = Vector3.one;
                        boxObj.transform.localPosition = Vector3.zero;
                        SetAnimationItem(boxObj.transform, data);
                        item_animation_all.Add(boxObj);
                    }

                    index++;
                }
                // Each row is 270 units tall. For example 2 rows give 540, y = 80 and no
                // scrolling; 3 rows give 810, y = -55 and scrolling on.
                grid_animation.GetComponent<RectTransform>().sizeDelta = new Vector2(grid_animation.GetComponent<RectTransform>().sizeDelta.x, 270 * index);
                grid_animation.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,
                    (700 - grid_animation.GetComponent<RectTransform>().sizeDelta.y) / 2);
                if (grid_animation.GetComponent<RectTransform>().sizeDelta.y < 700)
                {
                    grid_animation.transform.parent.GetComponent<ScrollRect>().enabled = false;
                } else {
                    grid_animation.transform.parent.GetComponent<ScrollRect>().enabled = true;
                }
            }
        }

        /// <summary>
        /// Draws one animation row with a banner looked up from the target type, the entry id and
        /// the animation id. Kind 5 is the animation category for the new-badge checks.
        /// </summary>
        void SetAnimationItem(Transform trans, AnimationJson.AnimationData data)
        {
            trans.gameObject.SetActive(true);
            if (data.get_at > 0 || mIsShowAll)
            {
                trans.FindChild("item/active").gameObject.SetActive(true);
                string name = string.Empty;
                // For example target_type 3 with target_id "7|8" and animation_id 2 gives
                // "flower_7_2_icon". A target_type outside 1 to 3 leaves the name empty.
                switch (data.target_type)
                {
                    case 1:
                        name = "seed_" + mData.id + "_" + data.animation_id + "_icon";
                        break;
                    case 2:
                        name = "seeding_" + mData.id + "_" + data.animation_id + "_icon";
                        break;
                    case 3:
                        List<int> ids = JsonManager.GetIds(data.target_id, '|');
                        name = "flower_" + ids[0] + "_" + data.animation_id + "_icon";
                        break;
                }

                Sprite sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetAnimationBanner(name);

                trans.FindChild("item/active/img_head").GetComponent<Image>().sprite = sprite;
                Image img_active = trans.FindChild("item/active/Image").GetComponent<Image>();
                img_active.gameObject.SetActive(false);

                trans.FindChild("item/inactive").gameObject.SetActive(false);
                if (SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().IsFirstViewMemorial(5, data.id, data.get_at))
                {
                    trans.FindChild("item/active/img_new").gameObject.SetActive(true);
                }
                else
                {
                    trans.FindChild("item/active/img_new").gameObject.SetActive(false);
                }
                trans.FindChild("item/active/txt_name").GetComponent<Text>().text = data.memo;
                if (data.rarity == 1)
                {
                    trans.FindChild("item/active/img_rare").GetComponent<Image>().sprite = sprite_n;
                }
                else if (data.rarity == 2)
                {
                    trans.FindChild("item/active/img_rare").GetComponent<Image>().sprite = sprite_r;
                }
                else
                {
                    trans.FindChild("item/active/img_rare").GetComponent<Image>().sprite = sprite_sr;
                }
            }
            else
            {
                trans.FindChild("item/active").gameObject.SetActive(false);
                trans.FindChild("item/inactive").gameObject.SetActive(true);
            }

        }

        /// <summary>
        /// Click handler for an animation row's button. The clicked object sits three levels below
        /// the pooled row root named after the animation id.
        /// </summary>
        public void OnAnimationClick()
        {
            GameObject clickItem = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
            string id = clickItem.transform.parent.parent.parent.name;

            int Id;
            if (Int32.TryParse(id, out Id))
            {
                if (mData.animationDic.ContainsKey(Id))
                {
                    mCurrentAnimationData = mData.animationDic[Id];
                    if (mData.animationDic[Id].get_at <= 0 && !mIsShowAll)
                    {
                        // Locked animations show their description rather than a tips field in the
                        // hint dialog.
                        SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<CommonDialog>().ShowMessage("ヒント", mData.animationDic[Id].description);
                    }
                    else
                    {
                        mCurrentAnimationData = mData.animationDic[Id];
                        if (SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().IsFirstViewMemorial(5, mCurrentAnimationData.id, mCurrentAnimationData.get_at))
                        {
                            clickItem.transform.parent.FindChild("img_new").gameObject.SetActive(false);
                            SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().AddLocalMemorial(5, mCurrentAnimationData.id);
                        }

                        // Animations always open through the white in/out transition, with no
                        // second callback.
                        SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut.Play(ShowAnimation, null);
                    }

                }
            }
            Debug.Log(id);
        }

        /// <summary>
        /// Opens the overlay for an animation: hides the illustration, enables the tap-to-close
        /// button and restores the default back before starting playback.
        /// </summary>
        void ShowAnimation()
        {
            container_perform.SetActive(true);
            if (container_perform.GetComponent<Image>() != null)
            {
                container_perform.GetComponent<Image>().enabled = true;
            }
            img_illustration.gameObject.SetActive(false);
            btn_animation.enabled = true;
            Image img_back = container_perform.GetComponent<Image>();
            img_back.sprite = mDefault_back;
            PlayMemorialAnimation();
        }



        /// <summary>
        /// Starts the animation in mCurrentAnimationData using the first id in its '|' separated
        /// target_id. For type 3 with animation_id 9 a full-screen movie plays instead and the
        /// overlay is closed; otherwise the controller loads the animation and the sub animation
        /// queue is played in order.
        /// </summary>
        public void PlayMemorialAnimation()
        {
            AnimationRequestData data = new AnimationRequestData();
            data.target_type = mCurrentAnimationData.target_type;
            List<int> targetIds = JsonManager.GetIds(mCurrentAnimationData.target_id, '|');
            data.target_id = targetIds[0];

            if (mTargetType == 3 && mCurrentAnimationData.animation_id == 9)
            {
                SingleMonoBehaviour<MyPage>.GetInstance().EnableUIEvent();
                this.container_perform.SetActive(false);

                // For example target id 4 gives CLIENT_ASSETS_PATH + "flower_4_9.mp4".
                string path = PathConstant.CLIENT_ASSETS_PATH + "flower_" + data.target_id +"_9.mp4";
                Handheld.PlayFullScreenMovie(path,Color.black,FullScreenMovieControlMode.CancelOnInput);
            }
            else
            {
                container_animation.gameObject.SetActive(true);
                container_animation.localScale = Vector3.one * 2f;

                // Reparents the controller from its original parent into the overlay's animation
                // container so it renders in front of the chosen back.
                animationController.transform.SetParent(container_animation);
                animationController.gameObject.SetActive(true);
                animationController.transform.localScale = Vector3.one;
                List<AnimationRequestData> requests = new List<AnimationRequestData>();
                data.animation_ids = new List<int>();
                data.animation_ids.Add(mCurrentAnimationData.animation_id);
                requests.Add(data);
                SingleMonoBehaviour<MyPage>.GetInstance().LoadAnimations(requests);
                // The sub animation ids define the playback sequence; an empty list closes the
                // overlay on the first PlayAnimations call.
                mSubAnimationIds = JsonManager.GetIds(mCurrentAnimationData.sub_animation_id, '|');

                PlayAnimations();
                Image img_back = container_perform.GetComponent<Image>();
                // Animation ids up to 3 use the first default back, a container lowered to y =
                // -700 + 158.1 = -541.9 (-700 for type 3 id 5), and Bottom anchoring in
                // PlayAnimations; higher ids use the character back at y = 0 with Center
                // anchoring.
                if (mCurrentAnimationData.animation_id <= 3)
                {
                    img_back.sprite = sprite_default_illust_backs[0];
                }
                else {
                    img_back.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetCharacterBack(BackSpriteType.IllustBack, mData.id, mTargetType);
                }

                if (mCurrentAnimationData.animation_id <= 3) {
                    container_animation.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -700 + 158.1f);
                    if (data.target_type == 3 && data.target_id == 5)
                    {
                        container_animation.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -700f);
                    }
                } else {
                    container_animation.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0);
                }
                
            }


        }

        /// <summary>
        /// Plays the head of mSubAnimationIds and passes itself as the completion callback, so each
        /// finished clip starts the next. Once the queue is empty, or never set, the overlay is
        /// hidden.
        /// </summary>
        void PlayAnimations()
        {
            if (mSubAnimationIds != null && mSubAnimationIds.Count > 0)
            {
                int animationId = mSubAnimationIds[0];
                mSubAnimationIds.RemoveAt(0);
                List<int> targetIds = JsonManager.GetIds(mCurrentAnimationData.target_id, '|');
                Anchored anchored = Anchored.Center;
                if (mCurrentAnimationData.animation_id <= 3)
                {
                    anchored = Anchored.Bottom;
                }
                animationController.Play(mCurrentAnimationData.target_type, targetIds[0], mCurrentAnimationData.animation_id, animationId, 
                    container_animation, PlayAnimations,anchored);
            }
            else
            {
                container_perform.SetActive(false);
            }

        }

        void ToggleBoisu()
        {
            Toggle(btn_toggle_boisu, panel_boisu);

        }

        void ToggleIrasuto()
        {
            Toggle(btn_toggle_irasuto, panel_irasuto);
        }

        void ToggleAnimation()
        {
            Toggle(btn_toggle_animation, panel_animation);
        }

        /// <summary>
        /// Selects one tab: restyles the previous button as inactive, the new one as active, and
        /// swaps which panel is shown. Selecting the current button again does nothing.
        /// </summary>
        void Toggle(Button btn, GameObject panel)
        {
            if (mPreToggleBtn == btn)
            {
                return;
            }

            if (mPreToggleBtn != null)
            {
                mPreToggleBtn.GetComponent<Image>().sprite = sprite_inactive;
                mPreToggleBtn.GetComponentInChildren<Text>().color = color_inaction;
            }
            mPreToggleBtn = btn;
            mPreToggleBtn.GetComponent<Image>().sprite = sprite_active;
            mPreToggleBtn.GetComponentInChildren<Text>().color = color_action;
            if (mPreTogglePanel != null)
            {
                mPreTogglePanel.SetActive(false);
            }
            mPreTogglePanel = panel;
            mPreTogglePanel.SetActive(true);
        }


        /// <summary>
        /// Builds the same movie path used for type 3 animation 9 and only logs the id and the
        /// path.
        /// </summary>
        public void PlayVideo(int id)
        {
            Debug.Log(id);
            string path = PathConstant.CLIENT_ASSETS_PATH + "flower_" + id + "_9.mp4";

            Debug.Log("path:" + path);
        }
    }
}
