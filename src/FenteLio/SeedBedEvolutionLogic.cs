/*
 * Sends seedbed/evolution with the id-only SeedBedEvolution in data, turned into UTF-8 JSON bytes
 * when SetAPI runs.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class SeedBedEvolutionLogic : UpdateLogic
    {
        [HideInInspector]
        public SeedBedEvolution data;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
            apiPath = "seedbed/evolution";
        }
    }

    [System.Serializable]
    public class SeedBedEvolution
    {
        public int id;
    }
}
