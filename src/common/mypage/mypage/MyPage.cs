/*
 * Drives the main page. On Awake it detaches the worm and chaos transforms, moves the background
 * components under a new BgRoot that can be scaled for zoom, and records a memorial count. On
 * enable, and on each footer or sleep callback, it refreshes planter status, header, footer, pot,
 * achievements and the switch badge. Every frame it compares memorial counts to queue a
 * new-memorial message. Achievement messages from the local cache are passed to NoticeAchievement,
 * and a first visit runs the tutorial dialog.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using FenteLio;
using UnityEngine.Events;

namespace common.mypage.mypage
{
    public class MyPage : BasePage
    {
        public Header header;
        public Footer footer;
        public Sleep sleep;
        public GameObject illContainer;
        public Pot pot;
        public Transform worm;
        public Transform chaos;
        public NoticeAchievement noticeAchievement;
        public NotificationChecker notificationChecker;
        public bool noticeEnable = true;
        /// <summary>
        /// Static so other code can tell whether the page is enabled; OnApplicationPause uses it so
        /// it rechecks notifications only while the page is enabled.
        /// </summary>
        public static bool isMypage;
        public AchievementChecker achievementChecker;
        public  SwitchButton switchButton;

        private MyPageBg mMyPageBg;
        private MyPageBgTips mMyPageBgTips;
        private GameObject bgRoot;

        /// <summary>
        /// Last known total of illustrations, animations and voices; CheckNewMemorial compares
        /// against it every frame.
        /// </summary>
        private int mMemorialCount;

        protected override void Awake()
        {
            // Detached to the scene root so they are not moved or scaled along with this page.
            worm.SetParent(null);
            chaos.SetParent(null);
            bgRoot = new GameObject("BgRoot");
            bgRoot.transform.SetParent(transform);
            // First sibling, so the backgrounds draw behind the rest of the page.
            bgRoot.transform.SetAsFirstSibling();
            bgRoot.transform.localScale = Vector3.one;
            mMyPageBg = GetComponentInChildren<MyPageBg>(true);
            mMyPageBgTips = GetComponentInChildren<MyPageBgTips>(true);
            // Reparenting under bgRoot lets BgToLarge and BgToLittle scale both backgrounds
            // without scaling the page.
            mMyPageBg.transform.SetParent(bgRoot.transform);
            mMyPageBgTips.transform.SetParent(bgRoot.transform);
            if(null == switchButton)
            {
                switchButton = GetComponentInChildren<SwitchButton>(true);
            }
            mMemorialCount = GetMemorialCount();
        }

        /// <summary>
        /// A null list counts as zero, so the total sums only the lists that exist.
        /// </summary>
        private int GetMemorialCount()
        {
            int count = 0;
            if (Model.GetInstance.UPDATE_INFO.player_illust_list != null)
            {
                count += Model.GetInstance.UPDATE_INFO.player_illust_list.Count;
            }

            if (Model.GetInstance.UPDATE_INFO.player_animation_list != null)
            {
                count += Model.GetInstance.UPDATE_INFO.player_animation_list.Count;
            }

            if (Model.GetInstance.UPDATE_INFO.player_voice_list != null)
            {
                count += Model.GetInstance.UPDATE_INFO.player_voice_list.Count;
            }
            return count;
        }

        void Update()
        {
            CheckNewMemorial();
        }

        public void CheckNewMemorial()
        {
            // Any change, including a drop, triggers this; while noticeEnable is false the count
            // is not updated, so the change fires as soon as it is enabled again.
            if (mMemorialCount != GetMemorialCount() && noticeEnable)
            {
                mMemorialCount = GetMemorialCount();
                // Message id 1, which NoticeAchievementItem shows with its non-achievement text.
                LocalDataCacheManager.GetInstance().AddMessage(1);
                CheckAchievement();
            }
        }

        public void BgToLarge(float duration)
        {
            // Scale 2 doubles the background root; BgToLittle restores scale 1.
            bgRoot.transform.DOScale(2, duration);
        }

        public void BgToLittle(float duration)
        {
            bgRoot.transform.DOScale(1, duration);
        }

        IEnumerator Start()
        {
            pot = GetComponentInChildren<Pot>(true);
            // The backgrounds hook the clock in their Awake, after OnEnable's first refresh.
            header.plantStatus.timeBase.Show(SingleMonoBehaviour<FenteLio.MyPage>.GetInstance().GetCurrentPlanter());

            footer.updateData = () =>
            {
                UpdateData(); 
            };
            // Clears cached messages before the first achievement check, so that check starts from
            // an empty queue.
            LocalDataCacheManager.GetInstance().RemoveAllMessages();
            CheckAchievement();
            // Waits one frame before the update-notice dialog, so it opens after the first frame
            // has run.
            yield return null;
            if (Model.GetInstance.API_INFO.notice_info != null && Model.GetInstance.API_INFO.notice_info.Count > 0)
            {
                SingleMonoBehaviour<FenteLio.MyPage>.GetInstance().ShowDialog<UpdateMsgDialog>();
            }
        }

        void OnEnable()
        {
            isMypage = true;
            CheckNotification();
            UpdateData();
            SingleMonoBehaviour<FenteLio.MyPage>.GetInstance().PlayBGMVoice(BGMSound.BGM_001.ToString());
            // The tutorial runs only when the local flag says the page tutorial has not been done
            // yet.
            if(!LocalDataCacheManager.GetInstance().TutorialMypage())
            {
                StartCoroutine(_DelayShowTutorial());
            }
        }

        IEnumerator _DelayShowTutorial()
        {
            SingleMonoBehaviour<FenteLio.MyPage>.GetInstance().SendTutorialStatus(2);
            // UI input stays off through the wait and is turned back on after the dialog is shown.
            SingleMonoBehaviour<FenteLio.MyPage>.GetInstance().DisableUIEvent();
            yield return null;
            yield return new WaitForSeconds(1.0f);

            List<string> sprite_names = new List<string> ();
            sprite_names.Add("2");
            sprite_names.Add("3");
            sprite_names.Add("4");

            List<string> titles = new List<string>();
            titles.Add("Pretty Plantって?");
            titles.Add("育成方法(プランター)");
            titles.Add("育成方法(プランター)");

            List<string> msgs = new List<string>();
            msgs.Add("大きくなるほど可愛い仕草が\nたくさん見れちゃう!\nココネたちを大きく育てよう!");
            msgs.Add("ココネの育成は全部で４種類！\nハートを満タンにしたら長押ししよう！\nココネが進化するよ！");
            msgs.Add("画面をダブルタップでスキンシップ!\nココネが気付いて近づいてくる!\n撫でてあげると・・・");

            // The three lists match by index: sprite name, title and message for each of the three
            // pages.
            SingleMonoBehaviour<FenteLio.MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().sprite_names = sprite_names;
            SingleMonoBehaviour<FenteLio.MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().titles = titles;
            SingleMonoBehaviour<FenteLio.MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().msgs = msgs;
            SingleMonoBehaviour<FenteLio.MyPage>.GetInstance().ShowDialog<TutorialPhase1Dialog>();
            SingleMonoBehaviour<FenteLio.MyPage>.GetInstance().EnableUIEvent();
        }

        void OnDisable()
        {
            isMypage = false;
        }

        void CheckNotification()
        {
            // Reassigned on each check, so only one play handler is set at a time.
            notificationChecker.play = (NotificationData notificationData) =>
            {
                Serializer.Dispose();
                NotificationPlayer.Play(notificationData);
            };
            notificationChecker.Check();
        }

        void OnApplicationPause(bool isPause)
        {
            // Runs only on resume, and only while the page is enabled.
            if(!isPause && isMypage)
            {
                CheckNotification();
            }
        }
        
        void CheckStatus()
        {
            PlanterInfo planterInfo = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];
            // target_type 1 hides sleep and illness whatever the status; otherwise, status 2 shows
            // the sleep overlay and status 1 shows illness.
            if(1 == planterInfo.target_type)
            {
                sleep.gameObject.SetActive(false);
                header.SetIll(false);
                illContainer.SetActive(false);
            }
            else
            {
                if(2 == planterInfo.status)
                {
                    sleep.gameObject.SetActive(true);
                }
                else
                {
                    // While Sleep.isWakingUp is set, the overlay is left in its current state.
                    if(!Sleep.isWakingUp)
                    {
                        sleep.gameObject.SetActive(false);
                    }
                }
                // Lets the sleep overlay trigger a full page refresh.
                sleep.updateData = () =>
                {
                    UpdateData(); 
                };
                if (1 == planterInfo.status)
                {
                    header.SetIll(true);
                    illContainer.SetActive(true);
                }
                else
                {
                    header.SetIll(false);
                    illContainer.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Also called by the footer and sleep callbacks, so either one refreshes the whole page.
        /// </summary>
        public void UpdateData()
        {
            CheckStatus();
            header.UpdateData();
            footer.UpdateData();
            pot.ResetPlanter();
            CheckAchievement();
            CheckSwitch();
        }

        private void CheckSwitch()
        {
            switchButton.CheckNewFlag();
        }

        void CheckAchievement()
        {
            if (achievementChecker.Check())
            {
                GetAchievementList();
            }
        }

        void GetAchievementList()
        {
            // Hands the cached messages to NoticeAchievement, which starts playback only if none
            // is running.
            noticeAchievement.Init(LocalDataCacheManager.GetInstance().GetMessages());
        }
    }
}
