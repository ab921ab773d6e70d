/*
 * Sends an id-only PlanterEvolution to planter/evolution; SetAPI serializes whatever
 * planterEvolution holds at call time into byteArray.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class PlanterEvolutionLogic : UpdateLogic
    {
        [HideInInspector]
        public PlanterEvolution planterEvolution;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(planterEvolution));
            apiPath = "planter/evolution";
        }
    }

    [System.Serializable]
    public class PlanterEvolution
    {
        public int id;
    }
}
