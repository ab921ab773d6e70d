/*
 * Builds a collection screen that lists entries in three categories (seed, seeding and flower),
 * shows each as obtained or locked, and counts progress per category and overall. Each time the
 * page is enabled, OnEnable refreshes user memorials in JsonManager and then walks each category's
 * data list. It reuses pooled item GameObjects by index and clones itemPrefab when the pool is
 * short, and SetItem sets each item's sprite, id text and completion marker. OnItemClick reads the
 * id text back from a clicked item, opens MemorialDetail with a category number taken from the
 * item's parent grid, and hides this page until the detail page calls ShowPanel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace FenteLio
{
    public class Memorial : BasePage
    {
        public Text txt_title;
        /// <summary>
        /// Shows obtained entries over total entries, summed across all three categories.
        /// </summary>
        public Text txt_kokonecount;
        public Text txt_seed;
        public Text txt_seeding;
        public Text txt_flower;
        /// <summary>
        /// The three grids are the parents of the items, and OnItemClick identifies an item's
        /// category by comparing its parent with these grids' transforms.
        /// </summary>
        public GridLayoutGroup grid_seed;
        public GridLayoutGroup grid_seeding;
        public GridLayoutGroup grid_flower;
        public VerticalLayoutGroup vertical;

        public Sprite activeSprite;
        /// <summary>
        /// Sprite shown on items whose entry has not been obtained.
        /// </summary>
        public Sprite inactiveSprite;

        /// <summary>
        /// Template cloned whenever a category has more data entries than pooled items.
        /// </summary>
        public GameObject itemPrefab;
        /// <summary>
        /// Item pools indexed to match each category's data list. They only ever grow, so items
        /// left over from an earlier, longer list stay under the grid unchanged.
        /// </summary>
        public List<GameObject> seedItems;
        public List<GameObject> seedingItems;
        public List<GameObject> flowerItems;
        // Use this for initialization
        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// 显示图鉴信息
        /// </summary>
        private void OnEnable()
        {
            // Refreshes first so the get_at values counted below reflect the current user data.
            SingleMonoBehaviour<JsonManager>.GetInstance().RefreshUserMemorials();
            SingleMonoBehaviour<MyPage>.GetInstance().PlayBGMVoice(BGMSound.BGM_002.ToString());

            // totalCount sums obtained entries across the categories, and tempCount counts them
            // for one category at a time.
            int totalCount = 0;
            int tempCount = 0;
            for (int i = 0; i < SingleMonoBehaviour<JsonManager>.GetInstance().seedJson.data.Count; i++)
            {
                bool showAll = false;
                // A get_at above zero marks the entry as obtained, which unlocks its icon and adds
                // it to the count.
                if (SingleMonoBehaviour<JsonManager>.GetInstance().seedJson.data[i].get_at > 0)
                {
                    showAll = true;
                    tempCount++;
                }
                // Reuses the pooled item at this index when one exists. Otherwise it instantiates
                // one and adds it to the pool so later enables reuse it.
                if (i >= seedItems.Count)
                {
                    GameObject item = GameObject.Instantiate<GameObject>(itemPrefab);
                    // Type 1 is passed to GetHeadIcon and matches the category number OnItemClick
                    // sends to MemorialDetail.Show for grid_seed.
                    SetItem(item, grid_seed.transform, 1, SingleMonoBehaviour<JsonManager>.GetInstance().seedJson.data[i].id, showAll, SingleMonoBehaviour<JsonManager>.GetInstance().seedJson.data[i].complete, "item");
                    seedItems.Add(item);
                }
                else
                {
                    SetItem(seedItems[i], grid_seed.transform, 1, SingleMonoBehaviour<JsonManager>.GetInstance().seedJson.data[i].id, showAll, SingleMonoBehaviour<JsonManager>.GetInstance().seedJson.data[i].complete, "item");
                }
            }
            // For example, 3 obtained out of 10 entries displays "3/10".
            txt_seed.text = tempCount + "/" + SingleMonoBehaviour<JsonManager>.GetInstance().seedJson.data.Count;
            totalCount += tempCount;
            // Reset so the seeding loop counts only its own entries.
            tempCount = 0;
            for (int i = 0; i < SingleMonoBehaviour<JsonManager>.GetInstance().seedingJson.data.Count; i++)
            {
                bool showAll = false;
                if (SingleMonoBehaviour<JsonManager>.GetInstance().seedingJson.data[i].get_at > 0)
                {
                    showAll = true;
                    tempCount++;
                }

                if (i >= seedingItems.Count)
                {
                    GameObject item = GameObject.Instantiate<GameObject>(itemPrefab);
                    SetItem(item, grid_seeding.transform, 2, SingleMonoBehaviour<JsonManager>.GetInstance().seedingJson.data[i].id, showAll, SingleMonoBehaviour<JsonManager>.GetInstance().seedingJson.data[i].complete, "item");
                    seedingItems.Add(item);
                }
                else
                {
                    SetItem(seedingItems[i], grid_seeding.transform, 2, SingleMonoBehaviour<JsonManager>.GetInstance().seedingJson.data[i].id, showAll, SingleMonoBehaviour<JsonManager>.GetInstance().seedingJson.data[i].complete, "item");
                }

            }
            txt_seeding.text = tempCount + "/" + SingleMonoBehaviour<JsonManager>.GetInstance().seedingJson.data.Count;
            totalCount += tempCount;
            tempCount = 0;
            for (int i = 0; i < SingleMonoBehaviour<JsonManager>.GetInstance().flowerJson.data.Count; i++)
            {
                bool showAll = false;
                if (SingleMonoBehaviour<JsonManager>.GetInstance().flowerJson.data[i].get_at > 0)
                {
                    showAll = true;
                    tempCount++;
                }

                if (i >= flowerItems.Count)
                {
                    GameObject item = GameObject.Instantiate<GameObject>(itemPrefab);
                    SetItem(item, grid_flower.transform, 3, SingleMonoBehaviour<JsonManager>.GetInstance().flowerJson.data[i].id, showAll, SingleMonoBehaviour<JsonManager>.GetInstance().flowerJson.data[i].complete, "item");
                    flowerItems.Add(item);
                }
                else
                {
                    SetItem(flowerItems[i], grid_flower.transform, 3, SingleMonoBehaviour<JsonManager>.GetInstance().flowerJson.data[i].id, showAll, SingleMonoBehaviour<JsonManager>.GetInstance().flowerJson.data[i].complete, "item");
                }
            }
            // Flower counts are added before the totals are written.
            totalCount += tempCount;
            txt_flower.text = tempCount + "/" + SingleMonoBehaviour<JsonManager>.GetInstance().flowerJson.data.Count;
            // For example, category counts of 3, 5 and 2 out of 10 entries each display "10/30".
            txt_kokonecount.text = totalCount + "/" + (SingleMonoBehaviour<JsonManager>.GetInstance().seedJson.data.Count + SingleMonoBehaviour<JsonManager>.GetInstance().seedingJson.data.Count + SingleMonoBehaviour<JsonManager>.GetInstance().flowerJson.data.Count);

            // The tutorial dialog is scheduled only while TutorialMemorial returns false.
            if (!SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().TutorialMemorial())
            {
                StartCoroutine(_DelayShowTutorial());
            }
        }

        private void OnDisable()
        {
            // This also runs when OnItemClick hides the page to open the detail view, so the
            // bundles are released then too.
            SingleMonoBehaviour<MyPage>.GetInstance().ReleaseAB("character_backs", true);
            SingleMonoBehaviour<MyPage>.GetInstance().ReleaseAB("sprite_illustration_icon", true);
            SingleMonoBehaviour<MyPage>.GetInstance().ReleaseAB("sprite_animation_banner", true);
        }

        /// <summary>
        /// 延迟提示是否显示
        /// </summary>
        /// <returns></returns>
        IEnumerator _DelayShowTutorial()
        {
            // UI events are disabled before the delay so taps cannot interact with the page while
            // it waits, and they are re-enabled once the dialog is shown.
            SingleMonoBehaviour<MyPage>.GetInstance().SendTutorialStatus(7);
            SingleMonoBehaviour<MyPage>.GetInstance().DisableUIEvent();
            // Waits one frame and then a further second before building the dialog.
            yield return null;
            yield return new WaitForSeconds(1f);
            List<string> sprite_names = new List<string>();
            sprite_names.Add("6");

            List<string> titles = new List<string>();
            titles.Add("メモリアルって?");

            List<string> msgs = new List<string>();
            msgs.Add("ココネの仕草は全部メモリアルに保存されるよ!\n育成やメモリアルゲットのヒント\nココネの好き嫌いが分かっちゃうよ!");
            // The dialog's sprite_names, titles and msgs lists each hold one entry and are
            // assigned before ShowDialog so the dialog displays them.
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().sprite_names = sprite_names;
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().titles = titles;
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().msgs = msgs;
            SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<TutorialPhase1Dialog>();
            SingleMonoBehaviour<MyPage>.GetInstance().EnableUIEvent();

        }
        /// <summary>
        /// 设置项目
        /// </summary>
        /// <param name="item">项目</param>
        /// <param name="parent">父物体</param>
        /// <param name="type">类型</param>
        /// <param name="id">ID</param>
        /// <param name="isActive">是否开启可见</param>
        /// <param name="isComplete">是否完成</param>
        /// <param name="itemName">项目名字</param>
        private void SetItem(GameObject item, Transform parent, int type, int id, bool isActive, bool isComplete = false, string itemName = "item")
        {

            // When the static showALl is true, every item is shown as obtained regardless of
            // get_at. Because it is static, the flag is shared by all instances.
            if (showALl)
            {
                isActive = showALl;
            }
            // SetParent keeps the world transform by default, so the local scale and position are
            // reset afterwards to keep items uniform inside the layout grid.
            item.transform.SetParent(parent);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.transform.FindChild("img_head").gameObject.SetActive(false);
            Image icon = item.GetComponent<Image>();
            if (isActive)
            {
                // Casts the category number to HeadSpriteType to pick the icon set, then uses id
                // to pick the icon within it.
                icon.GetComponent<Image>().sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetHeadIcon(((HeadSpriteType)type), id);
                // The id text doubles as the item's stored id, which OnItemClick parses back. "-1"
                // marks a locked item.
                item.transform.FindChild("txt_id").GetComponent<Text>().text = id.ToString();
            }
            else
            {
                icon.GetComponent<Image>().sprite = inactiveSprite;
                item.transform.FindChild("txt_id").GetComponent<Text>().text = "-1";
            }

            // The completion marker appears only when the entry is both complete and obtained, so
            // locked items never show it.
            if (isComplete && isActive)
            {
                item.transform.FindChild("img_icon").gameObject.SetActive(true);
            }
            else
            {
                item.transform.FindChild("img_icon").gameObject.SetActive(false);
            }

            item.name = itemName;
        }

        public static bool showALl = false;
        /// <summary>
        /// 点击项目
        /// </summary>
        /// <param name="go"></param>
        public void OnItemClick(GameObject go)
        {
            // Recovers the entry id from the text that SetItem wrote. Locked items hold -1 and
            // return without opening anything.
            int index = int.Parse(go.transform.FindChild("txt_id").GetComponent<Text>().text);
            if (index == -1)
            {
                return;
            }

            MemorialDetail detail = SingleMonoBehaviour<MyPage>.GetInstance().ShowPage<MemorialDetail>(false);
            // Gives the detail page a callback that reactivates this page when the user leaves the
            // detail view.
            detail.action_back = new UnityAction(ShowPanel);
            // Deactivating triggers OnDisable, which releases the asset bundles while the detail
            // page is open.
            gameObject.SetActive(false);

            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
            // The category follows from the clicked item's parent grid. Any parent other than the
            // seed or seeding grid is treated as category 3.
            if (go.transform.parent == grid_seed.transform)
            {
                detail.Show(1, index);
            }
            else if (go.transform.parent == grid_seeding.transform)
            {
                detail.Show(2, index);
            }
            else
            {
                detail.Show(3, index);
            }
        }
        /// <summary>
        /// Reactivating runs OnEnable again, so data is refreshed and the items are reconfigured on
        /// return.
        /// </summary>
        public void ShowPanel()
        {
            gameObject.SetActive(true);
        }
    }
}
