// Stand-in for UnityEngine (Unity engine): the engine's built-in behaviours (Camera, Animation, Animator, AudioSource) keeping plain state.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class Camera : Behaviour
    {
        // no projection here: screen and world coordinates are the same
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public sealed class AnimationState
    {
        float m_Speed = 1f;
        double m_Last;
        float m_Progress;
        internal bool m_Playing;

        public string name { get; internal set; }

        public float length { get; internal set; } = 1f;

        public WrapMode wrapMode { get; set; }

        public float speed
        {
            get { return m_Speed; }
            set { Advance(); m_Speed = value; }
        }

        void Advance()
        {
            m_Progress += (float)(Time.s_Time - m_Last) * m_Speed;
            m_Last = Time.s_Time;
        }

        internal void Play()
        {
            m_Progress = 0f;
            m_Last = Time.s_Time;
            m_Playing = true;
        }

        internal bool playing
        {
            get
            {
                if (!m_Playing) return false;
                Advance();
                if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever) return true;
                if (m_Progress < length) return true;
                m_Playing = false;
                return false;
            }
        }
    }

    // Play(name) plays the state for its clip's length (1 s unless the clip says otherwise) as frames advance
    public sealed class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState state))
                {
                    state = new AnimationState { name = name };
                    if (clip != null && clip.name == name) state.length = clip.length;
                    states[name] = state;
                }
                return state;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in states.Values)
                    if (state.playing) return true;
                return false;
            }
        }

        /// <summary>
        /// This always returns true and creates a new 1-second state for an unknown name, whereas
        /// Unity returns false when the animation cannot be played.
        /// </summary>
        public bool Play(string animation)
        {
            foreach (AnimationState other in states.Values) other.m_Playing = false;
            this[animation].Play();
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in states.Values) state.m_Playing = false;
        }
    }

    public struct AnimatorStateInfo
    {
        internal float m_Length;

        public float length { get { return m_Length; } }
    }

    public sealed class Animator : Behaviour
    {
        internal string m_State;

        public void Play(string stateName) { m_State = stateName; }

        /// <summary>
        /// This always reports a length of 1 second, whatever layer is asked for or state was
        /// played, whereas Unity reports the current state's real length.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Length = 1f }; }
    }

    // a clip plays for its length (real time) unless it loops
    public sealed class AudioSource : Behaviour
    {
        double m_Start;
        bool m_Playing;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (m_Playing && !loop && (clip == null || Time.s_Realtime - m_Start >= clip.length)) m_Playing = false;
                return m_Playing;
            }
        }

        public void Play()
        {
            m_Start = Time.s_Realtime;
            m_Playing = clip != null;
        }

        public void Stop() { m_Playing = false; }

        /// <summary>
        /// Plays nothing here and leaves isPlaying unchanged, whereas Unity plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }

        /// <summary>
        /// Plays nothing here and ignores volumeScale, whereas Unity plays the clip once at that
        /// scaled volume.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
