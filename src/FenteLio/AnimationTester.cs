/*
 * Holds an id, a target animation id and an int callback; the component itself is empty.
 */
using UnityEngine;
using UnityEngine.Events;

namespace FenteLio
{
    public class VoiceActionData
    {
        public int id;
        public int target_anim_id;
        public UnityAction<int> action;
    }

    public class AnimationTester : MonoBehaviour
    {
    }
}
