/*
 * Reads every illustration row whose action_type equals the given type and splits its target_id on
 * '|' into a list of ints. Example: "12|34" gives [12, 34], and a piece that does not parse
 * becomes 0 through TryParse. Rows that NotificationChanceException rejects are left out, and a
 * missing JsonManager gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;

public static class NotificationChanceMaker
{
    public static List<NotificationChanceData> Make(int type)
    {
        List<NotificationChanceData> list = new List<NotificationChanceData>();
        var jsonManager = SingleMonoBehaviour<JsonManager>.GetInstance();
        if (jsonManager == null)
        {
            return list;
        }
        List<IllustrationJson.IllustrationData> illustrationDataList = (from result
            in jsonManager.illustrationJson.data
            where result.action_type == type
            select result).ToList();

        foreach (var data in illustrationDataList)
        {
            List<int> chance = new List<int>();
            var strs = data.target_id.Split('|');
            for (int j = 0; j < strs.Length; j++)
            {
                int temp;
                int.TryParse(strs[j], out temp);
                chance.Add(temp);
            }
            NotificationChanceData notificationChanceData = new NotificationChanceData
            {
                ID = data.id,
                Chance = chance
            };
            if (NotificationChanceException.Check(notificationChanceData))
            {
                list.Add(notificationChanceData);
            }
        }
        return list;
    }
}
