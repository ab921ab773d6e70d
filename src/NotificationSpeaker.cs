/*
 * Formats notification data as readable multi-line text for display. ShowChaos starts with the
 * friend's ID and flower ID. Both public methods then list each of the player's flower IDs,
 * followed by the trigger time, type and ID that ShowTriggerTimeAndType appends.
 */
using System.Collections.Generic;
using System.Text;
public static class NotificationSpeaker
{
	//显示乱入的回复
	public static string ShowChaos(NotificationFriendData notificationFriendData)
	{
		StringBuilder sb = new StringBuilder();

		sb.Append("你朋友的ID:");
		sb.AppendLine(notificationFriendData.FriendID.ToString());

		sb.Append("你朋友的花的ID:");
		sb.AppendLine(notificationFriendData.FriendFlowerID.ToString());

		sb.Append(ShowID(notificationFriendData.FlowerIDList));
		sb.Append(ShowTriggerTimeAndType(notificationFriendData));

		return sb.ToString();

	}
	//显示同时育成
	public static string ShowSameTime(NotificationPlantData notificationPlantData)
	{
		StringBuilder sb = new StringBuilder();

		sb.Append(ShowID(notificationPlantData.FlowerIDList));
		sb.Append(ShowTriggerTimeAndType(notificationPlantData));

		return sb.ToString();

	}


	private static string ShowID(List<int> list)
	{
		StringBuilder sb = new StringBuilder();

		// Each ID gets its own labelled line, and an empty list adds nothing.
		for (int i = 0, len = list.Count; i < len; i++)
		{
			sb.Append("你的花的ID:");
			sb.AppendLine(list[i].ToString());
		}

		return sb.ToString();
	}

	/// <summary>
	/// 添加发生时间和类型
	/// </summary>
	/// <param name="notificationData"></param>
	private static string ShowTriggerTimeAndType(NotificationData notificationData)
	{
		StringBuilder sb = new StringBuilder();

		sb.Append("发生的时间:");
		sb.AppendLine(notificationData.TriggerTime.ToString());

		sb.Append("发生的类型:");
		// Type 1 selects the first label. Every other Type value gets the second label.
		sb.AppendLine(notificationData.Type == 1 ? "乱入イベント発生中！" : "同時育成イベント発生中");

		sb.Append("发生的ID:");
		sb.AppendLine(notificationData.ID.ToString());

		return sb.ToString();
	}
}
