/*
 * Builds the depot-to-planter request: SetAPI serializes the id-only DepotToPlanterData into UTF-8
 * JSON and sets apiPath to depot/toplanter.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class DepotToPlanterLogic : UpdateLogic
    {
        [HideInInspector]
        public DepotToPlanterData data;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
            apiPath = "depot/toplanter";
        }
    }

    [System.Serializable]
    public class DepotToPlanterData
    {
        public int id;
    }
}
