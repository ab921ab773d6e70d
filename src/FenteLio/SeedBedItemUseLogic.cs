/*
 * Sends seedbed/item with the id and mode from data, serialized to UTF-8 JSON.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class SeedBedItemUseLogic : UpdateLogic
    {
        [HideInInspector]
        public SeedBedItemUse data;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
            apiPath = "seedbed/item";
        }
    }

    [System.Serializable]
    public class SeedBedItemUse
    {
        public int id;
        /// <summary>
        /// Defaults to 1, so a new instance sends mode 1 unless it is changed.
        /// </summary>
        public int mode = 1;
    }
}
