/*
 * Holds an illustration row's id and the integers parsed from its target_id.
 */
using System.Collections.Generic;

public class NotificationChanceData
{
    public NotificationChanceData()
    {
    }

    public int ID { get; set; }
    public List<int> Chance { get; set; }
}
