/*
 * Counts daily and regular achievements and queues one cache message of kind 2 for each one added
 * since the previous Check. The first Check only records a baseline, so existing entries queue
 * nothing. Check returns whether the cache holds any messages, not only new ones.
 */
using UnityEngine;
using FenteLio;

public class AchievementChecker : MonoBehaviour {

    private int oldCount;

    private int newCount = -1;

    private void Init() {
        newCount = GetCount();
    }

    public bool Check() {
        if (newCount == -1) {
            Init ();
        }

        AddAchievementMessages ();

        return LocalDataCacheManager.GetInstance().GetMessages().Count > 0;
    }

    void AddAchievementMessages() {
        oldCount = newCount;
        newCount = GetCount ();

        // A shrinking count gives a negative diff and queues nothing; counts 5 then 7 queue two
        // messages.
        int diff = newCount - oldCount;
        for (int i = 0; i < diff; i++) {
            LocalDataCacheManager.GetInstance ().AddMessage(2);
        }
    }

    int GetCount() {
        return Model.GetInstance.UPDATE_INFO.achievement_daily_list.Count + Model.GetInstance.UPDATE_INFO.achievement_list.Count;
    }
}
