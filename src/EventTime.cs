/*
 * Countdown badge for a chaos or same-time notification, built on LeftTime's per-second tick. Init
 * stores the data and trigger time, picks the icon and shows the badge. GetRemainTime measures the
 * wait from the trigger time and hides the badge once it runs out, and SetText colors the time by
 * notification type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class EventTime : LeftTime {
    public UnityAction trigger;
    public GameObject chaosIcon;
    public GameObject sameTimeIcon;
    private DateTime TriggerTime { get; set; }
    public NotificationData notificationData;
    const string redColor = "<color=#f46261>{0}</color>";
    const string yellowColor = "<color=#ef9913>{0}</color>";

    /// <summary>
    /// Moving itself and its parent to the last sibling in both Update and LateUpdate keeps the
    /// badge drawn above UI added during the frame.
    /// </summary>
    protected override void Update() {
        base.Update();
        transform.SetAsLastSibling();
        transform.parent.SetAsLastSibling();
    }

    void LateUpdate () {
        transform.SetAsLastSibling();
        transform.parent.SetAsLastSibling();
    }

    /// <summary>
    /// The data must be stored before SetActive(true), because activation runs LeftTime.OnEnable,
    /// which reads it through GetRemainTime.
    /// </summary>
    public void Init(NotificationData notificationData) {
        this.notificationData = notificationData;
        TriggerTime = notificationData.TriggerTime;

        if(notificationData.Type == (int)NotificationDataType.Cos) {
            chaosIcon.SetActive(true);
            sameTimeIcon.SetActive(false);
        } else {
            chaosIcon.SetActive(false);
            sameTimeIcon.SetActive(true);
        }

        transform.SetAsLastSibling();
        gameObject.SetActive(true);
        transform.parent.SetAsLastSibling();
    }

    public void Dispose() {
        NotificationChecker.isCountDown = false;
        gameObject.SetActive(false);
    }

    public override bool StartTime() {
        int remainTime = GetRemainTime();

        if(remainTime <= 0) {
            StopTime();
        } else {
            isCountDown = true;
        }

        return isCountDown;
    }

    protected override int GetRemainTime() {
        int waitTime;

        // Example: in hourly mode the wait is 600 seconds, so a notification triggered 120 seconds
        // ago has 480 left; otherwise the wait is 10 seconds.
        if(TimeUtil.isUseHour) {
            waitTime = 600;
        } else {
            waitTime = 10;
        }

        var t = 0;

        if(!notificationData.IsInGame) {
            t = waitTime - (int)(DateTime.Now - TriggerTime).TotalSeconds;
        } else {
            var endTime = TriggerTime.AddSeconds(waitTime);
            t = (int)(endTime - DateTime.Now).TotalSeconds;
        }

        if(t <= 0) {
            Dispose();
        }

        return t;
    }

    public void OnClickHandler() {
        if(trigger != null) {
            trigger();
        }
    }

    protected override void SetText(int time) {
        if (notificationData.Type == (int)NotificationDataType.Cos) {
            TimeText.text = string.Format(redColor, TimeUtil.TimeToString(time));
        } else {
            TimeText.text = string.Format(yellowColor, TimeUtil.TimeToString(time));
        }
    }
}
