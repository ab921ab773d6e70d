using System.Text;
using UnityEngine;
using Debug = FenteLio.GameConstant;

namespace FenteLio
{
    public class FriendFollowLogic : UpdateLogic
    {
        [HideInInspector]
        public FriendFollowData data;

        protected override void SetAPI()
        {
            // UnityEngine.Debug is spelled out because Debug is aliased to GameConstant here; this
            // logs on every send.
            UnityEngine.Debug.Log(data.friend_id + "||" + data.mode);
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
            apiPath = "friend/follow";
        }
    }

    [System.Serializable]
    public class FriendFollowData
    {
        public int friend_id;
        public int mode;
    }
}
