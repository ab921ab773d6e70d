/*
 * Sends planter/colorchange with the planter id and colorid from planterColor, serialized by
 * JsonUtility into UTF-8 bytes in byteArray.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class PlanterColorLogic : UpdateLogic
    {
        [HideInInspector]
        public PlanterColor planterColor;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(planterColor));
            apiPath = "planter/colorchange";
        }
    }

    [System.Serializable]
    public class PlanterColor
    {
        public int id;
        public int colorid;
    }
}
