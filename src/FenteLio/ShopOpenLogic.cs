/*
 * Wraps id in a fresh ShopOpenData at send time and serializes it to UTF-8 JSON for shop/open; the
 * payload has the same shape as ItemExchangeData.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class ShopOpenLogic : UpdateLogic
    {
        [HideInInspector]
        public int id;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(new ShopOpenData()
            {
                id = id
            }));
            apiPath = "shop/open";
        }
    }

    [System.Serializable]
    public class ShopOpenData
    {
        public int id;
    }
}
