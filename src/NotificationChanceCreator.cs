/*
 * Turns the candidate pools into a timed list of notifications. The judger is built in the
 * constructor, so the pools are a snapshot of the model at that moment. For each slot, the judger
 * picks a pool, one entry is drawn at random and copied into a new object, and
 * NotificationData.Init rolls its probability and sets its delay. Results made outside the game
 * are serialized for NotificationChecker; in-game results get a zero delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NotificationChanceCreator
{
    public NotificationChanceCreator(int length)
    {
        Length = length;
        Judger = new NotificationChanceJudger();
        DataList = new NotificationDataList();
        DataList.SelectedNotificationDataList = new List<NotificationData>();
    }

    public int Length { get; set; }
    NotificationChanceJudger Judger { get; set; }
    NotificationDataList DataList { get; set; }

    public List<NotificationData> Create(bool isInGame = false)
    {
        for (int i = 0; i < Length; i++)
        {
            var list = Judger.Judge();
            // A null list means both pools are empty, so this slot gets no entry.
            if (list != null)
            {
                CreateNotificationData(list, i, isInGame);
            }
        }

        if (!isInGame)
        {
            Serializer.Serialize(DataList.SelectedNotificationDataList);
        }

        return DataList.SelectedNotificationDataList;
    }

    void CreateNotificationData(List<NotificationData> list, int id, bool isInGame = false)
    {
        if (list.Count == 0) { return; }
        // Random.Range with ints excludes its upper bound, so the index is always valid for the
        // non-empty list.
        var data = list[UnityEngine.Random.Range(0, list.Count)];
        // Only types 1 and 2 are copied; an entry of any other type leaves its slot empty.
        if (data.Type == 1)
        {
            var baseData = data as NotificationFriendData;
            var notificationFriendData = new NotificationFriendData(baseData.FriendID, baseData.FriendFlowerID);
            AddData(notificationFriendData, id, isInGame, data);
        }
        else if (data.Type == 2)
        {
            var notificationPlantData = new NotificationPlantData(data.FlowerIDList);
            AddData(notificationPlantData, id, isInGame, data);
        }
    }

    void AddData(NotificationData notificationData, int id, bool isInGame, NotificationData baseData)
    {
        // FlowerIDList is assigned by reference, so the copy shares the list of the pool entry it
        // came from.
        notificationData.ID = baseData.ID;
        notificationData.FlowerIDList = baseData.FlowerIDList;
        notificationData.IsTrigger = baseData.IsTrigger;
        notificationData.IsInGame = isInGame;
        
        if (!isInGame)
        {
            notificationData.Seconds = baseData.Seconds;
            // Slot i is scheduled at the (i+1)th upcoming hour, as given by
            // TimeUtil.GetNextHoursSeconds. A kept slot is pushed only if that hour is 9-23.
            AddToList(notificationData, TimeUtil.GetNextHoursSeconds(id + 1));
            // Init has already made IsTrigger true for every entry that reaches the list, so only
            // the hour check matters here. A slot landing at 3:00 stays in the list and is
            // serialized, but with IsTrigger false it is not pushed.
            notificationData.IsTrigger = notificationData.IsTrigger && ValidateTime(notificationData);
        }
        else
        {
            notificationData.Seconds = 0;
            AddToList(notificationData, 0);
        }
    }

    void AddToList(NotificationData notificationData, int time)
    {
        // Init rolls the probability for the entry's Type and overwrites Seconds; entries that
        // lose the roll are dropped.
        if (notificationData.Init(time))
        {
            DataList.SelectedNotificationDataList.Add(notificationData);
        }
    }

    /// <summary>
    /// 触发小时在9-23点生效
    /// </summary>
    bool ValidateTime(NotificationData notificationData)
    {
        var dateTimeValue = TimeUtil.SecondsAddToDateTime(notificationData.Seconds);
        // Hour is at most 23, so the upper test never fails; only hours 0 to 8 are rejected.
        return dateTimeValue.Hour >= 9 && dateTimeValue.Hour <= 23;
    }
}
