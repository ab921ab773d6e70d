/*
 * Matches a friend candidate against every rule of illustration action type 701. A rule's Chance
 * list is read as one friend flower id followed by the flower ids the player must have planted.
 * Every rotation of the list is tried, so any position can serve as the friend's flower. Matches
 * are added to a static list shared by all Check calls, so Init must run before each batch to
 * empty it and reload the rules.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class NotificationChaosChance
{
    public static List<NotificationChanceData> standardList;
    static List<NotificationFriendData> validNotificationFriendDataList;
    public static void Init()
    {
        validNotificationFriendDataList = new List<NotificationFriendData>();
        standardList = NotificationChanceMaker.Make(701);
    }

    public static List<NotificationFriendData> Check(NotificationFriendData notificationFriendData, List<PlanterInfo> planterInfoList)
    {
        foreach (NotificationChanceData data in standardList)
        {
            validNotificationFriendDataList.AddRange(CheckChance(notificationFriendData, planterInfoList, data));
        }
        return validNotificationFriendDataList;
    }

    static List<NotificationFriendData> CheckChance(NotificationFriendData notificationFriendData, List<PlanterInfo> planterInfoList, NotificationChanceData notificationChanceData)
    {
        //这里需要对原来的list进行复制 进行remove操作 方便下次循环调用
        List<int> tempList = new List<int>();
        tempList.AddRange(notificationChanceData.Chance);

        int num = tempList.Count;
        List<NotificationFriendData> tempListActual = new List<NotificationFriendData>();
        // Example: Chance [10, 20, 30] with friend flower 20 tries [10, 20, 30], [20, 30, 10] and
        // [30, 10, 20]. Only the second passes the friend test, and it then needs planters 30 and
        // 10.
        for (int i = 0; i < num; i++)
        {
            // Using a new object for each rotation keeps flower ids added during a failed rotation
            // out of the next attempt.
            notificationFriendData = new NotificationFriendData(notificationFriendData.FriendID, notificationFriendData.FriendFlowerID);
            NotificationFriendData result = CheckItem(notificationFriendData, planterInfoList, tempList, notificationChanceData.ID);
            if (result != null)
            {
                tempListActual.Add(result);
            }
            tempList = ChangeListOrder(tempList);
        }
        return tempListActual; 
    }

    static List<int> ChangeListOrder(List<int> list)
    {
        // Rotates the list in place and returns the same list; the caller already holds a copy, so
        // the rule's Chance is untouched.
        int firstValue = list[0];
        list.RemoveAt(0);
        list.Add(firstValue);
        return list;
    }

    static NotificationFriendData CheckItem(NotificationFriendData notificationFriendData, List<PlanterInfo> planterInfoList, List<int> list, int id)
    {
        //留个临时的list做批判 这样能保证原来的list数据不减少
        List<int> tempList = new List<int>();
        tempList.AddRange(list);

        if (CheckFriendData(tempList, notificationFriendData, 1)) 
        {
            //检查 planterInfoList 数据是否存在指定花卉ID 若存在则生成通知
            return CheckPlanterInfo(tempList, notificationFriendData, planterInfoList, id); 
        }

        return null;
    }

    static bool CheckFriendData(List<int> tempList, NotificationFriendData notificationFriendData, int requireNumOfList)
    {
        // With requireNumOfList 1, only the first popped value is compared. A larger value would
        // compare that many leading values against the same friend flower id.
        requireNumOfList--; 
        int friendFlowerId = Pop(tempList);
        bool isHaveFriendFlowerId = notificationFriendData.FriendFlowerID == friendFlowerId;
        if (isHaveFriendFlowerId)
        {
            if (requireNumOfList > 0)
            {
                return CheckFriendData(tempList, notificationFriendData, requireNumOfList);
            }
            return true;
        }
        return false;
    }

    static NotificationFriendData CheckPlanterInfo(List<int> tempList, NotificationFriendData notificationFriendData, List<PlanterInfo> planterInfoList, int id)
    {
        // Each call uses up one id. One missing planter returns null for the whole rotation, even
        // after earlier ids were added.
        int temp = Pop(tempList);

        //检查我的花卉里有无目标花卉id
        var planterInfo = planterInfoList.FirstOrDefault(result => result.target_id == temp); 
        if (planterInfo != null)
        {
            //添加进临界的List数据集
            notificationFriendData.FlowerIDList.Add(planterInfo.target_id);
            if (tempList.Count > 0)
            {
                return CheckPlanterInfo(tempList, notificationFriendData, planterInfoList, id);
            }
            // The rule id is set only after every remaining id has matched.
            notificationFriendData.ID = id;
            return notificationFriendData;
        }
        return null;
    }

    static int Pop(List<int> list)
    {
        // Expects a non-empty list; it removes and returns the first value.
        int result = list[0];

        list.RemoveAt(0);

        return result;
    }
}
