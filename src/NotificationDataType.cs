/// <summary>
/// Values of NotificationData.Type: Cos (1) is the intruder event that NotificationFriendData
/// sets; the same-time event (2) is written as a number.
/// </summary>
public enum NotificationDataType
{
    Cos = 1
}
