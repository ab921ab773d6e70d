/*
 * Wraps the selected list, which the constructor leaves null.
 */
using System.Collections.Generic;

[System.Serializable]
public class NotificationDataList
{
    public NotificationDataList()
    {
    }

    public List<NotificationData> SelectedNotificationDataList { get; set; }
}
