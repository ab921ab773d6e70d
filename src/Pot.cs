/*
 * Drives the character shown in the current planter on the my-page screen, switching between an
 * animated rig under an AnimationController and a static Image, and running a per-frame state
 * machine over that character. ResetPlanter reads the current planter and rebuilds the pot, soil,
 * shadow and character display. Update then calls UpdateStatus, which changes mStatus from timers
 * and input, and OnStatusEnter, which runs entry actions once per change; tween and animation
 * callbacks also write mStatus, so transitions spread over several frames. A double click in Idle
 * sends a rotation request, then walks the flick states to a result dialog. A single click on an
 * ill character sends a sleep request.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using FenteLio;
using DG.Tweening;
using UnityAction = UnityEngine.Events.UnityAction;


/// <summary>
/// The pot can be zoomed, can show a power effect, and can follow the menu button by sliding trans;
/// the character it holds is a lazily built animated rig plus a static Image named "chara".
/// </summary>
public class Pot : MonoBehaviour
{
    public RectTransform trans;
    public float interval = .25f;

    /// <summary>
    /// Character states. Most transition states (the ...To... names) have an entry action in
    /// OnStatusEnter that starts a crossfade, and the fade's completion callback moves on to the
    /// resting state. The Flick states form the double-click interaction sequence.
    /// </summary>
    private enum CharacterStatus
    {
        None,
        Idle,
        IdleToLongTimeIdle,
        LongTimeIdle,
        LongTimeIdleToIdle,

        FlickBegin,
        FlickIdle,
        FlickTouch,
        FlickTouchContinue,
        FlickEnd,
        IdleToLookMenu,
        LookMenu,
        LookMenuToIdle,
        SayHello,
    }
    public MenuButton menuButton;
    /// <summary>
    /// Handler attached to menuButton.unityAction; kept so ResetPlanter attaches it only once.
    /// </summary>
    private UnityEngine.Events.UnityAction<bool> mMenuAction;
    public Transform container;
    public GameObject bottomContainer;
    public Sprite[] sprite_bases;
    public Image pot;  // お鉢
    public Image soil; // 土
    public PlanterSleepLogic planterSleepLogic;
    /// <summary>
    /// Snapshot of the current planter taken in ResetPlanter; Update does nothing while it is null,
    /// and most Play methods read target_type and status from it.
    /// </summary>
    private PlanterInfo planterInfo;
    /// <summary>
    /// Ease-in-out over 0..1, sampled by the look-menu coroutines to shape their alpha fades.
    /// </summary>
    private AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    // キャラクター
    private CanvasGroup mAnimationCharaCanvasGroup;
    /// <summary>
    /// Holder under container for the animated rig, cloned from img_shadow with its Image removed,
    /// so the rig can be re-parented back to a known place after flick animations move it.
    /// </summary>
    private GameObject mAnimParent;
    public GameObject sleep;
    public AnimationController animationController;



    /// <summary>
    /// Overwritten in Awake with 1 / Main.size; LateUpdate applies it to the rig each frame outside
    /// the flick states.
    /// </summary>
    public float characterScale = 1;
    /// <summary>
    /// Seconds of no input before Idle turns into IdleToLongTimeIdle; replaced in OnEnable by the
    /// server's stand_time.
    /// </summary>
    private float mMaxIdleDuration = 600f;
    private bool mIsPlancAble = true;

    // ローテーションロジック
    public PlanterRearLogic planterRearLogic;

    public AdsChecker adsChecker;

    public Image img_shadow;
    public Transform powerContainer;
    public GameObject powerEffect;
    public GameObject coco;

    /// <summary>
    /// True between the rig's touch-down and touch-up callbacks; FlickTouchContinue ends the flick
    /// when it goes false.
    /// </summary>
    private bool mIsPressed = false;
    /// <summary>
    /// Set when the pointer moves during FlickIdle or FlickTouch, cleared on entering FlickBegin;
    /// decides whether FlickTouch continues or ends.
    /// </summary>
    private bool mIsMoving = false;
    public ScrollButton sb;
    /// <summary>
    /// Seconds FlickIdle waits without a touch before ending the flick.
    /// </summary>
    private readonly float mMaxFlickIdleDuration = 3.0f;

    /// <summary>
    /// Time.time deadline after which the Idle state goes to long idle; pushed forward by any key
    /// input.
    /// </summary>
    private float mNextPlanceTime = 0f;
    private bool mIsInPlace = false;
    private bool mIsInPlaceToIdle = false;
    /// <summary>
    /// Time.time deadline for FlickIdle, set to now + 3 s on entering FlickIdle or FlickTouch.
    /// </summary>
    private float mFlickLeaveTime = 0f;
    private int mLookDirection = 1;
    private float mLookMenuT = 0f;
    private bool mIsLookMenu = false;
    private Vector3 mPreMousePos;
    private float mLookDuration = 1f;
    /// <summary>
    /// Static character image created in ResetPlanter; used for seedlings, ill and other non-zero
    /// statuses, long idle and look-menu poses.
    /// </summary>
    private Image mChara;
    public bool isUpgrade = false;
    private bool isFirstLoad = true;
    public UnityAction onFlickBegin;
    public UnityAction onPlayFlickEndBegin;
    public GameObject eventTimeContainer;
    /// <summary>
    /// Time of the last single click, or 0 when no click is waiting to pair into a double click.
    /// </summary>
    private float mLastClickTime;
    float mMinClickInterval = .5f;

    public UnityAction onFlickBeginComplete;
    public UnityAction onFlickEndComplete;
    /// <summary>
    /// mStatus is the wanted state; mPreStatus is the state whose entry action already ran, so a
    /// mismatch makes OnStatusEnter fire once.
    /// </summary>
    private CharacterStatus mStatus = CharacterStatus.None;
    private CharacterStatus mPreStatus = CharacterStatus.None;
    /// <summary>
    /// True while the rotation request from Flick is in flight; blocks the Idle to long-idle change
    /// meanwhile.
    /// </summary>
    private bool mIsSending;



    public Ap ap;

    /// <summary>
    /// Builds the rig before anything else and creates any serialized parts left unassigned, so
    /// later methods can assume they exist.
    /// </summary>
    private void Awake()
    {
        GetAnimationController();
        // Example: with Main.size 2 the rig is drawn at 0.5 scale, cancelling a doubled page
        // scale.
        characterScale = 1 / Main.size;

        if (planterRearLogic == null)
            planterRearLogic = gameObject.AddComponent<PlanterRearLogic>();

        if (bottomContainer == null)
        {
            bottomContainer = new GameObject("bottomContainer");
            bottomContainer.transform.SetParent(transform);
            bottomContainer.transform.localPosition = Vector3.zero;
            bottomContainer.transform.localScale = Vector3.one;
        }

        // powerEffect first holds the shared prefab, then is replaced by the clone placed under
        // powerContainer at 0.75 scale, so PlayPower always acts on the clone.
        if (powerEffect == null)
        {
            powerEffect = GameInitialization.GetInstance().powerPrefab;
            var power = GameObject.Instantiate(powerEffect);
            power.transform.SetParent(powerContainer);
            power.transform.localPosition = Vector3.zero;
            power.transform.localScale = Vector3.one * 0.75f;
            powerEffect = power;
        }
    }

    /// <summary>
    /// Scale that ToLarge tweens to; ToSmall returns to 1.
    /// </summary>
    float mTargetScale = 2f;
    /// <summary>
    /// Tweens the pot to double size and moves it to (0, -650) over interval seconds, and asks the
    /// page to zoom its background over the same time so the two stay in step.
    /// </summary>
    public void ToLarge(float interval)
    {
        transform.DOScale(mTargetScale, interval);
        RectTransform rt = transform.GetComponent<RectTransform>();
        rt.DOAnchorPos(new Vector2(0f, -650f), interval);
        MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().BgToLarge(interval);
    }

    /// <summary>
    /// Reverses ToLarge: scale 1, anchored position (0, 0), and background back to its small state,
    /// all over interval seconds.
    /// </summary>
    public void ToSmall(float interval)
    {
        transform.DOScale(1f, interval);
        RectTransform rt = transform.GetComponent<RectTransform>();
        rt.DOAnchorPos(new Vector2(0f, 0f), interval);
        MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().BgToLittle(interval);
    }

    // Use this for initialization
    private void Start()
    {
        // Anchors the character container to the center of its parent, lifted 115 units, so the
        // rig and image are placed from a fixed point.
        container.GetComponent<RectTransform>().anchorMin = new Vector2(.5f, .5f);
        container.GetComponent<RectTransform>().anchorMax = new Vector2(.5f, .5f);
        container.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 115f);
    }

    /// <summary>
    /// Shows and plays the "Power" animation on the cloned effect, then schedules its hiding after
    /// the length that layer 0 reports; returns the effect object to the caller.
    /// </summary>
    public GameObject PlayPower()
    {
        powerEffect.SetActive(true);
        powerEffect.GetComponent<Animator>().enabled = true;
        powerEffect.GetComponent<Animator>().Play("Power");
        StartCoroutine(_HidePower(powerEffect.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length));
        return (powerEffect);
    }

    /// <summary>
    /// Waits delay seconds, then turns the power effect off again.
    /// </summary>
    IEnumerator _HidePower(float delay)
    {
        yield return new WaitForSeconds(delay);
        powerEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Init 
    /// </summary>
    /// <returns></returns>
    private AnimationController GetAnimationController()
    {
        if (animationController == null)
        {
            GameObject charData = GameObject.Instantiate(MyPage.GetInstance().characterPrefab);
            // 取得
            animationController = charData.GetComponent<AnimationController>();

            animationController.SetClickAction(OnCharacterClick);
            animationController.defaultFlickBeginComplete = DefaultFlickBeginComplete;
            animationController.defaultFlickEndComplete = DefaultFlickEndComplete;
            animationController.SetTouchDownAction(OnAnimationPointerDown);
            animationController.SetTouchUpAction(OnAnimationPointerUp);

            // The nested call runs while mAnimParent is still null, so it is that inner call that
            // builds the holder and parents the rig; the outer call then finds the holder present
            // and skips that block.
            mAnimationCharaCanvasGroup = GetAnimationController().gameObject.AddComponent<CanvasGroup>();

        }

        if (mAnimParent == null)
        {
            // The holder is a clone of the shadow object, keeping its transform setup but with its
            // Image destroyed so it draws nothing itself.
            mAnimParent = UnityEngine.Object.Instantiate(img_shadow.gameObject);
            mAnimParent.transform.SetParent(container);
            mAnimParent.transform.localPosition = Vector3.zero;
            mAnimParent.transform.localScale = Vector3.one;
            mAnimParent.transform.localEulerAngles = Vector3.zero;
            UnityEngine.Object.Destroy(mAnimParent.GetComponent<Image>());
            animationController.transform.SetParent(mAnimParent.transform);
            animationController.transform.localScale = Vector3.one;
        }
        // Recenters the shadow on each call, not just when things are first built.
        img_shadow.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        return animationController;
    }

    // 立ち絵を押した
    private void OnAnimationPointerDown()
    {
        Debug.Log("OnAnimationPointerDown");
        mIsPressed = true;

        if (mStatus == CharacterStatus.FlickIdle && mStatus == CharacterStatus.FlickIdle)
        {
            mStatus = CharacterStatus.FlickTouch;
        }
    }



    // 立ち絵から手を離した
    private void OnAnimationPointerUp()
    {
        Debug.Log("OnAnimationPointerUp");
        mIsPressed = false;
        if (mStatus == CharacterStatus.FlickTouchContinue)
        {
            mStatus = CharacterStatus.FlickEnd;
        }
    }

    /// <summary>
    /// Only marks movement while waiting for or starting a touch; PlayFlickTouch's completion reads
    /// the flag.
    /// </summary>
    private void OnAnimationPointerMove()
    {
        if (mStatus == CharacterStatus.FlickTouch || mStatus == CharacterStatus.FlickIdle)
        {
            mIsMoving = true;
        }
    }

    /// <summary>
    /// Polled each frame from Update: any change in mouse position, or a first touch in the Moved
    /// phase, counts as pointer movement.
    /// </summary>
    private void FlickUpdate()
    {
        if (Input.mousePosition != mPreMousePos)
        {
            mPreMousePos = Input.mousePosition;
            OnAnimationPointerMove();
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved
                && Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    OnAnimationPointerMove();
                }
            }
        }

    }

    /// <summary>
    /// Coroutine crossfade into the look-menu pose: t runs from 1 down past 0 over 0.5 s fading the
    /// rig out, the rig is swapped for the static image at alpha 0, then t climbs back past 1
    /// fading the image in.
    /// </summary>
    IEnumerator _ToggleToLookMenu()
    {
        // Reuses the CanvasGroup added in GetAnimationController, adding one only if it is absent.
        var canvasGroup = GetAnimationController().GetComponent<CanvasGroup>();

        if (canvasGroup == null)
        {
            canvasGroup = GetAnimationController().gameObject.AddComponent<CanvasGroup>();
        }

        var t = 1f;
        var duration = 0.5f;
        while (t > 0)
        {
            t -= Time.deltaTime / duration;
            canvasGroup.alpha = curve.Evaluate(t);
            yield return null;
        }
        mChara.gameObject.SetActive(true);
        GetAnimationController().gameObject.SetActive(false);
        mChara.color = new Color(1f, 1f, 1f, 0f);
        mChara.sprite = MyPage.GetInstance().GetIllustrationByAction(CharacterAcitonType.LookMenu);
        SetCharaImgLocation();
        while (t < 1)
        {
            t += Time.deltaTime / duration;
            mChara.color = new Color(1f, 1f, 1f, curve.Evaluate(t));
            yield return null;
        }
    }

    /// <summary>
    /// Mirror of _ToggleToLookMenu: fades the static image out over 0.5 s, shows the rig again,
    /// then fades the rig's CanvasGroup back in.
    /// </summary>
    IEnumerator _ToggleToUnLookMenu()
    {
        var canvasGroup = GetAnimationController().GetComponent<CanvasGroup>();

        if (canvasGroup == null)
        {
            canvasGroup = GetAnimationController().gameObject.AddComponent<CanvasGroup>();
        }


        var t = 1f;
        var duration = 0.5f;
        while (t > 0)
        {
            t -= Time.deltaTime / duration;
            mChara.color = new Color(1f, 1f, 1f, curve.Evaluate(t));
            yield return null;
        }
        mChara.gameObject.SetActive(false);
        GetAnimationController().gameObject.SetActive(true);

        while (t < 1)
        {
            t += Time.deltaTime / duration;
            canvasGroup.alpha = curve.Evaluate(t);
            yield return null;
        }
    }

    /// <summary>
    /// Each time the pot is enabled, the idle limit is refreshed from server parameters and the
    /// long-idle deadline restarts from now.
    /// </summary>
    private void OnEnable()
    {
        mMaxIdleDuration = Model.GetInstance.UPDATE_INFO.parameters.stand_time;
        mIsPlancAble = true;
        ResetIdleTime();
    }

	/// <summary>
	/// Without a planter or a character (target_type ≤ 0) there is nothing to drive; pointer
	/// movement is still tracked for statuses other than 0, but the state machine only runs for
	/// status 0.
	/// </summary>
	void Update(){
		if (planterInfo == null) {
			return;
		}else if(planterInfo.target_type <= 0){
			return;
		}

		FlickUpdate();
        if (planterInfo.status != 0)
        {
            // ソルト PLANT_STATUS_HEAV = 1
            return;
        }
        UpdateStatus();
    }

    /// <summary>
    /// Each frame outside the flick states the rig is forced back to characterScale; the flick
    /// states are skipped so the 2× scale set in PlayFlickBegin holds for the whole flick.
    /// </summary>
    void LateUpdate()
    {
        // characterScale
        if (mStatus == CharacterStatus.FlickBegin)
        {
            return;
        }
        else if (mStatus == CharacterStatus.FlickEnd)
        {
            return;
        }
        else if (mStatus == CharacterStatus.FlickIdle)
        {
            return;
        }
        else if (mStatus == CharacterStatus.FlickTouch)
        {
            return;
        }
        else if (mStatus == CharacterStatus.FlickTouchContinue)
        {
            return;
        }

        GetAnimationController().transform.localScale = Vector3.one * characterScale;
    }

    /// <summary>
    /// Runs entry actions for a newly set state first, then checks the current state's exit
    /// conditions; a change made here has its entry action run on the next frame.
    /// </summary>
    void UpdateStatus()
    {
        OnStatusEnter();
        switch (mStatus)
        {
            case CharacterStatus.Idle:
                // 放置して操作が何もない場合
                if (Input.anyKey)
                {
                    RefreshNextPlanceTime();
                }

                if (mIsSending == false)
                {
                    // Long idle applies only to characters above target_type 1 and waits for the
                    // deadline. Example: stand_time 600 and last key at 100 s give the change once
                    // Time.time passes 700.
                    if (MyPage.GetInstance().GetCurrentPlanter().target_type > 1)
                    {
                        if (mNextPlanceTime < Time.time)
                        {
                            mStatus = CharacterStatus.IdleToLongTimeIdle;
                        }
                    }
                }

                break;
            case CharacterStatus.IdleToLongTimeIdle:
                break;
            case CharacterStatus.LongTimeIdle:
                if (Input.anyKey)
                {
                    mStatus = CharacterStatus.LongTimeIdleToIdle;
                }
                break;
            case CharacterStatus.LongTimeIdleToIdle:
                break;
            case CharacterStatus.IdleToLookMenu:
                break;
            case CharacterStatus.LookMenu:
                break;
            case CharacterStatus.LookMenuToIdle:
                break;
            case CharacterStatus.FlickBegin:
                break;
            case CharacterStatus.FlickIdle:
                // No touch within 3 s of entering FlickIdle ends the flick.
                if (mFlickLeaveTime < Time.time)
                {
                    mStatus = CharacterStatus.FlickEnd;
                }
                break;
            case CharacterStatus.FlickTouch:
                break;
            case CharacterStatus.FlickTouchContinue:
                if (!mIsPressed)
                {
                    mStatus = CharacterStatus.FlickEnd;
                }
                break;
            case CharacterStatus.FlickEnd:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Entry actions; the mPreStatus check makes each run once per change, and ResetPlanter sets
    /// mPreStatus to None so the Idle entry runs again after a reset.
    /// </summary>
    void OnStatusEnter()
    {
        if (mPreStatus != mStatus)
        {
            switch (mStatus)
            {
                case CharacterStatus.Idle:
                    // ソルト PLANT_STATUS_HEAV = 1
                    if (planterInfo.status == 0)
                    {
                        GetAnimationController().gameObject.SetActive(true);
                        mChara.gameObject.SetActive(false);
                        PlayIdle();
                        if (animationController.transform.parent != mAnimParent.transform)
                        {
                            animationController.transform.SetParent(mAnimParent.transform);
                            animationController.transform.localPosition = Vector3.zero;
                        }

                        RefreshNextPlanceTime();
                    }
                    break;
                case CharacterStatus.IdleToLongTimeIdle:
                    // For target_type 3, Random.Range(0, 10) gives 0..9, so values 0..4, half the
                    // cases, use IdleLongTime and the rest use IdleLongTime1; the sprite and voice
                    // always match.
                    if (planterInfo.target_type == 3)
                    {
                        if (UnityEngine.Random.Range(0, 10) < 5)
                        {
                            MyPage.GetInstance().PlayVoiceByAction(CharacterAcitonType.IdleLongTime, true);
                            mChara.sprite = MyPage.GetInstance().GetAndSaveIllustrationByAction(CharacterAcitonType.IdleLongTime);
                        }
                        else
                        {
                            mChara.sprite = MyPage.GetInstance().
                                GetAndSaveIllustrationByAction(CharacterAcitonType.IdleLongTime1);
                            MyPage.GetInstance().PlayVoiceByAction(CharacterAcitonType.IdleLongTime1, true);
                        }
                    }
                    else
                    {
                        mChara.sprite = MyPage.GetInstance().GetAndSaveIllustrationByAction(CharacterAcitonType.IdleLongTime);
                        MyPage.GetInstance().PlayVoiceByAction(CharacterAcitonType.IdleLongTime, true);
                    }

                    SetCharaImgLocation();
                    // Crossfades rig to static image over 0.8 s; clicks on both are off during the
                    // fade, and only the image's fade completion moves the state on to
                    // LongTimeIdle.
                    mAnimationCharaCanvasGroup.alpha = 1;
                    mAnimationCharaCanvasGroup.interactable = false;
                    mAnimationCharaCanvasGroup.DOFade(0f, 0.8f)
                        .OnComplete(() =>
                        {
                            mAnimationCharaCanvasGroup.gameObject.SetActive(false);
                        });
                    PlayIdle();
                    mChara.color = new Color(1f, 1f, 1f, 0);
                    mChara.raycastTarget = false;
                    mChara.gameObject.SetActive(true);
                    mChara.DOFade(1f, 0.8f)
                        .OnComplete(() =>
                        {
                            mChara.raycastTarget = true;
                            mStatus = CharacterStatus.LongTimeIdle;
                        });
                    break;
                case CharacterStatus.LongTimeIdle:
                    break;
                case CharacterStatus.LongTimeIdleToIdle:
                    // Reverse crossfade: the rig starts invisible and is shown, the image fades
                    // out over 0.8 s and its completion returns to Idle; the rig becomes clickable
                    // when its own fade ends.
                    mAnimationCharaCanvasGroup.interactable = false;
                    mAnimationCharaCanvasGroup.alpha = 0;
                    mAnimationCharaCanvasGroup.gameObject.SetActive(true);
                    mChara.raycastTarget = false;
                    PlayIdle();
                    mChara.DOFade(0f, 0.8f)
                        .OnComplete(() =>
                        {
                            mChara.gameObject.SetActive(false);
                            mStatus = CharacterStatus.Idle;
                        });

                    mAnimationCharaCanvasGroup.DOFade(1f, 0.8f)
                        .OnComplete(() =>
                        {
                            mAnimationCharaCanvasGroup.interactable = true;
                        });
                    break;
                case CharacterStatus.IdleToLookMenu:
                    // Stops any running fades on either visual so an unfinished long-idle
                    // crossfade cannot overwrite this one, then crossfades to the look-menu pose
                    // over 0.4 s.
                    mChara.DOKill();
                    mAnimationCharaCanvasGroup.DOKill();
                    mAnimationCharaCanvasGroup.interactable = false;
                    mChara.raycastTarget = false;
                    mChara.gameObject.SetActive(true);
                    mChara.color = new Color(1f, 1f, 1f, 0);

                    mChara.sprite = MyPage.GetInstance().GetIllustrationByAction(CharacterAcitonType.LookMenu);
                    SetCharaImgLocation();

                    mChara.DOFade(1f, 0.4f).OnComplete(() =>
                    {
                        mStatus = CharacterStatus.LookMenu;
                    });
                    mAnimationCharaCanvasGroup.DOFade(0f, 0.4f)
                        .OnComplete(() =>
                        {
                            mAnimationCharaCanvasGroup.gameObject.SetActive(false);
                        });
                    break;
                case CharacterStatus.LookMenu:
                    break;
                case CharacterStatus.LookMenuToIdle:
                    // Faster 0.25 s crossfade back to the rig; animations 1–3 are reloaded first,
                    // and the rig's fade completion returns to Idle.
                    mChara.raycastTarget = false;
                    mChara.DOFade(0f, 0.25f).OnComplete(() =>
                    {
                        mChara.gameObject.SetActive(false);
                    });

                    MyPage.GetInstance().LoadAnimations(InitMyPageCharacterDatas());
                    mAnimationCharaCanvasGroup.interactable = false;
                    mAnimationCharaCanvasGroup.gameObject.SetActive(true);
                    mAnimationCharaCanvasGroup.alpha = 0;

                    mAnimationCharaCanvasGroup.DOFade(1f, 0.25f).OnComplete(() =>
                    {
                        mStatus = CharacterStatus.Idle;
                        mAnimationCharaCanvasGroup.interactable = true;
                    });

                    break;
                case CharacterStatus.FlickBegin:
                    // Starting a flick clears stale movement, plays the begin animation and closes
                    // and locks the scroll button until the flick-end coroutine unlocks it.
                    mIsMoving = false;
                    PlayFlickBegin();
                    sb.Close();
                    sb.container.interactable = false;

                    break;
                case CharacterStatus.FlickIdle:
                    // Both FlickIdle and FlickTouch restart the 3 s timeout.
                    ResetFlickIdleTime();
                    PlayFlickIdle();
                    break;
                case CharacterStatus.FlickTouch:
                    ResetFlickIdleTime();
                    PlayFlickTouch();
                    break;
                case CharacterStatus.FlickTouchContinue:
                    PlayFlickTouchContinue();
                    break;
                case CharacterStatus.FlickEnd:
                    PlayFlickEnd();
                    break;
                case CharacterStatus.SayHello:
                    // Same rig restore as the Idle entry, but plays the greeting; PlaySayHello's
                    // completion returns to Idle.
                    GetAnimationController().gameObject.SetActive(true);
                    mChara.gameObject.SetActive(false);
                    PlaySayHello();
                    if (animationController.transform.parent != mAnimParent.transform)
                    {
                        animationController.transform.SetParent(mAnimParent.transform);
                        animationController.transform.localPosition = Vector3.zero;
                    }
                    break;
                default:
                    break;
            }
            mPreStatus = mStatus;
        }
    }

    // 次の移動時間更新する
    private void RefreshNextPlanceTime()
    {
        mNextPlanceTime = Time.time + mMaxIdleDuration;
    }

    // お花立ち絵チェンジする
    private void LookMenuUpdate()
    {
        if (mIsLookMenu)
        {
            mLookMenuT += Time.deltaTime * mLookDirection;
            mAnimationCharaCanvasGroup.alpha = mLookMenuT / (mLookDirection / 2);
            mChara.color = new Color(1f, 1f, 1f, (mLookMenuT - mLookDirection / 2) / (mLookDirection / 2));

            if (mLookMenuT <= 0 || mLookMenuT >= mLookDuration)
            {
                mIsLookMenu = false;
            }
        }
    }

    //メニューを見るを開く
    private void ToggleLookMenu()
    {
        mIsLookMenu = true;
        mLookDirection = 1;
    }

    //メニューを見るを閉じる
    private void ToggleUnLookMenu()
    {
        mIsLookMenu = true;
        mLookDirection = -1;
    }

    /// <summary>
    /// Same deadline reset as RefreshNextPlanceTime, plus clearing the in-place flag.
    /// </summary>
    private void ResetIdleTime()
    {
        mNextPlanceTime = Time.time + mMaxIdleDuration;
        mIsInPlace = false;
    }

    private void ResetFlickIdleTime()
    {
        mFlickLeaveTime = Time.time + mMaxFlickIdleDuration;
    }

    /// <summary>
    /// The first disable after load is ignored; later ones stop the rig's animation and all sound.
    /// </summary>
    void OnDisable()
    {
        if (isFirstLoad)
        {
            isFirstLoad = false;
            return;
        }
        GetAnimationController().Stop();
        SoundManager.GetInstance().Stop();
    }

    /// <summary>
    /// Reset Planter
    /// </summary>
    public void ResetPlanter()
    {
        Debug.Log("ResetPlanter");
        GetAnimationController();

        mPreStatus = CharacterStatus.None;
        mStatus = CharacterStatus.Idle;

        Debug.Log("<color=\"green\">ResetPlanter</color>");


        // The static image is also a clone of the shadow object; its Button routes clicks to
        // OnCharacterClick just like the rig's click action.
        if (container.transform.FindChild("chara") == null)
        {
            GameObject chara = GameObject.Instantiate(img_shadow.gameObject);
            chara.name = "chara";

            var button = chara.AddComponent<Button>();
            button.onClick.AddListener(OnCharacterClick);

            chara.transform.SetParent(container);
            chara.transform.localPosition = Vector3.zero;
            chara.transform.localScale = Vector3.one;
            mChara = chara.GetComponent<Image>();
            mChara.gameObject.SetActive(false);
        }

        mIsPlancAble = true;
        ResetIdleTime();

        // お鉢
        planterInfo = MyPage.GetInstance().GetCurrentPlanter();
        // For a seedling (target_type 1) that the local cache reports as newly transplanted, the
        // first-time voice line plays.
        if (planterInfo != null && planterInfo.target_type == 1 && LocalDataCacheManager.GetInstance().IsNewSeed(planterInfo.transplant_time))
        {
            Debug.Log("SeedFirstToPlanterTop");
            MyPage.GetInstance().PlayVoiceByAction(CharacterAcitonType.SeedFirstToPlanterTop, true);
        }

        // An ill planter (status 1) shows the illness tutorial once, while the local cache reports
        // it unseen.
        if (planterInfo != null && planterInfo.status == 1 && !LocalDataCacheManager.GetInstance().TutorialMypageIll())
        {
            StartCoroutine(_DelayShowTutorialIll());
        }
        // Null planters fall back to color and soil index 0, so the pot and soil always get some
        // sprite.
        pot.sprite = MyPage.GetInstance().GetMPPlanterSprite(planterInfo == null ? 0 : planterInfo.color);
		MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().footer.SetMenuEnable(true);
        sb.Close();

        // Hides any power effects left active under powerContainer.
        for (int i = 0; i < powerContainer.transform.childCount; i++)
        {
            powerContainer.GetChild(i).gameObject.SetActive(false);
        }
        Debug.Log(pot.sprite);
        // 土鉢の取得
        soil.sprite = MyPage.GetInstance().GetSoilSprite(planterInfo == null ? 0 : planterInfo.m_soil_id);
        // The handler is added on the first call only. OnDestroy clears them all.
        if (mMenuAction == null)
        {
            mMenuAction = (isLeft) =>
            {
                trans.DOAnchorPosX(isLeft ? -240 : 0, interval);
            };
            menuButton.unityAction += mMenuAction;
        }
        

        // No planter or no character: every character visual is hidden and the state machine is
        // parked in None.
        if (planterInfo == null || planterInfo.target_type == 0)
        {
            mChara.gameObject.SetActive(false);
            img_shadow.gameObject.SetActive(false);
            GetAnimationController().gameObject.SetActive(false);
            mStatus = CharacterStatus.None;
        }
        else
        {
            mAnimParent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            // Planter type 3 with id 5 sits 168 units lower, matching the offset
            // SetCharaImgLocation applies to its static image.
            if (planterInfo.target_type == 3 && planterInfo.target_id == 5)
            {
                mAnimParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -168);
            }

            // target_type 1 always uses the static image regardless of status; higher types choose
            // below by status.
            if (planterInfo.target_type == 1)
            {
                GetAnimationController().gameObject.SetActive(false);
                mChara.color = Color.white;
                mChara.gameObject.SetActive(true);
                img_shadow.gameObject.SetActive(true);
                // キャラ画像ロード
                mChara.sprite = MyPage.GetInstance().GetStaticCharaSprite(planterInfo.target_type, planterInfo.target_id,
                    planterInfo.status);
                // 画像の大きさ設定
                SetCharaImgLocation();
            }
            else
            {
                // 再生
                GetAnimationController().gameObject.SetActive(true);
                img_shadow.gameObject.SetActive(true);
                // After an upgrade the rig fades in over 1.8 s once; the flag is cleared so later
                // resets show it at once.
                if (isUpgrade)
                {
                    mAnimationCharaCanvasGroup.alpha = 0;
                    mAnimationCharaCanvasGroup.DOFade(1, 1.8f);
                    isUpgrade = false;
                }
                else
                {
                    mAnimationCharaCanvasGroup.alpha = 1;
                }

                if (planterInfo.status == 0)
                {
                    mChara.gameObject.SetActive(false);

                    // 帰ってきた
                    if(menuButton.isShow)
                    {
                        Debug.Log(menuButton.isShow);
                        MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.LookMenu();
                    } else
                    {
                        if (!IsHandled(planterInfo))
                        {
                            mStatus = CharacterStatus.SayHello;
						} else
						{
							PlayIdle();
						}
                    }
                }
                else if (planterInfo.status == 1)
                {
                    // ソルト PLANT_STATUS_HEAV = 1
                    GetAnimationController().gameObject.SetActive(false);
                    mChara.gameObject.SetActive(true);
                    mChara.raycastTarget = true;

                    // Ill (status 1): the static illness illustration is shown with its voice, and
                    // the illustration is recorded through AddAndSaveIllustrationMemorial.
                    MyPage.GetInstance().LoadAnimations(InitMyPageCharacterDatas());

                    IllustrationJson.IllustrationData data;
                    mChara.sprite = MyPage.GetInstance().
                        GetIllustrationByAction(planterInfo.target_type, planterInfo.target_id, CharacterAcitonType.Ill, out data);
                    MyPage.GetInstance().PlayVoiceByAction(planterInfo.target_type, planterInfo.target_id, CharacterAcitonType.Ill, true);
                    MyPage.GetInstance().AddAndSaveIllustrationMemorial(data);
                    SetCharaImgLocation();
                }
                else
                {
                    GetAnimationController().gameObject.SetActive(false);
                    mChara.gameObject.SetActive(true);
                    // キャラ画像ロード
                    mChara.sprite = MyPage.GetInstance().GetStaticCharaSprite(planterInfo.target_type, planterInfo.target_id,
                           planterInfo.status);
                    // 画像の大きさ設定
                    SetCharaImgLocation();
                }
            }

            mChara.color = Color.white;

            // Shadow scale by character type: 1 → 0.4, 2 → 0.6, 3 → 0.8, with type 3 id 5 at 1.6;
            // other types keep their current scale.
            switch (planterInfo.target_type)
            {

                case 1:
                    img_shadow.transform.localScale = Vector3.one * 0.4f;
                    break;

                case 2:
                    img_shadow.transform.localScale = Vector3.one * 0.6f;
                    break;

                case 3:
                    img_shadow.transform.localScale = Vector3.one * 0.8f;
                    if (planterInfo.target_id == 5)
                    {
                        img_shadow.transform.localScale = Vector3.one * 1.6f;
                    }
                    break;

                default:
                    break;
            }
        }

        // Runs the entry action now rather than waiting for the next Update, so the chosen state
        // appears in the same frame as the reset.
        OnStatusEnter();
    }

    /// <summary>
    /// Reports tutorial step 3, blocks UI input, waits one frame plus one second, fills the
    /// tutorial dialog with one page (sprite "9", a title and a message) and shows it, then
    /// restores input.
    /// </summary>
    IEnumerator _DelayShowTutorialIll()
    {
        MyPage.GetInstance().SendTutorialStatus(3);
        MyPage.GetInstance().DisableUIEvent();
        yield return null;
        yield return new WaitForSeconds(1);
        List<string> sprite_names = new List<string>();
        sprite_names.Add("9");
        List<string> titles = new List<string>();
        titles.Add("病気になっちゃった?!");
        List<string> msgs = new List<string>();
        msgs.Add("ココネは時々病気になっちゃうよ!\n病気のココネをタップして寝かせてあげよう!\n注射をすればどんな病気も一発完治!");

        MyPage.GetInstance().GetDialog<TutorialPhase1Dialog>().sprite_names = sprite_names;
        MyPage.GetInstance().GetDialog<TutorialPhase1Dialog>().titles = titles;
        MyPage.GetInstance().GetDialog<TutorialPhase1Dialog>().msgs = msgs;
        MyPage.GetInstance().ShowDialog<TutorialPhase1Dialog>();
        MyPage.GetInstance().EnableUIEvent();
    }

    /// <summary>
    /// Request for animation ids 1, 2 and 3 of the current planter's character, loaded before the
    /// idle, greeting and watering animations.
    /// </summary>
    private List<AnimationRequestData> InitMyPageCharacterDatas()
    {
        List<AnimationRequestData> list = new List<AnimationRequestData>();
        AnimationRequestData data = new AnimationRequestData();
        PlanterInfo planter = MyPage.GetInstance().GetCurrentPlanter();
        data.target_type = planter.target_type;
        data.target_id = planter.target_id;
        data.animation_ids = new List<int>();
        data.animation_ids.Add(1);
        data.animation_ids.Add(2);
        data.animation_ids.Add(3);
        list.Add(data);
        return list;
    }

    /// <summary>
    /// Same request shape with only animation id 4, loaded before the flick animations start.
    /// </summary>
    private List<AnimationRequestData> InitMyPageFlickCharacterDatas()
    {
        List<AnimationRequestData> list = new List<AnimationRequestData>();
        AnimationRequestData data = new AnimationRequestData();
        PlanterInfo planter = MyPage.GetInstance().GetCurrentPlanter();
        data.target_type = planter.target_type;
        data.target_id = planter.target_id;
        data.animation_ids = new List<int>();
        data.animation_ids.Add(4);
        list.Add(data);
        return list;
    }

    /// <summary>
    /// Public trigger for the greeting; the entry action runs on the next frame.
    /// </summary>
    public void ChangeStatusToSayHello()
    {
        mStatus = CharacterStatus.SayHello;
    }

    /// <summary>
    /// Greets only healthy characters above target_type 1. Records a memorial, queues memorials for
    /// the server, adds the planter to the handled list so IsHandled later reports it handled, then
    /// plays the greeting and returns to Idle when it finishes.
    /// </summary>
    public void PlaySayHello()
    {
        if (planterInfo.target_type <= 1)
            return;
        if (planterInfo.status != 0)
        {
            // ソルト PLANT_STATUS_HEAV = 1
            return;
        }

        PlanterInfo planter = MyPage.GetInstance().GetCurrentPlanter();
        MyPage.GetInstance().LoadAnimations(InitMyPageCharacterDatas());
        MyPage.GetInstance().AddAnimationMemorial(planterInfo.target_type, planterInfo.target_id, CharacterAcitonType.OneWeekToPlanterTop);
        MyPage.GetInstance().PreparedMemorialToServer(null);
        LocalDataCacheManager.GetInstance().AddHandle(planter.id);
        GetAnimationController().PlaySayHello(planter.target_type, planter.target_id, container, () =>
        {
            mStatus = CharacterStatus.Idle;
        }, Anchored.Bottom, true, false, false);
    }

    /// <summary>
    /// Plays the looping idle animation at characterScale for healthy characters; always re-enables
    /// the in-place flag first, even when it returns early.
    /// </summary>
    public void PlayIdle()
    {
        mIsPlancAble = true;
        if (planterInfo.target_type <= 0)
            return;
        if (planterInfo.status != 0)
        {
            // ソルト PLANT_STATUS_HEAV = 1
            return;
        }
        PlanterInfo planter = MyPage.GetInstance().GetCurrentPlanter();
        MyPage.GetInstance().LoadAnimations(InitMyPageCharacterDatas());

        GetAnimationController().transform.localScale = Vector3.one * characterScale * 1.0f;
        GetAnimationController().PlayIdle(planter.target_type, planter.target_id, container, null, Anchored.Bottom, true, true, true);
    }

    /// <summary>
    /// Healthy characters play the watering animation, then run action and go back to idle; for any
    /// other status action runs after a fixed 2 s delay with no animation.
    /// </summary>
    public void PlayWater(UnityAction action = null)
    {
        mIsPlancAble = false;
        if (planterInfo.status == 0)
        {
            mChara.gameObject.SetActive(false);
            PlanterInfo planter = MyPage.GetInstance().GetCurrentPlanter();
            MyPage.GetInstance().LoadAnimations(InitMyPageCharacterDatas());
            GetAnimationController().PlayWatering(planter.target_type, planter.target_id, container, () =>
            {
                if (action != null)
                {
                    action();
                }
                PlayIdle();
            }, Anchored.Bottom, true, false, false);
        }
        else
            StartCoroutine(_LaterStopAnim(action));
    }

    /// <summary>
    /// Invokes action after 2 seconds if one was given.
    /// </summary>
    IEnumerator _LaterStopAnim(UnityAction action = null)
    {
        yield return new WaitForSeconds(2f);
        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// Looks the menu.
    /// </summary>
    public void LookMenu()
    {
        if (planterInfo.target_type <= 1)
            return;
        if (planterInfo.status != 0)
        {
            // ソルト PLANT_STATUS_HEAV = 1
            return;
        }
        mStatus = CharacterStatus.LookMenuToIdle;
        mAnimationCharaCanvasGroup.gameObject.SetActive(false);
        mChara.raycastTarget = false;
        mChara.gameObject.SetActive(true);

        mChara.sprite = MyPage.GetInstance().GetIllustrationByAction(CharacterAcitonType.LookMenu);
        SetCharaImgLocation();
        mChara.raycastTarget = true;

        mStatus = CharacterStatus.LookMenu;
        mPreStatus = CharacterStatus.LookMenu;
    }

    /// <summary>
    /// Plays the look menu.
    /// </summary>
    public void PlayLookMenu()
    {
        if (planterInfo.target_type <= 1)
            return;
        if (planterInfo.status != 0)
        {
            // ソルト PLANT_STATUS_HEAV = 1
            return;
        }
        mStatus = CharacterStatus.IdleToLookMenu;
    }

    /// <summary>
    /// Plays the un look menu.
    /// </summary>
    public void PlayUnLookMenu()
    {
        if (planterInfo.target_type <= 1)
            return;
        if (planterInfo.status != 0)
        {
            return;
        }
        mStatus = CharacterStatus.LookMenuToIdle;
    }

    /// <summary>
    /// Plays the flick begin.
    /// </summary>
    public void PlayFlickBegin()
    {
        if (planterInfo.target_type < 1)
        {
            return;
        }
        if (planterInfo.status != 0)
        {
            // ソルト PLANT_STATUS_HEAV = 1
            return;
        }

        if (onFlickBegin != null)
        {
            onFlickBegin();
        }

        ShowAnimation();
        coco.SetActive(false);
        MyPage.GetInstance().LoadAnimations(InitMyPageFlickCharacterDatas());
        MyPage.GetInstance().PlayVoiceByAction(CharacterAcitonType.SkinShipBegin, true);
        GetAnimationController().transform.localScale = Vector3.one * characterScale;
        if (planterInfo.target_type > 1)
        {
            GetAnimationController().PlayFlickBegin(planterInfo.target_type, planterInfo.target_id, transform.parent,
                () => { DefaultFlickBeginComplete(); }, Anchored.Center, false, false, false);
        }
        else
        {
            GetAnimationController().PlayFlickBegin(planterInfo.target_type, planterInfo.target_id, container,
                () => { DefaultFlickBeginComplete(); }, Anchored.Bottom, false, false, false);
        }
        // Scale and position are set after the play call and then held, because LateUpdate skips
        // rescaling during flick states.
        GetAnimationController().transform.localScale = Vector3.one * 2f;
        GetAnimationController().transform.localPosition = Vector3.zero;
        // Fades the page content, worm and menu to 0 and stops header raycasts, so only the
        // character can be touched during the flick.
        OnFlick(0);
        img_shadow.gameObject.SetActive(false);
        CanvasGroup cg = MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().header.GetComponent<CanvasGroup>();
        if(cg == null)
        {
            cg = MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().header.gameObject.AddComponent<CanvasGroup>();
        }
        cg.blocksRaycasts = false;

    }

    /// <summary>
    /// Fades three page panels to targetFade over interval seconds, adding a CanvasGroup where one
    /// is missing. Each panel is made non-interactable at once and becomes interactable again only
    /// when a fade to exactly 1 completes.
    /// </summary>
    private void OnFlick(float targetFade)
    {
        var canvasGroup = MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().GetComponentInChildren<MyPageContent>().canvasGroup;
        canvasGroup.interactable = false;
        canvasGroup.DOFade(targetFade, interval).OnComplete(() =>
        {
            if (targetFade == 1) canvasGroup.interactable = true;
        });
        var wormContainer = MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().worm.GetComponentInChildren<WormContainer>();
        var wormCanvasGroup = wormContainer.GetComponent<CanvasGroup>();
        if (wormCanvasGroup == null) wormCanvasGroup = wormContainer.gameObject.AddComponent<CanvasGroup>();
        wormCanvasGroup.interactable = false;
        wormCanvasGroup.DOFade(targetFade, interval).OnComplete(() =>
        {
            if (targetFade == 1) wormCanvasGroup.interactable = true;
        });
        var menuContainer = MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().GetComponentInChildren<MenuContainer>();
        var menuCanvasGroup = menuContainer.GetComponent<CanvasGroup>();
        if (menuCanvasGroup == null) menuCanvasGroup = menuContainer.gameObject.AddComponent<CanvasGroup>();
        menuCanvasGroup.interactable = false;
        menuCanvasGroup.DOFade(targetFade, interval).OnComplete(() =>
        {
            if (targetFade == 1) menuCanvasGroup.interactable = true;
        });
    }

    /// <summary>
    /// Swaps from the static image to the rig; each flick step calls it first.
    /// </summary>
    private void ShowAnimation()
    {
        mChara.gameObject.SetActive(false);
        GetAnimationController().gameObject.SetActive(true);
    }

    // 指を離さない
    public void PlayFlickIdle()
    {
        if (planterInfo.target_type < 1)
        {
            return;
        }
        if (planterInfo.status != 0)
        {
            // ソルト PLANT_STATUS_HEAV = 1
            return;
        }
        ShowAnimation();
        if (planterInfo.target_type > 1)
        {
            GetAnimationController().PlayFlickIdle(planterInfo.target_type, planterInfo.target_id, transform.parent,
                null, Anchored.Center, false, true, true);
        }
        else
        {
            GetAnimationController().PlayFlickIdle(planterInfo.target_type, planterInfo.target_id, container,
                null, Anchored.Bottom, false, true, true);
        }
    }

    // 動かした方向を記録する
    public void PlayFlickTouch()
    {
        if (planterInfo.target_type < 1)
        {
            return;
        }
        if (planterInfo.status != 0)
        {
            // ソルト PLANT_STATUS_HEAV = 1
            return;
        }

        ShowAnimation();
        if (planterInfo.target_type > 1)
        {
            GetAnimationController().PlayFlickTouch(planterInfo.target_type, planterInfo.target_id, transform.parent,
                () =>
                {
                    if (mIsMoving)
                    {
                        mStatus = CharacterStatus.FlickTouchContinue;
                    }
                    else
                    {
                        mStatus = CharacterStatus.FlickEnd;
                    }
                }, Anchored.Center, false, false, false);
        }
        else
        {
            GetAnimationController().PlayFlickTouch(planterInfo.target_type, planterInfo.target_id, container,
                () =>
                {
                    if (mIsMoving)
                    {
                        mStatus = CharacterStatus.FlickTouchContinue;
                    }
                    else
                    {
                        mStatus = CharacterStatus.FlickEnd;
                    }
                }, Anchored.Bottom, false, false, false);
        }

    }

    // 動かしつづける
    public void PlayFlickTouchContinue()
    {
        if (planterInfo.target_type < 1)
        {
            return;
        }
        if (planterInfo.status != 0)
        {
            // ソルト PLANT_STATUS_HEAV = 1
            return;
        }
        if (GetAnimationController().IsPlayFlickTouchContinue())
            return;
        ShowAnimation();
        if (planterInfo.target_type > 1)
        {
            GetAnimationController()
                .PlayFlickTouchContinue(planterInfo.target_type, planterInfo.target_id, transform.parent,
                    null, Anchored.Center, false, false, true);
        }
        else
        {
            GetAnimationController().PlayFlickTouchContinue(planterInfo.target_type, planterInfo.target_id, container,
                null, Anchored.Bottom, false, false, false);
        }
    }

    // 離した。画面外に飛ぶ
    public void PlayFlickEnd()
    {
        // ソルト PLANT_STATUS_HEAV = 1
        if (planterInfo.target_type >= 1 && planterInfo.status == 0)
        {
            ShowAnimation();
            if (onPlayFlickEndBegin != null)
            {
                onPlayFlickEndBegin();
            }
            if (planterInfo.target_type > 1)
            {
                GetAnimationController().PlayFlickEnd(planterInfo.target_type, planterInfo.target_id, transform.parent,
                    () => { DefaultFlickEndComplete(); }, Anchored.Center, false, false, false);
            }
            else
            {
                GetAnimationController().PlayFlickEnd(planterInfo.target_type, planterInfo.target_id, container,
                    () => { DefaultFlickEndComplete(); }, Anchored.Bottom, false, false, false);
            }
        }
        if(eventTimeContainer != null)
        {
          eventTimeContainer.SetActive(true);
        }
    }

    // シングルクリック、ダブルクリック判定追加
    void OnCharacterClick()
    {
        Debug.Log("OnCharacterClick");
        if (mLastClickTime > 0)
        {
            // double  click
            if (Time.time - mLastClickTime < mMinClickInterval)
            {
                mLastClickTime = 0;
                OnCharacterDoubleClick();
            }
            else
            {
                mLastClickTime = Time.time;
            }

        }
        else
        {
            mLastClickTime = Time.time;
        }

        CheckIll();
    }

    /// <summary>
    /// A double click starts a flick only from Idle with a character present; at 100 hearts or more
    /// only the sound effect plays.
    /// </summary>
    void OnCharacterDoubleClick()
    {
        Debug.Log("OnDoubleClick");
        Debug.Log("mStatus:" + mStatus + ";planterInfo.target_type:" + planterInfo.target_type);
        MyPage.GetInstance().PlaySEVoice(SESound.SE_001.ToString());

        if (planterInfo.heart >= 100)
        {
            Debug.Log("Heart Full:" + planterInfo.heart);
            return;
        }

        if (mStatus == CharacterStatus.Idle && planterInfo.target_type >= 1)
        {
            Flick();
            if(eventTimeContainer != null)
            {
                eventTimeContainer.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Wired to the rig in GetAnimationController and also used as the flick-begin completion;
    /// moves to FlickIdle and notifies listeners.
    /// </summary>
    private void DefaultFlickBeginComplete()
    {
        mStatus = CharacterStatus.FlickIdle;
        if (onFlickBeginComplete != null)
        {
            onFlickBeginComplete();
        }
    }

    /// <summary>
    /// Ends a flick: resets the pot's scale, blocks UI for 1 s, returns to Idle, then shows the
    /// touch result from rear_result. Closing the dialog refreshes header and footer, restores the
    /// panels hidden by OnFlick(0), and plays the power effect when result_type is 3.
    /// </summary>
    IEnumerator _DefaultFlickEndCompelte()
    {
        transform.localScale = Vector3.one;
        MyPage.GetInstance().DisableUIEvent();
        yield return new WaitForSeconds(1f);
        MyPage.GetInstance().EnableUIEvent();
        coco.SetActive(true);
        mStatus = CharacterStatus.Idle;
        var result = Model.GetInstance.API_INFO.rear_result;
        if (onFlickEndComplete != null)
        {
            onFlickEndComplete();
        }
        
        var dialog = MyPage.GetInstance().ShowDialog<TouchResultDialog>();
        dialog.ShowDialog(
        planterInfo,
        result.heart_from,
        result.heart_to,
            result.result_type, () =>
            {
                MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().header.UpdateData();
                MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().footer.UpdateData();
                OnFlick(1f);
                if (Model.GetInstance.API_INFO.rear_result.result_type == 3)
                {
                    PlayPower();
                }
            });
        // Restores the shadow, scroll button and header raycasts that PlayFlickBegin turned off.
        img_shadow.gameObject.SetActive(true);
        sb.container.interactable = true;
        CanvasGroup cg = MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().header.GetComponent<CanvasGroup>();
        if (cg == null)
        {
            cg = MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().header.gameObject.AddComponent<CanvasGroup>();
        }
        cg.blocksRaycasts = true;
    }

    /// <summary>
    /// Starts the coroutine by name so it can run from a plain callback.
    /// </summary>
    private void DefaultFlickEndComplete()
    {
        StartCoroutine("_DefaultFlickEndCompelte");
    }

    // 滑らすとき
    private void Flick()
    {
        //  recovery全て０の場合
        if (Ap.currentRecovery <= 0)
        {
            ItemUseDialog dialog = MyPage.GetInstance().ShowDialog<ItemUseDialog>();
            dialog.ShowPlayRecover(() =>
            {
                MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().UpdateData();
            });
        }
        else
        {
            PlanterRear rear = new PlanterRear();
            // The request carries the id of the planter at the player's current index in
            // planter_list.
            rear.id = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID].id;   //現在設定しているplanterのid
            rear.mode = 4;      //ローテーション
            planterRearLogic.planterRear = rear;
            mIsSending = true;
            Debug.Log(string.Format("id:{0},mode:{1},value:{2}", rear.id, rear.mode, rear.value));
            // Only once the server answers does the state move to FlickBegin; until then
            // mIsSending holds the Idle state in place. The planter is also marked handled and
            // page notices are turned off.
            planterRearLogic.complete = () =>
            {
                MyPage.GetInstance().GetPage<common.mypage.mypage.MyPage>().noticeEnable = false;

                LocalDataCacheManager.GetInstance().AddHandle(MyPage.GetInstance().GetCurrentPlanter().id);

                mStatus = CharacterStatus.FlickBegin;
                mIsSending = false;
            };
            planterRearLogic.SendAPI();
        }
    }

    /// <summary>
    /// Clears every handler on the menu button, including the one added in ResetPlanter.
    /// </summary>
    void OnDestroy()
    {
        menuButton.unityAction = null;
    }

    /// <summary>
    /// Only an ill planter (status 1) reacts to a single click, by sending the sleep request.
    /// </summary>
    private void CheckIll()
    {
        if (planterInfo.status == 1)
        {
            SendAPI();
        }
    }

    /// <summary>
    /// Builds a sleep request with mode 1 for the current planter and sends it; the completion
    /// marks the first sleep and shows the sleep object.
    /// </summary>
    private void SendAPI()
    {
        planterSleepLogic.planterSleep = new PlanterSleep();
        planterSleepLogic.planterSleep.id = planterInfo.id;
        planterSleepLogic.planterSleep.mode = 1;

        planterSleepLogic.SendAPI();
        planterSleepLogic.complete = () =>
        {
            Sleep.isFirstSleep = true;
            sleep.SetActive(true);
        };
    }


    /// <summary>
    /// Offers an ad only while recovery is below its maximum; when the ad completes, Ap reloads its
    /// value from server data.
    /// </summary>
    public void PlayAds()
    {
        if (Ap.currentRecovery < Ap.MAX_RECOVERY)
        {
            adsChecker.Check(1, AdsPlayCompleteHandler);
        }
    }

    private void AdsPlayCompleteHandler()
    {
        ap.SetApWithServerData();
    }

    /// <summary>
    /// Counts as handled when the cache has no list or fewer than 12 ids; with 12 or more, only
    /// when the planter's id is present. Example: 5 ids → true; 12 ids without this id → false.
    /// </summary>
    private bool IsHandled(PlanterInfo planter)
    {
        NewSeeds newSeeds = LocalDataCacheManager.GetInstance().GetHandle();
        if (newSeeds == null || newSeeds.ids == null || newSeeds.ids.Count < 12)
        {
            return true;
        }
        for (int i = 0; i < newSeeds.ids.Count; i++)
        {
            if (newSeeds.ids[i] == planter.id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sizes the static image to its sprite, doubled for characters above type 1, pivots it at
    /// bottom center and sits it on y 0; type 3 id 5 is lowered instead to -150 when ill or -168
    /// otherwise.
    /// </summary>
    void SetCharaImgLocation()
    {
        mChara.SetNativeSize();
        RectTransform rect = mChara.GetComponent<RectTransform>();
        if (MyPage.GetInstance().GetCurrentPlanter() != null && MyPage.GetInstance().GetCurrentPlanter().target_type > 1)
        {
            rect.sizeDelta *= 2;
        }
        rect.pivot = new Vector2(0.5f, 0);
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, 0f);
        if (MyPage.GetInstance().GetCurrentPlanter().target_type == 3 && MyPage.GetInstance().GetCurrentPlanter().target_id == 5)
        {
            if (MyPage.GetInstance().GetCurrentPlanter().status == 1)
            {
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -150f);
            }
            else
            {
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -168f);
            }
        }
        else
        {
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, 0f);
        }
    }
}
