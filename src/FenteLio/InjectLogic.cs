/*
 * Sends planter/injection with the planter id from the assigned inject field, serialized to UTF-8
 * JSON by SetAPI.
 */
using FenteLio;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class InjectLogic : UpdateLogic
    {
        [HideInInspector]
        public InjectData inject;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(inject));
            apiPath = "planter/injection";
        }
    }

    [System.Serializable]
    public class InjectData
    {
        public int id;
    }
}
