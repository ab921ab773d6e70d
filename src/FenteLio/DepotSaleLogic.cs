/*
 * Builds the depot sale request: SetAPI turns the id in the assigned DepotSaleData into UTF-8 JSON
 * bytes and targets depot/sale.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class DepotSaleLogic : UpdateLogic
    {
        [HideInInspector]
        public DepotSaleData data;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
            apiPath = "depot/sale";
        }
    }

    [System.Serializable]
    public class DepotSaleData
    {
        public int id;
    }
}
