/*
 * Check passes a row only while its illustration id is not in the player's event illustration
 * list.
 */
using FenteLio;

public class NotificationChanceException
{
    public NotificationChanceException()
    {
    }

    public static bool Check(NotificationChanceData notificationChanceData)
    {
        return !Model.GetInstance.UPDATE_INFO.player_event_illust_list.list.Contains(notificationChanceData.ID);
    }
}
