/*
 * Sends player/updatename with the name string from data; JsonUtility escapes the string as it
 * writes the UTF-8 JSON body.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class PlayerChangeNameLogic : UpdateLogic
    {
        [HideInInspector]
        public PlayerChangeNameData data;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
            apiPath = "player/updatename";
        }
    }

    [System.Serializable]
    public class PlayerChangeNameData
    {
        public string name;
    }
}
