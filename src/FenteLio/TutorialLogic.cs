/*
 * Sends player/tutorial with the mode int from data, which SetAPI serializes to UTF-8 JSON in
 * byteArray.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class TutorialLogic : UpdateLogic
    {
        [HideInInspector]
        public TutorialData data;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
            apiPath = "player/tutorial";
        }
    }

    [System.Serializable]
    public class TutorialData
    {
        public int mode;
    }
}
