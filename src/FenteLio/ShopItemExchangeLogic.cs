/*
 * Wraps the id field in a new ItemExchangeData when SetAPI runs and sends it as UTF-8 JSON to
 * shop/item_exchange.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class ShopItemExchangeLogic : UpdateLogic
    {
        [HideInInspector]
        public int id;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(new ItemExchangeData()
            {
                id = id
            }));
            apiPath = "shop/item_exchange";
        }
    }

    [System.Serializable]
    public class ItemExchangeData
    {
        public int id;
    }
}
