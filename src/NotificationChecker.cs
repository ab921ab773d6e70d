/*
 * Searches the saved notification list for an entry due within WithinMinute minutes, as judged by
 * TimeUtil.WithinMinute. It hands the first such entry to eventTimeCreator, whose play callback is
 * forwarded to this object's play. Check does nothing while the static isCountDown is true, and it
 * sets that flag when it hands off an entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class NotificationChecker : MonoBehaviour
{
    public UnityAction<NotificationData> play;
    public const int WithinMinute = 10;
    public EventTimeCreator eventTimeCreator;
    public static bool isCountDown;

    public NotificationChecker()
    {
    }

    public void Check()
    {
        if (!isCountDown)
        {
            var dataField = Serializer.Deserialize();
            // A null result means no list was saved, so nothing is checked.
            if (dataField != null)
            {
                var listData = (List<NotificationData>)dataField;
                foreach (var aData in listData)
                {
                    if (TimeUtil.WithinMinute(aData.TriggerTime, WithinMinute))
                    {
                        isCountDown = true;
                        eventTimeCreator.play = data =>
                        {
                            if (play != null)
                            {
                                play(data);
                            }
                        };
                        eventTimeCreator.Init(aData);
                        return;
                    }
                }
            }
        }
    }
}
