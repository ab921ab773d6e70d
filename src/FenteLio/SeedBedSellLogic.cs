/*
 * Sends seedbed/sale, not seedbed/sell, with the ids string held in seedBedSell, serialized to
 * UTF-8 JSON in byteArray.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class SeedBedSellLogic : UpdateLogic
    {
        [HideInInspector]
        public SeedBedSell seedBedSell;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(seedBedSell));
            apiPath = "seedbed/sale";
        }
    }

    [System.Serializable]
    public class SeedBedSell
    {
        public string ids;
    }
}
