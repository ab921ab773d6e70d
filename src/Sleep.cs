/*
 * Sleep screen for the current planter. On enable it shows the character face, slides the
 * background in on the first sleep or places it directly otherwise, and starts the sleep
 * countdown. While the countdown runs only the inject button works; when it ends or an injection
 * completes, only wake-up works. WakeUp sends a mode-2 request, and on success it slides the
 * screen out, plays a wake voice and calls updateData.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FenteLio;

public class Sleep : MonoBehaviour
{
    public RectTransform bg;
    public CanvasGroup canvasGroup;
    public Image face;
    public PlanterSleepLogic planterSleepLogic;
    public Button wakeUp;
    public Button inject;
    public SleepTime sleepTime;
    public UnityAction updateData;
    private const int duration = 1;
    /// <summary>
    /// Static, so it is shared by all instances; it is true from the wake request's success until
    /// the slide-out tween ends.
    /// </summary>
    public static bool isWakingUp = false;
    /// <summary>
    /// Read and cleared here, so only the next enable after it is set animates in.
    /// </summary>
    public static bool isFirstSleep;

    private void OnEnable()
    {
        PlanterInfo planterInfo = MyPage.GetInstance().GetCurrentPlanter();

        if (isFirstSleep) {
            Move(1);
            isFirstSleep = false;
        }
        else {
            Move(0);
        }
        StartTimer();
    }

    /// <summary>
    /// isIn of 1 slides in from y 1920 while fading in, -1 slides out and then deactivates, and any
    /// other value shows the screen in place at full alpha.
    /// </summary>
    private void Move(int isIn)
    {
        PlanterInfo planterInfo = MyPage.GetInstance().GetCurrentPlanter();
        face.sprite = MyPage.GetInstance().GetStaticCharaSprite(planterInfo.target_type, planterInfo.target_id, 2);
        face.transform.localScale = Vector3.one * 2;
        face.gameObject.SetActive(true);
        face.SetNativeSize();

        if (isIn == 1) {
            bg.anchoredPosition = new Vector2(0, 1920);
            canvasGroup.DOFade(1, duration);
            bg.DOLocalMoveY(0, duration);
        }
        else if (isIn == -1) {
            bg.anchoredPosition = Vector2.zero;
            canvasGroup.DOFade(0, duration);
            // Deactivation waits for the tween so the slide-out stays visible; the next activation
            // runs OnEnable again.
            bg.DOLocalMoveY(1920, duration).OnComplete(()=>
            {
                isWakingUp = false;
                gameObject.SetActive(false);
            }); ;
        }
        else {
            bg.anchoredPosition = Vector2.zero;
            canvasGroup.alpha = 1;
        }
    }

    private void StartTimer()
    {
        // Assigned before StartTime so that the end of the countdown reaches CompleteHandler.
        sleepTime.countDownComplete = CompleteHandler;
        // StartTime returns true while counting down, so wake-up stays disabled as long as time
        // remains.
        SetWakeUp(!sleepTime.StartTime());


    }

    public void Inject()
    {

        InjectDialog dialog = MyPage.GetInstance().ShowDialog<InjectDialog>();
        dialog.Inject(InjectCompleteHandler);
    }

    private void InjectCompleteHandler()
    {
        CompleteHandler();
    }


    private void CompleteHandler()
    {
        // Shared by countdown expiry and injection: both stop the timer and unlock only the
        // wake-up button.
        sleepTime.StopTime();
        SetWakeUp(true);
    }

    private void SetWakeUp(bool isWakeUp)
    {
        wakeUp.interactable = isWakeUp;
        inject.interactable = !isWakeUp;
    }

    public void Switch()
    {
        MyPage.GetInstance().ShowPage<CarouselUI>(false);
    }

    public void WakeUp()
    {
        // Uses the model's current planter index, the same lookup SleepTime uses.
        PlanterInfo planterInfo = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];
        planterSleepLogic.planterSleep = new PlanterSleep();
        planterSleepLogic.planterSleep.id = planterInfo.id;
        planterSleepLogic.planterSleep.mode = 2;
        // The callback is assigned before SendAPI so that it is in place whenever the request
        // completes.
        planterSleepLogic.complete = () =>
          {
              isWakingUp = true;
              Move(-1);
              MyPage.GetInstance().PlayVoiceByAction(CharacterAcitonType.WakeUp, true);
              if (updateData != null) {
                  updateData();
              }
          };

        planterSleepLogic.SendAPI();
    }
}
