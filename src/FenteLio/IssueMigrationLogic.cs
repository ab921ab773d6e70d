/*
 * Requests player/issue_migration with a body built from string.Empty, so callers set nothing
 * first.
 */
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class IssueMigrationLogic : UpdateLogic
    {
        protected override void SetAPI()
        {
            byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(string.Empty));
            apiPath = "player/issue_migration";
        }
    }
}
