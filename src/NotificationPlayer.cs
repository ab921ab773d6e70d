/*
 * Plays the illustration named by the entry's ID. A Type 1 entry also passes its friend flower id,
 * a Type 2 entry passes 0, and any other type plays nothing.
 */
using FenteLio;

public class NotificationPlayer
{
    public NotificationPlayer()
    {
    }

    public static void Play(NotificationData notificationData)
    {
        if (notificationData.Type == 1)
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlayMultiPlanterIllustration(notificationData.ID, (notificationData as NotificationFriendData).FriendFlowerID);
        }
        else if (notificationData.Type == 2)
        {
            SingleMonoBehaviour<MyPage>.GetInstance().PlayMultiPlanterIllustration(notificationData.ID, 0);
        }
    }
}
