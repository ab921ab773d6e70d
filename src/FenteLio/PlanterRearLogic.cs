/*
 * Sends planter/rear with three ints from planterRear, id, mode and value, serialized to UTF-8
 * JSON when SetAPI runs.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class PlanterRearLogic : UpdateLogic
    {
        [HideInInspector]
        public PlanterRear planterRear;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(planterRear));
            apiPath = "planter/rear";
        }
    }

    [System.Serializable]
    public class PlanterRear
    {
        public int id;
        public int mode;
        public int value;
    }
}
