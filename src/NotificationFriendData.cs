/*
 * A Type 1 candidate that links a friend id to one of that friend's flower ids. FlowerIDList
 * starts empty, and NotificationChaosChance fills it with the player's matching planter ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NotificationFriendData : NotificationData
{
    public NotificationFriendData(int friend_id, int friend_flower_id)
    {
        FlowerIDList = new List<int>();
        FriendID = friend_id;
        FriendFlowerID = friend_flower_id;
        Type = 1;
    }

    public int FriendID { get; set; }
    public int FriendFlowerID { get; set; }
}
