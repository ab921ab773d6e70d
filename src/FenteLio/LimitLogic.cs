using System.Text;
using UnityEngine;

namespace FenteLio
{
    /// <summary>
    /// Asks the server whether a purchase of price (yen) stays within the monthly limit for
    /// age_range; the answer is API_INFO.can_charge.
    /// </summary>
    public class LimitLogic : UpdateLogic
    {
        [HideInInspector]
        public int price;
        [HideInInspector]
        public int age_range;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(new LimitData()
            {
                price = price,
                age_range = age_range
            }));
            apiPath = "charge/limit";
        }
    }

    [System.Serializable]
    public class LimitData
    {
        public int price;
        public int age_range;
    }
}
