/*
 * Sends friend/follow with the friend_id and mode from data, logging both joined by || first.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class FriendFollowLogic : UpdateLogic
    {
        [HideInInspector]
        public FriendFollowData data;

        protected override void SetAPI()
        {
            // Logs on every send.
            Debug.Log(data.friend_id + "||" + data.mode);
            // data must be assigned before SetAPI runs, because the log line reads its fields and
            // throws on null.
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
