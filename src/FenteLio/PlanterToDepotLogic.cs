/*
 * Sends planter/todepot with the planter id from data, using the same id-only payload as
 * DepotToPlanterLogic on depot/toplanter.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class PlanterToDepotLogic : UpdateLogic
    {
        [HideInInspector]
        public PlanterToDepotData data;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
            apiPath = "planter/todepot";
        }
    }

    [System.Serializable]
    public class PlanterToDepotData
    {
        public int id;
    }
}
