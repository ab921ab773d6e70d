/*
 * Wraps the data list in a MemorialSave, then serializes it once for the body and again for a
 * debug log beside the list count, targeting memorial/save.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class MemorialSaveLogic : UpdateLogic
    {
        public List<MemorialSaveData> data;

        protected override void SetAPI()
        {
            var saveData = new MemorialSave();
            saveData.data = data;

            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(saveData));

            // Reads data.Count, so data must be non-null when SetAPI runs.
            Debug.Log(data.Count  +"||"+ JsonUtility.ToJson(saveData));
            apiPath = "memorial/save";
        }
    }
}
