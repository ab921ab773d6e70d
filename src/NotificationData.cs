/*
 * Base record for one candidate event notification, shared by the friend (Type 1) and plant (Type
 * 2) subclasses. Setting Seconds also recomputes TriggerTime, so change the delay through Seconds
 * to keep both in step. Init rolls the probability for the Type, stores the delay and returns the
 * roll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NotificationData
{
    private int seconds;

    public NotificationData()
    {

    }

    public int ID { get; set; }

    public bool IsTrigger { get; set; }


    public int Seconds
    {
        get { return seconds; }
        set
        {
            seconds = value;
            TriggerTime = TimeUtil.SecondsAddToDateTime(value);
        }
    }

    public List<int> FlowerIDList { get; set; }
    public DateTime TriggerTime { get; set; }
    public int Type { get; set; }
    public bool IsInGame { get; set; }


    public bool Init(int seconds)
    {
        IsTrigger = NotificationProbabilityCreator.Create(this);
        Seconds = seconds;
        return IsTrigger;
    }
}
