/*
 * A Type 2 candidate that keeps the given list itself as FlowerIDList, not a copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NotificationPlantData : NotificationData
{
    public NotificationPlantData(List<int> list)
    {
        FlowerIDList = list;
        Type = 2;
    }
}
