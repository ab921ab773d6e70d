/*
 * Sends the planter id in planterCommunication as UTF-8 JSON to planter/communication; the item
 * variant uses the same id-only payload on a longer path.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class PlanterCommunicationLogic : UpdateLogic
    {
        [HideInInspector]
        public PlanterCommunication planterCommunication;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(planterCommunication));
            apiPath = "planter/communication";
        }
    }

    [System.Serializable]
    public class PlanterCommunication
    {
        public int id;
    }
}
