/*
 * Spawns one banner per message in a batch, half a second apart, copied from a template item into
 * container. Each spawned item removes its message from the local cache at once and counts itself
 * done when it slides out. When that count reaches the batch size, playListComplete is called and
 * this component destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using FenteLio;
using UnityEngine.Events;

public class NoticeAchievementPlayer : MonoBehaviour {
    const float Interval = 0.5f;
    int currentID;
    float currentTime;
    int CurrentLength { get; set; }
    int Length { get; set; }
    List<MessageData> list;
    NoticeAchievementItem noticeAchievementItem;
    Transform container;
    public UnityAction playListComplete;
    /// <summary>
    /// One y position per item index, so a batch may hold at most three messages, which matches
    /// NoticeAchievement's batch size.
    /// </summary>
    List<int> yPosList = new List<int>(){0, -80, -160};

    public void Play(List<MessageData> list, NoticeAchievementItem noticeAchievementItem, Transform container)
    {
        Length = list.Count;
        this.list = list;
        this.noticeAchievementItem = noticeAchievementItem;
        this.container = container;
    }

    void Update()
    {
        currentTime += Time.deltaTime;
        // The first item also waits a full interval, since currentTime starts at zero.
        if(currentTime > Interval)
        {
            if (currentID < Length)
            {
                CreateItem();
                currentID++;
                currentTime = 0;
            }
        }
    }

    void CreateItem()
    {
        NoticeAchievementItem item = Instantiate(noticeAchievementItem);
        item.transform.SetParent(container);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        item.Init(list[currentID], yPosList[currentID]);
        LocalDataCacheManager.GetInstance().RemoveMessage(item.CurrentMessageData);
        item.playComplete = () =>
        {
            CurrentLength++;
            if (CurrentLength >= Length)
            {
                if (playListComplete != null)
                {
                    playListComplete();
                    Destroy(this);
                }
            }
        };
        item.gameObject.SetActive(true);
    }
}
