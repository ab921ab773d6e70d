/*
 * Sends planter/event with an m_illust_id and a friend_flower_id taken from planterEvent, which
 * JsonUtility converts to UTF-8 JSON in byteArray.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class PlanterEventLogic : UpdateLogic
    {
        [HideInInspector]
        public PlanterEvent planterEvent;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(planterEvent));
            apiPath = "planter/event";
        }
    }
    [System.Serializable]
    public class PlanterEvent
    {
        public int m_illust_id;
        public int friend_flower_id;
    }
}
