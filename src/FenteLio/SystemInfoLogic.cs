/*
 * Requests player/systeminfo with no per-call fields; as an APILogic it skips UpdateLogic's upward
 * notifications.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class SystemInfoLogic : APILogic
    {
        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(string.Empty));
            apiPath = "player/systeminfo";
        }
    }
}
