/*
 * Runs a timed tap minigame on a page: flowers spawn at canvas points, and tapping them or a rare
 * sun item fills five heart sliders. OnEnable resets all state and starts play after the tutorial
 * closes or a short delay. Update then drives spawning and the countdown while mIsPlaying is set.
 * AddScore turns points into hearts, and each new heart triggers a character animation, a sound
 * and, at times, an illustration. The run ends on time-up or a fifth heart, and both paths fade
 * back to MyPage and show the result of collected memorials.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using common.mypage.mypage;

namespace FenteLio
{
    /// <summary>
    /// Page component for one play session; nearly all its state is reset in OnEnable, so each time
    /// it is shown a new run starts.
    /// </summary>
    public class Communication : BasePage
    {
        /// <summary>
        /// One slider per heart, filled in order; heart i covers scores 20*i to 20*i+20, so five
        /// are needed to reach the limit of 100.
        /// </summary>
        public List<Slider> hearts;
        public Animation heartAnimation;
        /// <summary>
        /// True only while a run is live; it gates spawning, the countdown and tap scoring, and
        /// pause, full score and the end all clear it.
        /// </summary>
        private bool mIsPlaying;
        /// <summary>
        /// Set by OnEnd; once true, Update does nothing at all until OnEnable resets it.
        /// </summary>
        private bool mIsEnd;
        /// <summary>
        /// Time.time after which the next spawn may happen; starting at 0 lets the first Spawn call
        /// fire at once.
        /// </summary>
        private float mNextSpawnTime;
        public Image img_back;
        public List<Sprite> sprite_backs;
        public GameObject clickItem;
        public GameObject hoverItem;
        public Button btn_pause;
        public Button btn_item_use;
        public Transform characterPos;
        public Text txt_time;
        /// <summary>
        /// Whole seconds left; CountTime lowers it, each heart from one to four adds five, and the
        /// time item can raise it.
        /// </summary>
        public int time_remain;
        /// <summary>
        /// Points gathered this run, capped at mScoreLimit by AddScore.
        /// </summary>
        public int score;
        /// <summary>
        /// Number of full hearts already announced; AddScore fires a heart handler only when the
        /// new count exceeds it.
        /// </summary>
        private int mPreCount;
        /// <summary>
        /// Time gathered toward the next one-second tick of the countdown.
        /// </summary>
        private float mTime;
        private Vector2 mReferenceResolution;
        private Camera mCamera;
		/// <summary>
		/// Set when a press starts on the play area; OnPointerUp counts a tap only if it is still
		/// set, and OnSunPress clears it.
		/// </summary>
		private bool mIsPress;
        /// <summary>
        /// Seconds between spawn attempts.
        /// </summary>
        public float spawnInterval = 1;
        /// <summary>
        /// All spawn anchors; activePoints is seeded from it once in Awake.
        /// </summary>
        public List<Transform> spawnPoints;
        /// <summary>
        /// Anchors not yet used; Spawn removes each one it picks so early flowers land on distinct
        /// points.
        /// </summary>
        public List<Transform> activePoints;
        public float defaultCircleRange = 256;
        /// <summary>
        /// With mScoreLimit this gives 100 / 20 = 5 hearts.
        /// </summary>
        private int mScorePerHeart = 20;
        private int mScoreLimit = 100;

        public GameObject[] container_cutins;
        public Image[] img_cutins;

        /// <summary>
        /// Flowers spawned this run; destroyed entries stay in the list until OnClick drops them.
        /// </summary>
        private List<CommunicationEffect> mActiveFlowers;

        /// <summary>
        /// Voice entries grouped by m_flower_id, filled once in Awake in the order the json gives
        /// them.
        /// </summary>
        private Dictionary<int, List<VoiceJson.VoiceData>> mVoiceDic;
        private PlanterInfo mPlanterInfo;
        private AnimationController mAnimationController;
        /// <summary>
        /// Static, so the id of the planter in use is held once for the whole type; it is 0 when no
        /// planter was found.
        /// </summary>
        public static int currentPlanterId;
        /// <summary>
        /// Countdown of scored taps; at zero the character plays its heart-eye animation and the
        /// count goes back to 4.
        /// </summary>
        private int mHeartVoiceInterval;
        /// <summary>
        /// The flowers that OnPause hid, so that OnResume shows only those again.
        /// </summary>
        private List<CommunicationEffect> mPausedEffects;
        /// <summary>
        /// True while a heart-full animation plays; while it is set, scored taps do not advance the
        /// heart-eye countdown. Each animation's completion callback clears it.
        /// </summary>
        private bool mIsPlayingHeartFull;
        private List<MemorialSaveData> memorialSaveDatas = new List<MemorialSaveData>();
        protected override void Awake()
        {
            base.Awake();
            // The character is built once per page instance under characterPos and kept hidden
            // until a run shows it.
            var sprite = Instantiate(SingleMonoBehaviour<MyPage>.GetInstance().characterPrefab);
            sprite.transform.SetParent(characterPos);
            sprite.transform.localScale = Vector3.one;
            mAnimationController = sprite.GetComponent<AnimationController>();
            mAnimationController.gameObject.SetActive(false);
            btn_pause.onClick.AddListener(OnPauseClick);
            btn_item_use.onClick.AddListener(OnItemUseClick);
            mReferenceResolution = SingleMonoBehaviour<MyPage>.GetInstance().myPageCanvasScaler.referenceResolution;
            mCamera = SingleMonoBehaviour<MyPage>.GetInstance().myPageCamera;
            mActiveFlowers = new List<CommunicationEffect>();

            // Seeds the unused anchor list once; OnEnable does not refill it.
            activePoints.AddRange(spawnPoints);
            mVoiceDic = new Dictionary<int, List<VoiceJson.VoiceData>>();
            // A key gets its list on first sight and every later entry with the same flower id is
            // appended.
            foreach(var data in SingleMonoBehaviour<JsonManager>.GetInstance().voiceJson.data)
            {
                if (!mVoiceDic.ContainsKey(data.m_flower_id))
                    mVoiceDic.Add(data.m_flower_id, new List<VoiceJson.VoiceData>());
                mVoiceDic[data.m_flower_id].Add(data);
            }
        }

        void OnEnable()
        {
            // Fresh list each run, so the result dialog never shows memorials from an earlier run.
            memorialSaveDatas = new List<MemorialSaveData>();
            SingleMonoBehaviour<MyPage>.GetInstance().PlayBGMVoice(BGMSound.BGM_003.ToString());
            // Destroys flowers left over from a previous run before the list is cleared.
            foreach (var flower in mActiveFlowers)
            {
                if(flower != null) Destroy(flower.gameObject);
            }
            EnableButton(btn_pause);
            hoverItem.SetActive(false);
            // The sun item reports presses through OnSunPress.
            hoverItem.GetComponent<CommunicationEffectSun>().action = OnSunPress;
            mActiveFlowers.Clear();
            img_back.sprite = sprite_backs[UnityEngine.Random.Range(0, sprite_backs.Count)];
            // Random.Range(0, 3) returns 0, 1 or 2, so one of the cases below always replaces this
            // 60 with 20, 30 or 40 seconds.
            time_remain = 60;
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 0:
                    time_remain = 20;
                    break;
                case 1:
                    time_remain = 30;
                    break;
                case 2:
                    time_remain = 40;
                    break;
            }
            txt_time.text = time_remain.ToString();
            // Empties every heart and hides its Stars child, which AddScore turns on once three
            // hearts are full.
            foreach (var heart in hearts)
            {
                heart.value = 0;
                heart.transform.FindChild("Stars").gameObject.SetActive(false);
            }
            mTime = 0;
            mPreCount = 0;
            score = 0;
            // First heart-eye animation comes on the fourth scored tap.
            mHeartVoiceInterval = 4;
            mIsPlayingHeartFull = false;
            mIsPress = false;
            mIsEnd = false;
            mIsPlaying = false;
            mAnimationController.gameObject.SetActive(false);
            // The planter is looked up by the player's current plant id; the character animation
            // starts only when it has a target type above 0.
            mPlanterInfo = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];
            currentPlanterId = mPlanterInfo != null ? mPlanterInfo.id : 0;
            if (mPlanterInfo != null && mPlanterInfo.target_type > 0)
            {
                SingleMonoBehaviour<MyPage>.GetInstance().LoadAnimations(InitMyPageCharacterDatas());
                mAnimationController.PlayCommunicationHeart1(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos);
                Resources.UnloadUnusedAssets();
            }

            RefreshBtnItem();
            foreach (var heart in hearts)
            {
                heart.transform.localScale = Vector3.one * 0.8f;
            }
            // Clears memorials queued by an earlier visit; ShowResult later reads what this run
            // adds.
            SingleMonoBehaviour<MyPage>.GetInstance().preSendMemorialDatas.Clear();
            heartAnimation.Play("communication_hearts1");
            // If the tutorial is not marked as seen, play starts from the tutorial's close
            // callback; otherwise it starts after the usual delay.
            if (!SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().TutorialCommunication())
            {
                StartCoroutine(_DelayShowTutorial());
                SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().onTutorialClose = () =>
                {
                    StartCoroutine(_PlayBeginPerformDelay());
                };
            }
            else
            {
                StartCoroutine(_PlayBeginPerformDelay());
            }
        }

        /// <summary>
        /// Reports tutorial step 8, blocks UI input for a frame plus one second, fills the tutorial
        /// dialog with a single page, then shows it and unblocks input.
        /// </summary>
        IEnumerator _DelayShowTutorial()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().SendTutorialStatus(8);
            SingleMonoBehaviour<MyPage>.GetInstance().DisableUIEvent();
            yield return null;
            yield return new WaitForSeconds(1f);
            List<string> sprite_names = new List<string>();
            sprite_names.Add("5");
            List<string> titles = new List<string>();
            titles.Add("ハートシェアって？");
            List<string> msgs = new List<string>();
            msgs.Add("タップ、⻑押しで目指せハート5つ！\nハートシェアだけの\nオリジナルボイス・イラストをゲットしよう！");
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().sprite_names = sprite_names;
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().titles = titles;
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().msgs = msgs;
            SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<TutorialPhase1Dialog>();
            SingleMonoBehaviour<MyPage>.GetInstance().EnableUIEvent();
        }

        /// <summary>
        /// Waits a frame and one second, then spawns the first flower and sets mIsPlaying, after
        /// which Update keeps spawning and counting down.
        /// </summary>
        IEnumerator _PlayBeginPerformDelay()
        {
            var duration0 = SingleMonoBehaviour<MyPage>.GetInstance().GetVoiceLengthByActionType(CharacterAcitonType.CommunicationBegin);
            yield return null;
            yield return new WaitForSeconds(1f);
            Spawn();
            Debug.Log("_PlayBeginPerformDelay");
            mIsPlaying = true;
            
        }

        /// <summary>
        /// The illustration's is_effect value is a 1-based index into container_cutins and
        /// img_cutins. A value of 0 shows the full-screen illustration dialog after 0.5 seconds
        /// instead; a missing entry shows nothing.
        /// </summary>
        private void PlayIllustration(CharacterAcitonType characterAcitonType, UnityAction action = null)
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_025.ToString());
            IllustrationJson.IllustrationData illustrationData;
            var sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetIllustrationByAction(mPlanterInfo.target_type, mPlanterInfo.target_id, characterAcitonType, out illustrationData);
            SingleMonoBehaviour<MyPage>.GetInstance().AddIllustrationMemorial(illustrationData);
            if (illustrationData != null && illustrationData.is_effect > 0)
            {
                container_cutins[illustrationData.is_effect - 1].SetActive(true);
                img_cutins[illustrationData.is_effect - 1].sprite = sprite;
                img_cutins[illustrationData.is_effect - 1].color = Color.white;
                HideDelay hideDelay = container_cutins[illustrationData.is_effect - 1].GetComponent<HideDelay>();
                hideDelay.action = action;
                SingleMonoBehaviour<MyPage>.GetInstance().PlayIllustrationVoice(illustrationData);
            }
            else if (illustrationData != null)
            {
                StartCoroutine(_DelayPlayIllustration(illustrationData));
            }
        }

        IEnumerator _DelayPlayIllustration(IllustrationJson.IllustrationData illustrationData)
        {
            yield return new WaitForSeconds(0.5f);
            SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut.Play(() =>
            {
                SingleMonoBehaviour<MyPage>.GetInstance().AddIllustrationMemorial(illustrationData);
                SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<IllustrationDialog>().ShowIllustration(illustrationData, true);
            }, null, null, null, 0.6f, 0.6f, 0.2f);
        }

        /// <summary>
        /// Plays a voice for the action through MyPage, records it as a memorial and returns the
        /// length MyPage reports.
        /// </summary>
        private float PlayVoice(CharacterAcitonType characterAcitonType)
        {
            VoiceJson.VoiceData voiceData;
            var duration = SingleMonoBehaviour<MyPage>.GetInstance().PlayVoiceByAction(mPlanterInfo.target_type, mPlanterInfo.target_id, characterAcitonType, out voiceData, false);
            SingleMonoBehaviour<MyPage>.GetInstance().AddVoiceMemorial(voiceData);
            return duration;
        }

        /// <summary>
        /// Builds one request for animation ids 5 to 8 of the planter that MyPage reports as
        /// current.
        /// </summary>
        private List<AnimationRequestData> InitMyPageCharacterDatas()
        {
            var requests = new List<AnimationRequestData>();

            var requestData = new AnimationRequestData();
            var planterInfo = SingleMonoBehaviour<MyPage>.GetInstance().GetCurrentPlanter();
            requestData.target_type = planterInfo.target_type;
            requestData.target_id = planterInfo.target_id;
            requestData.animation_ids = new List<int>();
            requestData.animation_ids.Add(5);
            requestData.animation_ids.Add(6);
            requestData.animation_ids.Add(7);
            requestData.animation_ids.Add(8);
            requests.Add(requestData);
            return requests;
        }

        /// <summary>
        /// The time item is offered only when one is owned, the score is below 100 and fewer than
        /// 40 seconds remain; a 40-second start stays greyed out until the first tick.
        /// </summary>
        private void RefreshBtnItem()
        {
            int remain = ItemUseDialog.GetItemNum((int)ItemUseDialog.ItemType.TimeUp);
            // Greying the image and disabling the Button component go together so the look matches
            // whether it reacts.
            if (remain <= 0 || score >= 100)
            {
                btn_item_use.GetComponent<Image>().color = Color.gray;
                btn_item_use.enabled = false;
            }
            else if (time_remain >= 40)
            {
                btn_item_use.GetComponent<Image>().color = Color.gray;
                btn_item_use.enabled = false;
            }
            else
            {
                btn_item_use.GetComponent<Image>().color = Color.white;
                btn_item_use.enabled = true;
            }
        }

        void Update()
        {
            // After the end even the item button refresh stops, so OnEnd's disabled state holds.
            if (mIsEnd) return;
            RefreshBtnItem();
            // While paused, only the item button refresh runs; spawns and the countdown wait.
            if (mIsPlaying)
            {
                Spawn();
                CountTime();
            }
        }

        public void OnPointerExit()
        {
           Debug.Log("OnPointerExit");
        }

        public void OnPointerDown()
        {
			mIsPress = true;
        }

        /// <summary>
        /// A release counts as a tap only after a press on this area, so a press that began
        /// elsewhere or was used by the sun does not score.
        /// </summary>
        public void OnPointerUp()
        {
			if (mIsPress) OnClick();
			mIsPress = false;
        }

        /// <summary>
        /// Clearing mIsPress first keeps the same touch from also scoring flowers when it is
        /// released.
        /// </summary>
        public void OnSunPress()
        {
            mIsPress = false;
            CommunicationEffectSun sun = hoverItem.GetComponent<CommunicationEffectSun>();
            Vector3 hitPoint = GetPointerPos();
            Vector2 hit = ScreenPosToCanvasPos(hitPoint);
            // The touch and the sun's screen position go through the same canvas mapping, so
            // sun.range is a canvas-unit radius; a hit is worth one full heart.
            if (hoverItem.activeInHierarchy && Vector2.Distance(hit, ScreenPosToCanvasPos(mCamera.WorldToScreenPoint(sun.transform.position))) <= sun.range)
            {
                AddScore(20);
                hoverItem.SetActive(false);
                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_023.ToString());
            }
            // The sun is hidden whether or not the press landed in range.
            hoverItem.SetActive(false);
        }

        public void OnPointerMove()
        {
        }

        /// <summary>
        /// Every live, hitable flower within its range of the touch scores, so overlapping flowers
        /// can all count on one tap.
        /// </summary>
        private void OnClick()
        {
            if (mIsPlaying)
            {
                Vector3 hitPoint = GetPointerPos();
                Vector2 hit = ScreenPosToCanvasPos(hitPoint);
                for (int j = 0; j < mActiveFlowers.Count; j++)
                {
                    var flower = mActiveFlowers[j];
                    if (flower == null)
                    {
                        // Destroyed flowers compare equal to null in Unity; they are removed and j
                        // steps back so the next entry is not skipped.
                        mActiveFlowers.RemoveAt(j);
                        j--;
                        continue;
                    }

                    if (!flower.gameObject.activeInHierarchy) continue;
                    if (Vector2.Distance(hit, ScreenPosToCanvasPos(mCamera.WorldToScreenPoint(flower.transform.position))) <= flower.range && mActiveFlowers[j].hitable)
                    {
                        if (SingleMonoBehaviour<MyPage>.GetInstance().voice_se.ContainsKey(SESound.SE_022.ToString()))
                        {
                            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_022.ToString());
                        }
                        else
                        {
                            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_017.ToString());
                        }
                        // A younger flower scores more: growTime 0 to 1 scores 5, 1 to 2 scores 2,
                        // and anything older scores 1.
                        if (mActiveFlowers[j].growTime > 0 && mActiveFlowers[j].growTime <= 1)
                        {
                            AddScore(5);
                        }
                        else if (mActiveFlowers[j].growTime > 1 && mActiveFlowers[j].growTime <= 2)
                        {
                            AddScore(2);
                        }
                        else
                        {
                            // A growTime of 0 or below also lands here and scores 1.
                            AddScore(1);
                        }

                        // Every fourth scored tap outside a heart-full animation plays the
                        // heart-eye animation for the current heart count.
                        if (!mIsPlayingHeartFull)
                        {
                            mHeartVoiceInterval--;
                            if (mHeartVoiceInterval <= 0)
                            {
                                mHeartVoiceInterval = 4;
                                mAnimationController.PlayCommunicationHeartEye(mPreCount);
                            }
                        }

                        // Hiding the flower keeps it from scoring again.
                        mActiveFlowers[j].Hide();
                    }
                }
            }
        }

        private Vector3 GetPointerPos()
        {
            // Reads the first touch's screen position; the code expects a touch to be active when
            // it is called.
            return Input.GetTouch(0).position;
        }

        /// <summary>
        /// Maps a screen point to canvas units: x from the left edge, y from the vertical centre,
        /// each scaled by the reference size. With reference 750x1334 and a 1500x2668 screen, (300,
        /// 1334) maps to (150, 0).
        /// </summary>
        private Vector2 ScreenPosToCanvasPos(Vector3 pos)
        {
            float x = (pos.x - 0) * (mReferenceResolution.x / Screen.width);
            float y = (pos.y - Screen.height / 2f) * (mReferenceResolution.y / Screen.height);
            return new Vector2(x, y);
        }

        /// <summary>
        /// Each interval past mNextSpawnTime yields one spawn: the sun item with a 1-in-20 chance
        /// when it is hidden, otherwise a flower.
        /// </summary>
        private void Spawn()
        {
            if (Time.time > mNextSpawnTime)
            {
                mNextSpawnTime = Time.time + spawnInterval;
                if (!hoverItem.activeInHierarchy)
                {
                    // Random.Range(0, 20) gives 0 to 19, so only 5 of those 20 values shows the
                    // sun, and that tick spawns no flower.
                    int sType = UnityEngine.Random.Range(0, 20);
                    if (sType == 5)
                    {
                        hoverItem.SetActive(true);
                        return;
                    }
                }

                GameObject newFlower = Instantiate(clickItem);
                Transform spawnPoint;
                // Once every anchor has been used, any anchor from the full list may be picked
                // again.
                if (activePoints.Count == 0)
                {
                    spawnPoint = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Count)];
                }
                else
                {
                    spawnPoint = activePoints[UnityEngine.Random.Range(0, activePoints.Count)];
                }
                activePoints.Remove(spawnPoint);
                newFlower.transform.SetParent(spawnPoint);
                newFlower.transform.localScale = Vector3.one;

                RectTransform rect = newFlower.GetComponent<RectTransform>();
                // Integer Range excludes its max, so the offset is -20 to 19 on each axis.
                int x = UnityEngine.Random.Range(-20, 20);
                int y = UnityEngine.Random.Range(-20, 20);
                rect.anchoredPosition = new Vector2(x, y);
                newFlower.transform.localPosition = new Vector3(newFlower.transform.localPosition.x, newFlower.transform.localPosition.y, 0);
                newFlower.SetActive(true);
                CommunicationEffect effect = newFlower.GetComponent<CommunicationEffect>();
                mActiveFlowers.Add(effect);
                // The flower gets this page's RectTransform before Show runs.
                effect.rectTrans = this.GetComponent<RectTransform>();
                effect.Show();
            }
        }

        /// <summary>
        /// Adds frame time until one second has gathered; the tick frame adds nothing and the time
        /// past one second is dropped.
        /// </summary>
        private void CountTime()
        {
            if (mTime < 1)
            {
                mTime += Time.deltaTime;
            }
            else
            {
                mTime = 0;
                time_remain--;
                // Time-up fires on the tick where the count reaches 0 or below.
                if (txt_time != null) txt_time.text = time_remain.ToString();
                if (time_remain <= 0)
                {
                    OnTimeUp();
                }
            }
        }

        /// <summary>
        /// Returns true when this call completed a new heart. Example: score 38 plus 5 is 43, so
        /// count is 2 and mod 3; mPreCount goes from 1 to 2, OnHeartComplete2 runs, hearts 0 and 1
        /// are full and heart 2 reads 0.15.
        /// </summary>
        public bool AddScore(int num)
        {
            // Clamps at the limit, so extra points past 100 are dropped.
            score = Mathf.Min(mScoreLimit, score + num);
            int mod = score % mScorePerHeart;
            int count = score / mScorePerHeart;
            bool isHeart = false;

            // The callers in this class add at most 20, and any run of 20 scores holds exactly one
            // multiple of 20, so count rises by at most one per call and each heart handler runs
            // once in order.
            if (mPreCount < count)
            {
                mPreCount = count;
                isHeart = true;
                switch (mPreCount)
                {
                    case 1:
                        OnHeartComplete1();
                        break;
                    case 2:
                        OnHeartComplete2();
                        break;
                    case 3:
                        OnHeartComplete3();
                        break;
                    case 4:
                        OnHeartComplete4();
                        break;
                    case 5:
                        OnHeartComplete5();
                        break;
                }
            }
            for (int i = 0; i < count; i++)
            {
                hearts[i].value = 1;
                // From three full hearts on, every full heart shows its Stars.
                if (count >= 3)
                {
                    hearts[i].transform.FindChild("Stars").gameObject.SetActive(true);
                }
            }
            // At exactly 100 mod is 0, so hearts[5] is never read.
            if (mod > 0)
            {
                hearts[count].value = (float)mod / mScorePerHeart;
            }
            // ScoreFull runs after OnHeartComplete5, which has already ended the run and started
            // the closing performance. This call only clears the flowers and plays the full-hearts
            // animation.
            if (score >= mScoreLimit)
            {
                ScoreFull();
            }

            return isHeart;
        }

        /// <summary>
        /// Destroys all flowers, plays the full-hearts animation, enlarges the hearts from 0.8 to
        /// 1.1 and stops play.
        /// </summary>
        private void ScoreFull()
        {
            for (int i = 0; i < mActiveFlowers.Count; i++)
            {
                if (mActiveFlowers[i] != null)
                    Destroy(mActiveFlowers[i].gameObject);
            }
            heartAnimation.Play("communication_hearts");
            foreach (var heart in hearts)
            {
                heart.transform.localScale = Vector3.one * 1.1f;
            }
            mIsPlaying = false;
        }

        /// <summary>
        /// Ends the run on timeout: the time-up voice starts after 0.8 seconds and is recorded, the
        /// white fade takes ToMyPage and ShowResult and is given the voice length, and OnEnd stops
        /// play at once.
        /// </summary>
        private void OnTimeUp()
        {
            Debug.Log("OnTimeUp");
            var duration = SingleMonoBehaviour<MyPage>.GetInstance().GetVoiceLengthByActionType(CharacterAcitonType.CommunicationTimeUp);
            var data = SingleMonoBehaviour<MyPage>.GetInstance().GetVoiceByAction(CharacterAcitonType.CommunicationTimeUp);

            SingleMonoBehaviour<MyPage>.GetInstance().PlayVoiceDelay(0.8f, data, false);
            SingleMonoBehaviour<MyPage>.GetInstance().AddVoiceMemorial(data);
            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_027.ToString());
            SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut.Play(ToMyPage, ShowResult, null, null, 0.8f, 0.3f, duration);
            OnEnd();
            
        }

        /// <summary>
        /// Shared end step for timeout and the fifth heart: clears flowers and the sun and locks
        /// both buttons; mIsEnd then halts Update.
        /// </summary>
        private void OnEnd()
        {
            foreach (var flower in mActiveFlowers)
            {
                if (flower != null)
                    Destroy(flower.gameObject);
            }
            hoverItem.SetActive(false);
            mIsEnd = true;
            DisableButton(btn_item_use);
            DisableButton(btn_pause);
        }

        /// <summary>
        /// Hides any open illustration dialog before returning to MyPage.
        /// </summary>
        private void ToMyPage()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<IllustrationDialog>().gameObject.SetActive(false);
            Resources.UnloadUnusedAssets();
            SingleMonoBehaviour<MyPage>.GetInstance().ShowPage<common.mypage.mypage.MyPage>(false);
        }

        /// <summary>
        /// Shows the result only if this run queued memorials; their copy is taken before
        /// PreparedMemorialToServer is called with them still queued.
        /// </summary>
        private void ShowResult()
        {
            if (SingleMonoBehaviour<MyPage>.GetInstance().preSendMemorialDatas.Count == 0)
            {
                return;
            }
            memorialSaveDatas = new List<MemorialSaveData>();
            memorialSaveDatas.AddRange(SingleMonoBehaviour<MyPage>.GetInstance().preSendMemorialDatas);
            SingleMonoBehaviour<MyPage>.GetInstance().PreparedMemorialToServer(null);
            ShowResultDialog();
        }

        /// <summary>
        /// Input stays blocked for one second before the result dialog appears with the memorials,
        /// score and points per heart.
        /// </summary>
        private void ShowResultDialog()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().DisableUIEvent();
            SingleMonoBehaviour<MyPage>.GetInstance().PlayDelay(1f, () =>
            {
                SingleMonoBehaviour<MyPage>.GetInstance().EnableUIEvent();
                SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<CommunicationResultDialog>().ShowDialog("あそび結果", "新しいメモリアルを保管しました", memorialSaveDatas, score, mScorePerHeart, null);
            });
        }

        /// <summary>
        /// Pauses and asks to quit; closing resumes, while confirming drops the queued memorials
        /// and fades back to MyPage without a result.
        /// </summary>
        private void OnPauseClick()
        {
            OnPause();
            CommunicationPauseDialog pauseDialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<CommunicationPauseDialog>();
            pauseDialog.ShowMessage("あそびをやめる", "フレアイを中止すると獲得した\n「メモリアル」に保管されず。\nハートのデータはリセットされます。", "あそびをやめる");
            pauseDialog.actionClose = () =>
            {
                OnResume();
            };
            pauseDialog.actionYes = () =>
            {
                SingleMonoBehaviour<MyPage>.GetInstance().ClearPreSendMemorial();
                SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut.Play(() =>
                {
                    SingleMonoBehaviour<MyPage>.GetInstance().ShowPage<common.mypage.mypage.MyPage>(false);
                }, null, null, null, 0.5f, 0.5f, 0f);
            };
        }

        /// <summary>
        /// Pauses while the item dialog is open; close and no resume and clear their own handler.
        /// </summary>
        private void OnItemUseClick()
        {
            OnPause();
            ItemUseDialog itemUse = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<ItemUseDialog>();
            itemUse.actionClose = () =>
            {
                OnResume();
                itemUse.actionClose = null;
            };
            itemUse.actionNo = () =>
            {
                OnResume();
                itemUse.actionNo = null;
            };
            itemUse.ShowCommunicationItem(() =>
            {
                OnResume();
                mTime = 0;
                // Using the item raises the time to reheart_time if that is higher, and never
                // lowers it; mTime restarts so the next tick is a full second away.
                time_remain = Mathf.Max(time_remain, Model.GetInstance.UPDATE_INFO.parameters.reheart_time);
                txt_time.text = time_remain.ToString();
                RefreshBtnItem();
            });
        }

        /// <summary>
        /// Stops play and hides only the flowers now shown, remembering them for OnResume.
        /// </summary>
        private void OnPause()
        {
            mIsPlaying = false;
            mPausedEffects = new List<CommunicationEffect>();
            foreach (var flower in mActiveFlowers)
            {
                if (flower != null && flower.gameObject.activeInHierarchy)
                {
                    flower.gameObject.SetActive(false);
                    mPausedEffects.Add(flower);
                }
            }
        }

        /// <summary>
        /// Restarts play and shows again only the flowers OnPause hid; any since destroyed are
        /// skipped.
        /// </summary>
        private void OnResume()
        {
            mIsPlaying = true;
            foreach (var flower in mPausedEffects)
            {
                if (flower != null)
                    flower.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Loads the character animations and starts the first heart loop, the same steps OnEnable
        /// runs for a planter with a target.
        /// </summary>
        private void OnBegin()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().LoadAnimations(InitMyPageCharacterDatas());
            mAnimationController.PlayCommunicationHeart1(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// First heart: heart sound, the single heart-full animation, then the heart-1 loop once it
        /// finishes, plus five more seconds.
        /// </summary>
        private void OnHeartComplete1()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_026.ToString());
            SingleMonoBehaviour<MyPage>.GetInstance().LoadAnimations(InitMyPageCharacterDatas());
            mIsPlayingHeartFull = true;
            mAnimationController.PlayCommunicationHeartFull1(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos, () =>
            {
                mAnimationController.PlayCommunicationHeart1(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos);
                mIsPlayingHeartFull = false;
            });
            Resources.UnloadUnusedAssets();
            // Hearts one to four each add five seconds through NormalHeartComplete.
            NormalHeartComplete();
        }

        private void OnHeartComplete2()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_026.ToString());
            SingleMonoBehaviour<MyPage>.GetInstance().LoadAnimations(InitMyPageCharacterDatas());
            // Second heart picks one of two heart-full animations at even odds; both return to the
            // heart-2 loop.
            var rand = UnityEngine.Random.Range(0, 2);
            if (rand == 0)
            {
                mIsPlayingHeartFull = true;
                mAnimationController.PlayCommunicationHeartFull2(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos, () =>
                {
                    mAnimationController.PlayCommunicationHeart2(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos);
                    mIsPlayingHeartFull = false;
                });
            }
            else
            {
                mIsPlayingHeartFull = true;
                mAnimationController.PlayCommunicationHeartFull2_1(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos, () =>
                {
                    mAnimationController.PlayCommunicationHeart2(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos);
                    mIsPlayingHeartFull = false;
                });
            }

            Resources.UnloadUnusedAssets();
            NormalHeartComplete();
        }

        /// <summary>
        /// Third heart: two animation variants, or an illustration with no heart-full flag set, so
        /// heart-eye taps keep counting during it.
        /// </summary>
        private void OnHeartComplete3()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_026.ToString());
            SingleMonoBehaviour<MyPage>.GetInstance().LoadAnimations(InitMyPageCharacterDatas());
            var rand = UnityEngine.Random.Range(0, 3);
            switch (rand)
            {
                case 0:
                    mIsPlayingHeartFull = true;
                    mAnimationController.PlayCommunicationHeartFull3(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos, () =>
                    {
                        mAnimationController.PlayCommunicationHeart2(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos);
                        mIsPlayingHeartFull = false;
                    });
                    break;
                case 1:
                    mIsPlayingHeartFull = true;
                    mAnimationController.PlayCommunicationHeartFull3_1(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos, () =>
                    {
                        mAnimationController.PlayCommunicationHeart2(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos);
                        mIsPlayingHeartFull = false;
                    });
                    break;
                case 2:
                    PlayIllustration(CharacterAcitonType.CommunicationHeartFull3_2);
                    mAnimationController.PlayCommunicationHeart2(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos);
                    break;
            }

            Resources.UnloadUnusedAssets();
            NormalHeartComplete();
        }

        /// <summary>
        /// Fourth heart: three animation variants returning to the heart-3 loop, or the loop plus
        /// an illustration.
        /// </summary>
        private void OnHeartComplete4()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_026.ToString());
            SingleMonoBehaviour<MyPage>.GetInstance().LoadAnimations(InitMyPageCharacterDatas());
            var rand = UnityEngine.Random.Range(0, 4);
            switch (rand)
            {
                case 0:
                    mIsPlayingHeartFull = true;
                    mAnimationController.PlayCommunicationHeartFull4(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos, () =>
                    {
                        mAnimationController.PlayCommunicationHeart3(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos);
                        mIsPlayingHeartFull = false;
                    });
                    break;
                case 1:
                    mIsPlayingHeartFull = true;
                    mAnimationController.PlayCommunicationHeartFull4_1(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos, () =>
                    {
                        mAnimationController.PlayCommunicationHeart3(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos);
                        mIsPlayingHeartFull = false;
                    });
                    break;
                case 2:
                    mIsPlayingHeartFull = true;
                    mAnimationController.PlayCommunicationHeartFull4_2(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos, () =>
                    {
                        mAnimationController.PlayCommunicationHeart3(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos);
                        mIsPlayingHeartFull = false;
                    });
                    break;
                case 3:
                    mAnimationController.PlayCommunicationHeart3(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos);
                    PlayIllustration(CharacterAcitonType.CommunicationHeartFull4_3);
                    break;
            }

            Resources.UnloadUnusedAssets();
            NormalHeartComplete();
        }

        /// <summary>
        /// Fifth heart ends the run: one of five outcomes, each leading to a fade to MyPage and the
        /// result.
        /// </summary>
        private void OnHeartComplete5()
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_028.ToString());
            SingleMonoBehaviour<MyPage>.GetInstance().LoadAnimations(InitMyPageCharacterDatas());
            // Results 0, 1 and 4 wait for their animation to end, then 2.5 seconds; 2 and 3 show
            // an illustration and wait 4.5 seconds from now.
            var rand = UnityEngine.Random.Range(0, 5);
            Debug.Log("OnHearCompelete5:" + rand);
            switch (rand)
            {
                case 0:
                    mAnimationController.PlayCommunicationHeartFull5(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos, () =>
                    {
                        StartCoroutine(_EndPerform());
                    });
                    break;
                case 1:
                    mAnimationController.PlayCommunicationHeartFull5_1(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos, () =>
                    {
                        StartCoroutine(_EndPerform());
                    });
                    break;
                case 2:
                    PlayIllustration(CharacterAcitonType.CommunicationComplete2);
                    StartCoroutine(_DelayEndPerform());
                    break;
                case 3:
                    PlayIllustration(CharacterAcitonType.CommunicationComplete3);
                    StartCoroutine(_DelayEndPerform());
                    break;
                case 4:
                    mAnimationController.PlayCommunicationHeart5(mPlanterInfo.target_type, mPlanterInfo.target_id, characterPos, () =>
                    {
                        StartCoroutine(_EndPerform());
                    });
                    // Only this outcome records the animation itself as a memorial.
                    SingleMonoBehaviour<MyPage>.GetInstance().AddAnimationMemorial(mPlanterInfo.target_type, mPlanterInfo.target_id, CharacterAcitonType.CommunicationComplete4);
                    break;
            }
            // Runs before ScoreFull, so play and buttons are locked while the final performance
            // plays.
            OnEnd();
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Gives the illustration 4.5 seconds, then fades to MyPage and the result.
        /// </summary>
        IEnumerator _DelayEndPerform()
        {
            yield return new WaitForSeconds(4.5f);
            SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut.Play(ToMyPage, ShowResult, null, null, 0.6f, 0.6f, 0.2f);
        }

        /// <summary>
        /// Waits 2.5 seconds after the final animation, then fades to MyPage and the result.
        /// </summary>
        IEnumerator _EndPerform()
        {
            yield return new WaitForSeconds(2.5f);
            SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut.Play(ToMyPage, ShowResult, null, null, 0.6f, 0.6f, 0.2f);
        }

        /// <summary>
        /// Returns a single line of end text with a time of 1.
        /// </summary>
        private List<SerifJson.SerifData> GetEndText()
        {
            List<SerifJson.SerifData> texts = new List<SerifJson.SerifData>();
            SerifJson.SerifData data = new SerifJson.SerifData();
            data.serif = "ボイスが流れる";
            data.time = 1;
            texts.Add(data);
            return texts;
        }

        /// <summary>
        /// Adds five seconds and updates the timer text if it is set.
        /// </summary>
        private void NormalHeartComplete()
        {
            time_remain = time_remain + 5;
            if (txt_time != null) txt_time.text = time_remain.ToString();
        }
    }
}
