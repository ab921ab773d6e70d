/*
 * Sends planter/recoverheart with the id from planterRecoverHear; unlike most payloads here, id is
 * a string, so it serializes as a JSON string.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class PlanterRecoverHearLogic : UpdateLogic
    {
        [HideInInspector]
        public PlanterRecoverHear planterRecoverHear;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(planterRecoverHear));
            apiPath = "planter/recoverheart";
        }
    }

    [System.Serializable]
    public class PlanterRecoverHear
    {
        public string id;
    }
}
