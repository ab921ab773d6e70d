/*
 * Queues achievement messages and plays them in batches of up to three. Init replaces the queue
 * and starts playback only if none is running. Each batch gets a new NoticeAchievementPlayer
 * component, whose completion callback pulls the next batch. This repeats until the queue is empty
 * and isPlaying is cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using FenteLio;

public class NoticeAchievement : MonoBehaviour
{
    private List<MessageData> noticeAchievementList;
    public NoticeAchievementItem noticeAchievementItem;
    public Transform container;
    private const int NumOfData = 3;

    private bool isPlaying;

    public void Init(List<MessageData> list)
    {
        // A call during playback only swaps the list; the next batch is taken from the new list.
        noticeAchievementList = list;
        if (!isPlaying)
        {
            isPlaying = true;
            CheckAndPlay();
        }
    }

    void Show(List<MessageData> list)
    {
        NoticeAchievementPlayer player = gameObject.AddComponent<NoticeAchievementPlayer>();
        player.playListComplete = PlayListCompleteHandler;
        player.Play(list, noticeAchievementItem, container);
    }

    void PlayListCompleteHandler()
    {
        CheckAndPlay();
    }

    void CheckAndPlay()
    {
        if (noticeAchievementList.Count > 0)
        {
            Show(GetListData());
        }
        else
        {
            isPlaying = false;
        }
    }

    List<MessageData> GetListData()
    {
        List<MessageData> list = new List<MessageData>();
        for(int i = 0; i < NumOfData; i++)
        {
            if(noticeAchievementList.Count > 0)
            {    
                MessageData messageData = noticeAchievementList[0];
                list.Add(messageData);
                // The list is held by reference, so this also removes the message from the list
                // the caller passed to Init.
                noticeAchievementList.Remove(messageData);
            }    
        }
        return list;
    }
}
