/*
 * Asks NotificationChanceCreator(1) for notification chances and passes the first one to play if
 * it is triggered and a handler is set; an empty result does nothing.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

public class ChaosSameTimeCreator : MonoBehaviour
{
    public UnityAction<NotificationData> play;

    public void Create()
    {
        List<NotificationData> notificationChances = new NotificationChanceCreator(1).Create(true);
        if (notificationChances.Count > 0)
        {
            NotificationData notificationData = notificationChances[0];
            if (notificationData.IsTrigger && play != null)
            {
                play(notificationData);
            }
        }
    }
}
