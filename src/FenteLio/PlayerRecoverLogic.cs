/*
 * Wraps the single mode value in a fresh PlayerRecoverData at send time and serializes it to UTF-8
 * JSON for player/recover.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class PlayerRecoverLogic : UpdateLogic
    {
        [HideInInspector]
        public int mode;
        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(new PlayerRecoverData()
            {
                mode = mode
            }));
            apiPath = "player/recover";
        }
    }

    [System.Serializable]
    public class PlayerRecoverData
    {
        public int mode;
    }
}
