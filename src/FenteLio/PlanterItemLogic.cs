/*
 * Sends planter/item with an id and mode from planterItem; JsonUtility writes both ints as JSON
 * keys of the same names.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class PlanterItemLogic : UpdateLogic
    {
        [HideInInspector]
        public PlanterItem planterItem;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(planterItem));
            apiPath = "planter/item";
        }
    }

    [System.Serializable]
    public class PlanterItem
    {
        public int id;
        public int mode;
    }
}
