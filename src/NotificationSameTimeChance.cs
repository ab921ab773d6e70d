/*
 * Finds which predefined groups of target IDs are all present among the player's planters. Init
 * builds the candidate groups with NotificationChanceMaker.Make(601) and creates an empty result
 * list, and Init must run before Check. Check tests every group and appends each fully matched
 * group, tagged with its ID, to that shared list. Check never clears the list, so repeated calls
 * keep adding to it. Matching pops IDs one at a time from a copy of the group and recurses,
 * stopping at the first ID that no planter has.
 */
using System.Collections.Generic;
using System.Linq;
using FenteLio;
/// <summary>
/// 通知：判断是否存在
/// </summary>
public static class NotificationSameTimeChance
{
	//检查同时育成的列表
	static List<NotificationChanceData> standardList;

	static List<NotificationPlantData> validNotificationPlantDataList;

	public static void Init()
	{
		//初始化整理数据
		validNotificationPlantDataList = new List<NotificationPlantData>();

		standardList = NotificationChanceMaker.Make(601);
	}

	/// <summary>
	///  检查有无同时育成可能性
	/// </summary>
	/// <param name="planterInfoList"></param>
	/// <returns></returns>
	public static List<NotificationPlantData> Check(List<PlanterInfo> planterInfoList)
	{
		foreach (var item in standardList)
		{
			validNotificationPlantDataList.AddRange(CheckChance(planterInfoList, item));
		}

		return validNotificationPlantDataList;
	}
	/// <summary>
	/// 检查是否存在
	/// </summary>
	/// <param name="planterInfoList"></param>
	/// <param name="notificationChanceData"></param>
	/// <returns></returns>
	private static List<NotificationPlantData> CheckChance(List<PlanterInfo> planterInfoList, NotificationChanceData notificationChanceData)
	{
		//条件副本
		List<int> temp = new List<int>();

		// The group's Chance list is copied because Pop removes entries from the list it is given.
		temp.AddRange(notificationChanceData.Chance);

		List<NotificationPlantData> npdList = new List<NotificationPlantData>();

		NotificationPlantData npd = CheckItem(planterInfoList, temp, notificationChanceData.ID);

		if (npd != null)
		{
			npdList.Add(npd);
		}


		return npdList;
	}

	/// <summary>
	/// 同時育成検索
	/// </summary>
	/// <param name="planterInfoList"></param>
	/// <param name="list"></param>
	/// <param name="id"></param>
	private static NotificationPlantData CheckItem(List<PlanterInfo> planterInfoList, List<int> list, int id)
	{
		return CheckPlanterInfo(null, list, planterInfoList, id);
	}

	/// <summary>
	/// 判断是否有那么多植物
	/// </summary>
	/// <param name="foundIDList"></param>
	/// <param name="tempList"></param>
	/// <param name="planterInfoList"></param>
	/// <param name="id"></param>
	/// <returns></returns>
	private static NotificationPlantData CheckPlanterInfo(List<int> foundIDList, List<int> tempList, List<PlanterInfo> planterInfoList, int id)
	{
		// Pop reads index 0, so a group with no IDs throws here rather than matching.
		int temp = Pop(tempList);

		// Takes the first planter with that target_id. A repeated ID in a group matches the same
		// planter again, so the group {5,5} matches a single planter with target_id 5.
		PlanterInfo pi = planterInfoList.FirstOrDefault((result => result.target_id == temp));

		if (pi != null)
		{
			if (foundIDList == null)
			{
				foundIDList = new List<int>();
			}
			foundIDList.Add(temp);

			if (tempList.Count > 0)
			{
				return CheckPlanterInfo(foundIDList, tempList, planterInfoList, id);
			}
			else
			{
				// Reached only after every ID in the group was found. For the group {3,7} with
				// planters 3 and 7, the found list is [3,7]; if 7 were missing, the result would
				// be null.
				return new NotificationPlantData(foundIDList) { ID = id };
			}
		}

		return null;
	}

	private static int Pop(List<int> list)
	{
		int temp = list[0];
		list.RemoveAt(0);
		return temp;
	}
}
