/*
 * Schedules a week of hourly slots (7 × 24 = 168) through NotificationChanceCreator. Only entries
 * with IsTrigger set are pushed, each at its Seconds delay and with a message chosen by Type.
 */
using FenteLio;

public class NotificationChaosSameTimeCreator
{
    const int TIMES = 7 * 24;

    public NotificationChaosSameTimeCreator()
    {
    }

    public void Create()
    {
        var dataList = new NotificationChanceCreator(TIMES).Create();
        foreach (var data in dataList)
        {
            if (data.IsTrigger)
            {
                string message = data.Type == 1 ? "乱入イベント発生中！" : "同時育成イベント発生中";
                NotificationManager.NotificationMessage(message, data.Seconds, false);
            }
        }
    }
}
