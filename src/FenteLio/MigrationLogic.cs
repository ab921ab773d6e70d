/*
 * Submits a migration code to player/migration; the callback wipes PlayerPrefs and reloads the
 * device ID and player code from the shared model.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class MigrationLogic : UpdateLogic
    {
        [HideInInspector]
        public MigrationData data;

        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
            apiPath = "player/migration";
        }
        public override void APICallback(string content)
        {
            // Prefs are cleared before the two assignments, and the values come from Model, not
            // from parsing content.
            PlayerPrefs.DeleteAll();
            SystemConstant.DeviceID = Model.GetInstance.UPDATE_INFO.player.device_id;
            SystemConstant.P_CODE = Model.GetInstance.UPDATE_INFO.player.p_code;
        }
    }

    [System.Serializable]
    public class MigrationData
    {
        public string code;
    }
}
