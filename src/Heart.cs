/*
 * Heart gauge for a planter: a slider, a percentage label and a shadow image drawn from a 0 to 1
 * fraction, with stars at full. HeartValue and PlayValue take percentages and divide by 100;
 * PlayValue tweens a separate value that Update draws each frame until the tween ends. A tap
 * offers a heart recovery item, and a long press on a full heart sends the evolution or
 * communication request for the current planter and plays the matching transition and voices.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using FenteLio;

public class Heart : MonoBehaviour {
    private float heartValue;
    public Slider slider;
    public RectTransform shadow;

    const float shadow_width = 480;
    const float shadow_height = 24;
    const float heart_width = 236;
    const float heart_height = 222;

    public int size = -1;
    public Text text;
    public AnimationCurve animationCurve;
    public PlanterEvolutionLogic planterEvolutionLogic;
    public PlanterCommunicationLogic planterCommunicationLogic;

    public LongPress longPress;
    private bool isLongPress;
    public Transform starts;
    public GameObject black;
    /// <summary>
    /// Fills longPress and the Stars child from this object when they are not assigned.
    /// </summary>
    private void Awake() {
        if(longPress == null) {
            longPress = GetComponent<LongPress>();
        }

        if(starts == null) {
            starts = transform.FindChild("Stars");
        }
    }

    public void SetHeart(bool isShow) {
        black.SetActive(!isShow);
    }

    /// <summary>
    /// The setter takes a percentage, so 75 draws 0.75; the getter returns the last fraction drawn
    /// by SetHeartValue.
    /// </summary>
    public float HeartValue {
        get {
            return heartValue;
        }
        set {
            heartValue = Mathf.Min(100, heartValue);
            SetValue(value / 100);
        }
    }

    private void SetValue(float value) {
        SetHeartValue(value);

        if(starts == null) {
            starts = transform.FindChild("Stars");
        }

        // A full gauge (value 1 or more) shows the stars, plays the full voice for a living plant
        // and closes the scroll button. The voice is the current planter's, so the carousel panel,
        // which shows another planter's heart, plays none.
        if(starts != null) {
            if(value >= 1) {
                starts.gameObject.SetActive(true);

                // The true argument makes the search include inactive parents.
                if (GetComponentsInParent<CarouselInformation>(true).Length == 0 && SingleMonoBehaviour<MyPage>.GetInstance().GetCurrentPlanter().status == 0) {
                    StartCoroutine(_PlayVoice());
                }

                if (sb != null) {
                    sb.Close();
                }
            } else {
                starts.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Draws a 0 to 1 fraction and stores it as heartValue. Shadow width is value times 480 capped
    /// at 236, so 0.3 gives 144 and 0.6 gives 236; the label rounds value times 100, so 0.456 shows
    /// 46%, with the sign wrapped in a size tag when size is set.
    /// </summary>
    private void SetHeartValue(float value) {
        slider.value = value;

        heartValue = value;
        
        float width = value * shadow_width;

        if(width >= heart_width) {
            width = heart_width;
        }

        if(size == -1) {
            text.text = Mathf.Round(value * 100) + "%";
        } else {
            text.text = Mathf.Round(value * 100) + "<size=" + size + ">%</size>";
        }

        // The shadow is shown only from 0.01 to 0.9: at 0.5 with a curve value of 0.5 it is 12
        // high and sits 111 up the heart; outside that range it shrinks to zero.
        if(value >= 0.01f && value <= 0.9f) {
            shadow.sizeDelta = new Vector2(width, (1 - animationCurve.Evaluate(value)) * shadow_height);
            shadow.anchoredPosition = new Vector2(0, value * heart_height);
        } else {
            shadow.sizeDelta = Vector2.zero;
        }
    }

    /// <summary>
    /// Takes a percentage: going from 0.5 to 80 tweens changedValue linearly from 0.5 to 0.8 over
    /// one second, and completion clears isChanging before calling playHeartComplete.
    /// </summary>
    public void PlayValue(float value) {
        var currentValue = heartValue;
        changedValue = currentValue;

        var destinationValue = value / 100;
        DOTween.To(() => {
            return changedValue;
        }, x => {
            changedValue = x;
        }, destinationValue, DURATION).SetEase(Ease.Linear).OnComplete(() => {
            isChanging = false;

            if(playHeartComplete != null) {
                playHeartComplete();
            }
        });

        isChanging = true;
    }

    /// <summary>
    /// Clears the flag so a tween interrupted by disabling does not keep Update drawing its value.
    /// </summary>
    void OnDisable() {
        isChanging = false;
    }

    private bool isChanging;
    private float changedValue;
    const int DURATION = 1;

    /// <summary>
    /// Redraws the slider's own value each frame, then, during a tween, overrides it with
    /// changedValue; since SetHeartValue writes the slider, the next frame starts from the tweened
    /// value.
    /// </summary>
    void Update () {
        SetHeartValue(slider.value);

        if(isChanging) {
            SetHeartValue(changedValue);
        }
    }

    public UnityAction playHeartComplete;
    public ScrollButton sb;

    private IEnumerator _PlayVoice() {
        // The full-heart voice waits until the end of the frame before playing.
        yield return new WaitForEndOfFrame();
        SingleMonoBehaviour<MyPage>.GetInstance().PlayVoiceByAction(CharacterAcitonType.PlanterHearFull, true);
    }

    public void ClickHandler() {
        // A click that ends a successful long press is ignored; otherwise the recovery dialog
        // opens only for a living planter (status 0) with a target and a heart below 100, and the
        // page refreshes after recovery.
        if(!longPress.isSuccess) {
            var currentPlanter = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];

            if(currentPlanter.heart < 100 && currentPlanter.status == 0 && currentPlanter.target_type > 0) {
                var itemUseDialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<ItemUseDialog>();
                itemUseDialog.ShowPlanterRecoverHear(() => {
                    SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().UpdateData();
                });
            }
        }
    }

    /// <summary>
    /// Re-enables UI events after the given delay; pairs with DisableUIEvent during the evolution
    /// voice.
    /// </summary>
    private IEnumerator _DelayEventEnable(float delay) {
        yield return new WaitForSeconds(delay);
        SingleMonoBehaviour<MyPage>.GetInstance().EnableUIEvent();
    }

    /// <summary>
    /// The long-press action needs a heart of 100 or more on a planter that is not dead; FliteMini
    /// and FliteFull targets evolve, a Communication target starts communication, and other target
    /// types do nothing.
    /// </summary>
    void Start() {
        if (longPress != null) {
            longPress.success = () => {
                var planterInfo = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];

                if (planterInfo.heart >= 100 && planterInfo.status != (int)Status.DEATH) {
                    if (planterInfo.target_type == (int)TargetType.FliteMini || planterInfo.target_type == (int)TargetType.FliteFull) {
                        // 進化用　SE
                        SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_019.ToString());

                        var target_type = planterInfo.target_type;
                        var target_id = planterInfo.target_id;
                        // On completion the planter's id goes to the cache manager and a white
                        // transition runs; inside it the page is refreshed first, so the current
                        // planter's evolved target type and id pick the evolution voice.
                        planterEvolutionLogic.complete = () => {
                            SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().AddHandle(planterInfo.id);

                            SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut.Play(() => {
                                // 進化後用SE
                                var time = SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_020.ToString());
                                SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.isUpgrade = true;
                                SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().UpdateData();

                                planterInfo = SingleMonoBehaviour<MyPage>.GetInstance().GetCurrentPlanter();
                                target_type = planterInfo.target_type;
                                target_id = planterInfo.target_id;
                                var voiceData = SingleMonoBehaviour<MyPage>.GetInstance().GetVoiceByAction(target_type, target_id, CharacterAcitonType.Evolution);
                                SingleMonoBehaviour<MyPage>.GetInstance().PlayVoiceDelay(time, voiceData, true);

                                var voiceLength = SingleMonoBehaviour<MyPage>.GetInstance().GetVoiceLengthByActionType(CharacterAcitonType.Evolution);

                                // Input stays off until the SE time and the voice have passed; for
                                // example a returned time of 1.5 and a voice length of 4 re-enable
                                // it after 5.5 seconds.
                                if (voiceLength > 0) {
                                    SingleMonoBehaviour<MyPage>.GetInstance().DisableUIEvent();
                                    StartCoroutine(_DelayEventEnable(voiceLength + time));
                                }

                            }, null, null, null, 0.3f, 0.3f, 0.2f);
                        };

                        planterEvolutionLogic.planterEvolution = new PlanterEvolution();
                        planterEvolutionLogic.planterEvolution.id = planterInfo.id;
                        planterEvolutionLogic.SendAPI();
                    } else if (planterInfo.target_type == (int)TargetType.Communication) {
                        planterCommunicationLogic.planterCommunication = new PlanterCommunication();
                        planterCommunicationLogic.planterCommunication.id = planterInfo.id;
                        // After the server replies the page refreshes, the communication-begin
                        // voice plays 0.8 seconds later, and the transition to the Communication
                        // page uses that voice's length as its last timing.
                        planterCommunicationLogic.complete = () => {
                            SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().UpdateData();

                            var time = SingleMonoBehaviour<MyPage>.GetInstance().GetVoiceLengthByActionType(CharacterAcitonType.CommunicationBegin);

                            SingleMonoBehaviour<MyPage>.GetInstance().PlayActionDelay(() => {
                                SingleMonoBehaviour<MyPage>.GetInstance().PlayVoiceByAction(CharacterAcitonType.CommunicationBegin, false);
                            }, 0.8f);

                            SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut.Play(() => {
                                // Communication へ飛んだときは停止したままがいいので、false
                                //   移動先で自分が鳴らす
                                SingleMonoBehaviour<MyPage>.GetInstance().ShowPage<Communication>(false);

                                SingleMonoBehaviour<MyPage>.GetInstance().AddVoiceMemorial(SingleMonoBehaviour<MyPage>.GetInstance().GetVoiceByAction(CharacterAcitonType.CommunicationBegin));
                            }, () => {
                                // 交信用　SE
                                SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice(SESound.SE_024.ToString());
                            }, null, null, 0.5f, 0.2f, time);
                        };

                        planterCommunicationLogic.SendAPI();

                    }
                }
            };
        }
    }
}
