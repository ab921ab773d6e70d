/*
 * Base for most request classes here; UpdateFromData sends three messages to this GameObject and
 * each of its ancestors.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FenteLio
{
    public class UpdateLogic : APILogic
    {
        public override void UpdateFromData()
        {
            // DontRequireReceiver stops a missing handler from raising an error; only this first
            // message carries an argument, 0.
            SendMessageUpwards("UpdateNoticeManager", 0, SendMessageOptions.DontRequireReceiver);
            SendMessageUpwards("UpdateBadgeManager", SendMessageOptions.DontRequireReceiver);
            SendMessageUpwards("UpdateApRecoveryTime", SendMessageOptions.DontRequireReceiver);
        }
    }
}
