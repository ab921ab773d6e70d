/*
 * Requests friend/list with a body built from string.Empty, so there are no per-call fields to
 * set.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class FriendListLogic : UpdateLogic
    {
        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(string.Empty));
            apiPath = "friend/list";
        }
    }
}
