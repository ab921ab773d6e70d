/*
 * Copies both candidate pools once, at construction, and Judge returns one of them per call. When
 * both are non-empty, each is picked with about even odds; when one is empty, the other is
 * returned. When both are empty it returns null, and the creator then skips the slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationChanceJudger
{
    List<NotificationData> notificationChaosList;
    List<NotificationData> notificationSameTimeList;

    public NotificationChanceJudger()
    {
        var creator = new NotificationChance();
        creator.GetChance();
        notificationChaosList = creator.notificationChaosList;
        notificationSameTimeList = creator.notificationSameTimeList;
    }

    public List<NotificationData> Judge()
    {
        if (notificationChaosList.Count > 0 && notificationSameTimeList.Count > 0)
        {
            return Random.Range(0f, 1f) < 0.5f ? notificationChaosList : notificationSameTimeList;
        }
        if (notificationChaosList.Count > 0)
        {
            return notificationChaosList;
        }
        if (notificationSameTimeList.Count > 0)
        {
            return notificationSameTimeList;
        }
        return null;
    }
}
