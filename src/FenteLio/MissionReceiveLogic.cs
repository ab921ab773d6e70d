/*
 * Copies mission_id and mode into a new MissionReceiveData when SetAPI runs, so the JSON holds the
 * values current at that moment, and targets mission/receive.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class MissionReceiveLogic : UpdateLogic
    {
        [HideInInspector]
        public int mission_id;
        [HideInInspector]
        public int mode;
        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(new MissionReceiveData()
            {
                mission_id = mission_id,
                mode = mode
            }));
            apiPath = "mission/receive";
        }
    }

    /// <summary>
    /// These field names become the JSON keys.
    /// </summary>
    [System.Serializable]
    public class MissionReceiveData
    {
        public int mission_id;
        public int mode;
    }
}
