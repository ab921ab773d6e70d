/*
 * Sends a purchase update to charge/update_coin: SetAPI copies currency, signed_data, signature,
 * receipt and product_id into a new UpdatePurchaseData and serializes it as UTF-8 JSON.
 */
using FenteLio;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class PurchaseLogic : UpdateLogic
    {
        /// <summary>
        /// All five strings are hidden from the Inspector and are read here only when SetAPI runs,
        /// so they must be set before then.
        /// </summary>
        [HideInInspector]
        public string currency;
        [HideInInspector]
        public string signed_data;
        [HideInInspector]
        public string signature;
        [HideInInspector]
        public string receipt;
        [HideInInspector]
        public string product_id;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(new UpdatePurchaseData()
            {
                currency = currency,
                signed_data = signed_data,
                signature = signature,
                receipt = receipt,
                product_id = product_id
            }));
            apiPath = "charge/update_coin";
        }
    }
}
