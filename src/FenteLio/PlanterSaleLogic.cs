/*
 * Sends planter/sale with the ids string from planterSale, serialized by JsonUtility to UTF-8
 * bytes stored in byteArray.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class PlanterSaleLogic : UpdateLogic
    {
        [HideInInspector]
        public PlanterSale planterSale;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(planterSale));
            apiPath = "planter/sale";
        }
    }

    [System.Serializable]
    public class PlanterSale
    {
        public string ids;
    }
}
