/*
 * Once per second it checks TimeUtil.IsNewHour; on a new hour the creator runs with PlayHandler,
 * which shows the event countdown and plays the notification when that countdown is tapped.
 */
using UnityEngine;

public class ChaosSameTimeManager : MonoBehaviour {

    float currentTime;
    public ChaosSameTimeCreator chaosSameTimeCreator;
    public EventTimeCreator eventTimeCreator;

    void Update () {
        currentTime += Time.deltaTime;

        if (currentTime > 1.0f) {
            currentTime = 0;

            if(TimeUtil.IsNewHour()) {
                chaosSameTimeCreator.play = PlayHandler;
                chaosSameTimeCreator.Create();
            }
        }
    }

    private void PlayHandler(NotificationData notificationData) {
        eventTimeCreator.play = (data) => {
            NotificationPlayer.Play(notificationData);
        };

        eventTimeCreator.Init(notificationData);
    }
}
