/*
 * Signs up with GameConstant.userName as the name; the callback parses content as SigninModel to
 * get the device ID, clears PlayerPrefs, then stores that device ID and the model's player code.
 */
using FenteLio;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class SignupLogic : APILogic
    {
        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(new PlayerNameData()
            {
                name =GameConstant.userName
            }));
            apiPath = "signup";
        }

        public override void APICallback(string content)
        {
            var model = JsonUtility.FromJson<SigninModel>(content);
            PlayerPrefs.DeleteAll();
            SystemConstant.DeviceID = model.device_id;
            SystemConstant.P_CODE = Model.GetInstance.UPDATE_INFO.player.p_code;
        }
    }
}
