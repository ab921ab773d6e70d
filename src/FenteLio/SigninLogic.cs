/*
 * Calls signin with no per-call fields; the callback copies the model's player code into
 * SystemConstant.P_CODE, and as an APILogic it skips UpdateLogic's notifications.
 */
using FenteLio;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class SigninLogic : APILogic
    {
        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(string.Empty));
            apiPath = "signin";
        }

        public override void APICallback(string content)
        {
            SystemConstant.P_CODE = Model.GetInstance.UPDATE_INFO.player.p_code;
        }
    }
}
