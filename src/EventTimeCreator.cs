/*
 * Wires an EventTime badge so that running out hides it and a tap passes the notification to play
 * before hiding it; callbacks are set before Init because activation can already finish the
 * countdown.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventTimeCreator : MonoBehaviour {
    public EventTime eventTime;
    public UnityAction<NotificationData> play;

    public void Init(NotificationData notificationData) {
        eventTime.transform.SetAsLastSibling();

        eventTime.countDownComplete = () => {
            eventTime.Dispose();
        };

        eventTime.trigger = () => {
            if (play != null) {
                play(notificationData);
            }

            eventTime.Dispose();
        };

        eventTime.Init(notificationData);
        eventTime.StartTime();
    }
}
