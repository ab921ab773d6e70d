/*
 * Rolls an integer from 0 to 99 and compares it with a percentage from the model's parameters,
 * chosen by Type. Example: event_ccnet_pro 30 succeeds on rolls 0 to 29. Other types always fail.
 */
using UnityEngine;
using FenteLio;

public class NotificationProbabilityCreator
{
    public NotificationProbabilityCreator()
    {
    }

    public static bool Create(NotificationData notificationData)
    {
        if (notificationData.Type == 1)
        {
            return Random.Range(0, 100) < Model.GetInstance.UPDATE_INFO.parameters.event_ccnet_pro;
        }
        if (notificationData.Type == 2)
        {
            return Random.Range(0, 100) < Model.GetInstance.UPDATE_INFO.parameters.event_douji_pro;
        }
        return false;
    }
}
