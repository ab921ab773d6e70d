/*
 * Copies mode and num into a new PlayerHelpfulData when SetAPI runs and sends it to
 * player/helpful, so changes made to the fields before sending are included.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class PlayerHelpfulLogic : UpdateLogic
    {
        [HideInInspector]
        public int mode;
        [HideInInspector]
        public int num;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(new PlayerHelpfulData()
            {
                mode = mode,
                num = num
            }));
            apiPath = "player/helpful";
        }
    }

    [System.Serializable]
    public class PlayerHelpfulData
    {
        public int mode;
        public int num;
    }
}
