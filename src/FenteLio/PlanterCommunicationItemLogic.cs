/*
 * Sends the id in planterCommunicationItem to planter/communication/item as UTF-8 JSON; the
 * payload has the same shape as PlanterCommunication but goes to a different path.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class PlanterCommunicationItemLogic : UpdateLogic
    {
        [HideInInspector]
        public PlanterCommunicationItem planterCommunicationItem;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(planterCommunicationItem));
            apiPath = "planter/communication/item";
        }
    }

    [System.Serializable]
    public class PlanterCommunicationItem
    {
        public int id;
    }
}
