/*
 * Sends seedbed/plant with an int id and a string item from data, both written by JsonUtility into
 * the UTF-8 body.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class SeedBedPlantLogic : UpdateLogic
    {
        [HideInInspector]
        public SeedBedPlant data;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
            apiPath = "seedbed/plant";
        }
    }

    [System.Serializable]
    public class SeedBedPlant
    {
        public int id;
        public string item;
    }
}
