/*
 * Gathers two pools of candidate event notifications from the player's model. The chaos pool pairs
 * each followed friend's type-3 slots with the player's target_type 3 planters through
 * NotificationChaosChance. The same-time pool comes from NotificationSameTimeChance over those
 * same planters. Both lists stay empty until GetChance is called.
 */
using System.Collections.Generic;
using System.Linq;
using FenteLio;

public class NotificationChance
{
    public NotificationChance()
    {
        notificationChaosList = new List<NotificationData>();
        notificationSameTimeList = new List<NotificationData>();
    }

    public List<NotificationData> notificationChaosList { get; set; }
    public List<NotificationData> notificationSameTimeList { get; set; }

    public void GetChance()
    {
        var friendDataList = from result
            in Model.GetInstance.UPDATE_INFO.friend_list
            where result.is_follow == 1
            select result;

        var planterInfoList = (from result
            in Model.GetInstance.UPDATE_INFO.planter_list
            where result.target_type == 3
            select result).ToList();

        // Init resets the static accumulator that every Check call below appends to, so matches
        // from an earlier GetChance are not carried over.
        NotificationChaosChance.Init();
        foreach (var friend in friendDataList)
        {
            CheckType(friend, planterInfoList);
        }

        NotificationSameTimeChance.Init();
        notificationSameTimeList = NotificationSameTimeChance.Check(planterInfoList).Cast<NotificationData>().ToList();
    }

    void CheckType(FriendData friendData, List<PlanterInfo> planterInfoList)
    {
        if (friendData.t_type1 == 3)
        {
            // Each slot holding type 3 becomes a candidate pairing the friend with that slot's id;
            // a friend with three such slots gives three checks.
            CreateAndAddToList(new NotificationFriendData(friendData.friend_id, friendData.t_id1), planterInfoList);
        }
        if (friendData.t_type2 == 3)
        {
            CreateAndAddToList(new NotificationFriendData(friendData.friend_id, friendData.t_id2), planterInfoList);
        }
        if (friendData.t_type3 == 3)
        {
            CreateAndAddToList(new NotificationFriendData(friendData.friend_id, friendData.t_id3), planterInfoList);
        }
        if (friendData.t_type4 == 3)
        {
            CreateAndAddToList(new NotificationFriendData(friendData.friend_id, friendData.t_id4), planterInfoList);
        }
    }

    void CreateAndAddToList(NotificationFriendData notificationFriendData, List<PlanterInfo> planterInfoList)
    {
        // Check returns the shared accumulated list. Each call therefore replaces this property
        // with a copy of all matches so far, and the last call holds every match. With no type-3
        // slot at all, the list stays empty.
        notificationChaosList = NotificationChaosChance.Check(notificationFriendData, planterInfoList).Cast<NotificationData>().ToList();
    }
}
