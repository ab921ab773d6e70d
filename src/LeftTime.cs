/*
 * Base for per-second countdown displays: subclasses supply the remaining seconds and start logic,
 * and this class redraws the text and fires countDownComplete when the count reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class LeftTime : MonoBehaviour {
    float currentTime;
    protected bool isCountDown;
    public Text TimeText;
    public static int remainTime;
    public UnityAction countDownComplete;

    /// <summary>
    /// Enabling draws the time at once instead of waiting for the first second to pass.
    /// </summary>
    void OnEnable() {
        CountDown();
    }

    public void StopTime() {
        isCountDown = false;
        SetText(0);
    }

    public virtual bool StartTime() {
        return false;
    }

    protected virtual int GetRemainTime() {
        return 0;
    }

    protected virtual void Update () {
        CheckCountDown();
    }

    private void CheckCountDown() {
        if (isCountDown) {
            // Frame times add up until just over a second, then the count restarts from zero, so
            // CountDown calls are at least a second apart.
            currentTime += Time.deltaTime;

            if (currentTime > 1.0f) {
                currentTime = 0;

                CountDown();
            }
        }
    }

    /// <summary>
    /// remainTime is static and read as the sleep time, so only SleepTime writes it.
    /// </summary>
    private void CountDown() {
        int time = GetRemainTime();

        SetText(time);

        if(time <= 0) {
            isCountDown = false;

            if(countDownComplete != null) {
                countDownComplete();
            }
        }
    }

    protected virtual void SetText(int time) {
        TimeText.text = TimeUtil.TimeToString(time);
    }
}
