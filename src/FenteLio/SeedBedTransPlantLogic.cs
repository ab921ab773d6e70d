/*
 * Sends seedbed/transplant with the id in data; SetAPI serializes it with JsonUtility and stores
 * the UTF-8 bytes in byteArray.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class SeedBedTransPlantLogic : UpdateLogic
    {
        [HideInInspector]
        public SeedBedTransPlant data;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
            apiPath = "seedbed/transplant";
        }
    }

    [System.Serializable]
    public class SeedBedTransPlant
    {
        public int id;
    }
}
