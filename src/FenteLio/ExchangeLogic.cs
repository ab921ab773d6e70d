/*
 * Sends an exchange request: SetAPI wraps m_exchange_id in a fresh ExchangeData, serializes it to
 * UTF-8 JSON and targets charge/exchange.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.Events;

namespace FenteLio
{
    public class ExchangeLogic : UpdateLogic
    {
        [HideInInspector]
        public int m_exchange_id;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(new ExchangeData()
            {
                m_exchange_id = m_exchange_id
            }));
            apiPath = "charge/exchange";
        }

        /// <summary>
        /// Only status 1003 reaches the error callback, and only when one is assigned; this
        /// override does nothing for any other status.
        /// </summary>
        protected override void ErrorHandler(string status)
        {
            if (status == "1003" && error != null)
            {
                error(status);
            }
        }
    }
}
