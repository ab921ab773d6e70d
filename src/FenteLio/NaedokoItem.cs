/*
 * One planter slot that shows exactly one of four groups: seed, corm, empty or not-open. Each Show
 * method turns on one group and turns off the other three. Awake wires each button once and fixes
 * some layout. Clicks on the corm, seed and empty groups are passed on through the matching
 * UnityAction field with this slot as the argument. The not-open button opens the shop page
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

namespace FenteLio
{
    public class NaedokoItem : MonoBehaviour
    {
        public GameObject seed;
        public Button btn_seed;
        public Image img_seed;
        public Image img_seedselect;

        public GameObject corm;
        public Image img_cormicon;
        public Image img_cormframe;
        public Image img_cormback;
        public Text txt_time;
        public Image img_time;
        public Image img_timeover;

        public GameObject empty;
        public Image img_emptyselect;
        public Button btn_empty;

        public GameObject notOpen;
        public Button btn_notOpen;

        private Transform mCloud;
        private Animation mAnimation;


        public UnityAction<NaedokoItem> cormAction;

        // 种子点击.
        public UnityAction<NaedokoItem> seedAction;
        private const string NAEDOKO_CLICK = "naedoko_click";
        private const string NAEDOKO_UPDATE = "naedoko_update";
        /// <summary>
        /// 空盆点击事件.
        /// </summary>
        public UnityAction<NaedokoItem> emptyAction;

        private void Awake()
        {
            // This always overwrites img_cormframe with the corm's child "img_frame", whatever the
            // inspector held.
            img_cormframe = corm.transform.FindChild("img_frame").GetComponent<Image>();

            img_cormicon.GetComponent<Button>().onClick.AddListener(OnCormClick);
            img_cormback.GetComponent<Button>().onClick.AddListener(OnCormClick);
            img_seed.GetComponent<Button>().onClick.AddListener(OnSeedClick);

            var img_shadow = seed.transform.FindChild("img_seed_shadow");
            
            // The seed's shadow is pinned at y = -175, and the seed image itself is placed at y =
            // -200 further down.
            img_shadow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -175);
            Debug.Log(img_shadow);
            btn_empty.onClick.AddListener(OnEmptyClick);

            // If the inspector left btn_notOpen unset, the button is found by its child path.
            if (btn_notOpen == null)
            {
                btn_notOpen = transform.FindChild("btn_notOpen/btn_notopen").GetComponent<Button>();
            }

            // A locked slot sends the player to the Shop page and calls Goto(2) on it.
            btn_notOpen.onClick.AddListener(()=> {
                SingleMonoBehaviour<MyPage>.GetInstance().ShowPage<Shop>(false).Goto(2);
            });

            mAnimation = GetComponent<Animation>();
            mCloud = transform.FindChild("cloud");

            // The seed image is forced to 166×166 at (0, -200), replacing any prefab layout.
            img_seed.GetComponent<RectTransform>().sizeDelta = new Vector2(166, 166);
            img_seed.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -200);
        }

        /// <summary>
        /// 球根点击事件.
        /// </summary>
        public void OnCormClick()
        {
            if (cormAction != null)
            {
                cormAction.Invoke(this);
            }
        }
        public void PlaySeedClick()
        {
            // The click animation starts only when no animation is running, so repeated clicks do
            // not restart it.
            if (mAnimation != null && !mAnimation.isPlaying)
            {
                mAnimation.Play(NAEDOKO_CLICK);
            }
        }
        /// <summary>
        /// Unlike the click animation, the update animation is played even if another one is
        /// running. The cloud is then moved to last sibling so it draws above the other children.
        /// </summary>
        public void PlayCloud()
        {
            if (mAnimation != null)
            {
                mAnimation.Play(NAEDOKO_UPDATE);
            }
            mCloud.SetAsLastSibling();
        }
        /// <summary>
        /// 种子点击事件.
        /// </summary>
        public void OnSeedClick()
        {
            if (seedAction != null)
            {
                seedAction.Invoke(this);
            }
            // The click animation plays even when no seedAction listener is set.
            PlaySeedClick();
        }

        /// <summary>
        /// 空盆点击事件.
        /// </summary>
        public void OnEmptyClick()
        {
            if (emptyAction != null)
            {
                emptyAction.Invoke(this);
            }

        }
        /// <summary>
        /// 显示 空盆.
        /// </summary>
        public void ShowEmpty()
        {
            corm.SetActive(false);
            seed.SetActive(false);
            empty.SetActive(true);
            // Showing an empty pot also clears its selection highlight. The other Show methods
            // leave that highlight as it is.
            img_emptyselect.gameObject.SetActive(false);
            notOpen.SetActive(false);
        }

        /// <summary>
        /// 显示种子播种.
        /// </summary>
        public void ShowSeed()
        {
            corm.SetActive(false);
            seed.SetActive(true);
            empty.SetActive(false);
            notOpen.SetActive(false);
        }
        /// <summary>
        /// 显示球根.
        /// </summary>
        public void ShowCorm()
        {
            corm.SetActive(true);
            seed.SetActive(false);
            empty.SetActive(false);
            notOpen.SetActive(false);
        }
        /// <summary>
        /// 显示 未开放.
        /// </summary>
        public void ShowNotOpen()
        {
            corm.SetActive(false);
            seed.SetActive(false);
            empty.SetActive(false);
            notOpen.SetActive(true);
        }
    }
}
