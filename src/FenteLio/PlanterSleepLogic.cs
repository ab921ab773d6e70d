/*
 * Sends planter/sleep with an id and mode taken from planterSleep, which SetAPI turns into UTF-8
 * JSON held in byteArray.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{

    public class PlanterSleepLogic : UpdateLogic
    {
        [HideInInspector]
        public PlanterSleep planterSleep;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(planterSleep));
            apiPath = "planter/sleep";
        }

    }
    [System.Serializable]
    public class PlanterSleep
    {
        public int id;
        public int mode;
    }

}
