/*
 * Builds the depot combine request: SetAPI serializes the assigned DepotCombineData to UTF-8 JSON
 * in byteArray and sets apiPath to depot/combine.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class DepotCombineLogic : UpdateLogic
    {
        [HideInInspector]
        public DepotCombineData data;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
            apiPath = "depot/combine";
        }
    }

    [System.Serializable]
    public class DepotCombineData
    {
        public string ids;
    }
}
